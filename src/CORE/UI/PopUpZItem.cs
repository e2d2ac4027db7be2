/*
 * A popup text that grows from zero scale while fading in and drifts 100 units right and up over
 * 1.5 seconds. It then holds, and by default fades out and destroys itself.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace CORE.UI
{
    public class PopUpZItem : PopUpTextItem
    {
        public override void Show(string text, int textSize = -1, bool needHide = true, bool withinScreen = false,
            float yOffset = 0)
        {
            // Empty text returns before any field is touched.
            if (text.Length <= 0)
                return;

            if (withinScreen)
                shift(yOffset);

            // The default of -1 keeps the current font size.
            if (textSize != -1)
                m_Text.fontSize = textSize;

            m_Text.text = text;
            transform.localScale = Vector3.zero;

            Sequence sequence = DOTween.Sequence();

            sequence.Append(DOTween.To(() => m_CanvasGroup.alpha, x => m_CanvasGroup.alpha = x, 1, 0.25f));
            // Fade in takes 0.25 s and the hold 1 s, so the optional 0.25 s fade out ends at 1.5
            // s, together with the motion.
            sequence.AppendInterval(1f);
            if (needHide)
            {
                sequence.Append(DOTween.To(() => m_CanvasGroup.alpha, x => m_CanvasGroup.alpha = x, 0, 0.25f));
                sequence.OnComplete(() => Destroy(gameObject));
            }

            // Inserted at time 0, so movement and scaling run alongside the fades; SetRelative
            // adds the targets, taking scale from zero to one and position to 100 right and up.
            sequence.Insert(0,
                DOTween.To(() => transform.localPosition, x => transform.localPosition = x, new Vector3(100, 100, 0),
                        1.5f)
                    .SetRelative(true));
            // SetUpdate(true) runs the sequence on unscaled time, so it still plays while the game
            // is paused.
            sequence.Insert(0,
                DOTween.To(() => transform.localScale, x => transform.localScale = x, Vector3.one, 1.5f)
                    .SetRelative(true)).SetUpdate(true);
        }
    }
}
