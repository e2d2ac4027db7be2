/*
 * Asset holding a list of sprites. GetSprite returns the sprite at an index, or the default sprite
 * when the index is at or past the end of the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpritesContainer : ScriptableObject
{
    [SerializeField] private List<Sprite> m_Sprites;
    [SerializeField] private Sprite m_DefaultSprite;

    public Sprite GetSprite(int index)
    {
        if (index < m_Sprites.Count)
        {
            return m_Sprites[index];
        }

        return m_DefaultSprite;
    }
}
