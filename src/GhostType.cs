/*
 * Asset holding a ghost type's Number and Name; GhostSpawner selects prefabs by Number.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GhostType", menuName = "Scriptable Object/Ghost Type")]
public class GhostType : ScriptableObject
{
	public int Number;

	public string Name;
}
