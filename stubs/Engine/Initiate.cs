// Stand-in for the Initiate scene-fader script: loads the scene once the fade time has passed (unscaled).
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
	public static void Fade(string scene, Color color, float time)
	{
		World.Output("[log] fade to " + scene);
		DOTween.Sequence().AppendInterval(time).AppendCallback(() => SceneManager.LoadScene(scene)).SetUpdate(true);
	}
}
