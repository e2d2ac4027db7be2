/*
 * Animates one floating message. It sets the text and, optionally, the font size, then fades in
 * over 0.25 s and rises 100 units over 1.5 s. When hiding, it fades out and destroys its own
 * object. An optional shift first moves the rect vertically and then pushes it back inside its
 * parent's world-space rect. The whole sequence runs on unscaled time.
 */
using CORE.Extensions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CORE.UI
{
    public class PopUpTextItem : MonoBehaviour
    {
        [SerializeField] protected Text m_Text;
        [SerializeField] protected CanvasGroup m_CanvasGroup;

        [SerializeField] private RectTransform m_ParentRectTransform;
        [SerializeField] private RectTransform m_RectTransform;

        public virtual void Show(string text, int textSize = -1, bool needHide = true, bool withinScreen = false, float yOffset = 0)
        {
            // Empty text returns before any tween, so the self-destroy never runs and the spawned
            // clone stays alive.
            if (text.Length <= 0)
                return;

            if (withinScreen)
            {
                shift(yOffset);
            }
            
            // -1 means keep the font size already set on the Text component.
            if (textSize != -1)
            {
                m_Text.fontSize = textSize;
            }
            m_Text.text = text;

            // With needHide the timeline is: fade in from 0 to 0.25 s, wait until 1.25 s, fade out
            // until 1.5 s, then destroy. Without it, the message stays at full alpha.
            Sequence s = DOTween.Sequence();
            s
                .Append(DOTween.To(() => { return m_CanvasGroup.alpha; }, x => m_CanvasGroup.alpha = x, 1,  0.25f))
                .AppendInterval(1);

            if (needHide)
            {
                s
                    .Append(DOTween.To(() => { return m_CanvasGroup.alpha; }, x => m_CanvasGroup.alpha = x, 0, 0.25f))
                    .OnComplete(() =>
                    {
                        Destroy(gameObject);
                    });
            }

            // Inserted at time 0 so the rise overlaps the fades. SetRelative makes the target a
            // +100 y offset from the current position, and its 1.5 s matches the full hiding
            // timeline.
            s.Insert(0, DOTween.To(() => { return transform.localPosition; }, x => transform.localPosition = x,
                    new Vector3(0, 100, 0), 1.5f)
                .SetRelative())
                .SetUpdate(true);
        }

        /// <summary>
        /// Converts yOffset to world units through lossyScale before moving the rect.
        /// </summary>
        protected void shift(float yOffset)
        {
            m_RectTransform.SetY(m_RectTransform.position.y + yOffset * m_RectTransform.lossyScale.y);
            // The max (upper-right) and min corners, built from the local rect scaled into world space.
            var max = m_RectTransform.position + new Vector3(m_RectTransform.rect.max.x * m_RectTransform.lossyScale.x, m_RectTransform.rect.max.y * m_RectTransform.lossyScale.y);
            var min = m_RectTransform.position + new Vector3(m_RectTransform.rect.min.x * m_RectTransform.lossyScale.x, m_RectTransform.rect.min.y * m_RectTransform.lossyScale.y);
            
            var parentMax = m_ParentRectTransform.position + new Vector3(m_ParentRectTransform.rect.max.x * m_ParentRectTransform.lossyScale.x, m_ParentRectTransform.rect.max.y * m_ParentRectTransform.lossyScale.y);
            var parentMin = m_ParentRectTransform.position + new Vector3(m_ParentRectTransform.rect.min.x * m_ParentRectTransform.lossyScale.x, m_ParentRectTransform.rect.min.y * m_ParentRectTransform.lossyScale.y);
            
            Vector3 shiftV = new Vector3(0, 0);

            // Per axis, the min side is checked first. Example: a min x of -10 against a parent
            // min of 0 gives shiftV.x = 10. A rect wider than its parent is therefore aligned to
            // the parent's min edge.
            if (min.x < parentMin.x)
                shiftV.x = parentMin.x - min.x;
            else if (max.x > parentMax.x)
                shiftV.x = parentMax.x - max.x;
            if (min.y < parentMin.y)
                shiftV.y = parentMin.y - min.y;
            else if (max.y > parentMax.y)
                shiftV.y = parentMax.y - max.y;

            m_RectTransform.position += shiftV;
        }
    }
}
