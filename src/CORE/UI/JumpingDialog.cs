/*
 * A dialog that opens with a short scale jump (from 0.8 up to 1.1, then settling at 1) and closes
 * by shrinking back before it hides. Both run on unscaled time, so they play while the game is
 * paused; a new opening or closing cuts the one still running.
 */
using DG.Tweening;
using UnityEngine;

namespace CORE.UI
{
    public class JumpingDialog : Dialog
    {
        private Sequence sequence;

        protected override void openDialogAnimation()
        {
            sequence.Kill();
            gameObject.SetActive(true);
            transform.localScale = Vector3.one * 0.8f;

            sequence = DOTween.Sequence();
            sequence
                .Append(DOTween.To(() => { return transform.localScale; }, x => transform.localScale = x, Vector3.one * 1.1f, 0.15f))
                .Append(DOTween.To(() => { return transform.localScale; }, x => transform.localScale = x, Vector3.one, 0.1f))
                .SetUpdate(true);
        }

        protected override void closeDialogAnimation()
        {
            sequence.Kill();

            sequence = DOTween.Sequence();
            sequence
                .Append(DOTween.To(() => { return transform.localScale; }, x => transform.localScale = x, Vector3.one * 0.8f, 0.1f))
                .OnComplete(() =>
                {
                    transform.localScale = Vector3.one;
                    gameObject.SetActive(false);
                })
                .SetUpdate(true);
        }
    }
}
