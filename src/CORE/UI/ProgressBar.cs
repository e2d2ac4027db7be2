/*
 * Shows progress by resizing a rect's width. The full size is read once in Awake, and
 * ChangeProgress sets sizeDelta to that width times a value clamped to 0–1, keeping the height.
 */
using UnityEngine;

namespace CORE.UI
{
    /// <summary>
    /// Visualises progress via bar
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField] private RectTransform m_Progress;

        //Size of the progress bar is cached once, since it can change later
        private float width;
        private float height;
        
        private void Awake()
        {
            width = m_Progress.GetComponent<RectTransform>().rect.width;
            height = m_Progress.GetComponent<RectTransform>().rect.height;
        }

        /// <summary>
        /// Changes size of progress bar depending on given progress [0; 1]
        /// </summary>
        public void ChangeProgress(float progress)
        {
            // Clamping makes 1.5 draw a full bar and -0.2 an empty one. On a 200-wide bar, 0.25
            // gives a width of 50.
            progress = Mathf.Min(progress, 1);
            progress = Mathf.Max(progress, 0);

            m_Progress.sizeDelta = new Vector2(width * progress, height);
        }
    }
}
