/*
 * Plays named sprite animations on a SpriteRenderer: StartAnimation shows the named animation's
 * frames one after another at its frame rate, in a loop, on scaled time; StopAnimation leaves the
 * current frame. An unknown name changes nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CORE
{
    public class FrameAnimator : MonoBehaviour
    {
        [Serializable]
        public class FrameAnimation
        {
            public string Name;
            public Sprite[] Frames;
            public float FrameRate = 8;
        }

        [SerializeField] private SpriteRenderer m_SpriteRenderer;
        [SerializeField] private List<FrameAnimation> m_Animations = new List<FrameAnimation>();

        private FrameAnimation current;
        private float time;

        public void StartAnimation(string name)
        {
            var animation = m_Animations.Find(t => t.Name == name);
            if (animation == null || animation.Frames.Length == 0)
            {
                return;
            }
            current = animation;
            time = 0;
            m_SpriteRenderer.sprite = current.Frames[0];
        }

        public void StopAnimation()
        {
            current = null;
        }

        private void Update()
        {
            if (current == null)
            {
                return;
            }
            time += Time.deltaTime;
            m_SpriteRenderer.sprite = current.Frames[(int)(time * current.FrameRate) % current.Frames.Length];
        }
    }
}
