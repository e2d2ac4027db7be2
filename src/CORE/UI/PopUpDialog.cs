/*
 * Opens by resetting this object to its parent's origin, then slides the inner panel up while
 * fading its canvas group in; closes by fading out, then deactivating. Both sequences use unscaled
 * time, so they still play while the game is paused.
 */
using DG.Tweening;
using UnityEngine;

namespace CORE.UI
{
    public class PopUpDialog : Dialog
    {
        [SerializeField] private Transform m_Dialog;
        [SerializeField] private CanvasGroup m_CanvasGroup;

        protected override void openDialogAnimation()
        {
            gameObject.SetActive(true);

            // Resetting the root each time means every opening starts from the same place.
            transform.localPosition = Vector3.zero;

            // Starting at -80 means the panel moves 160 units up in 0.5 s as alpha goes from 0 to
            // 1. The two tweens are joined, so they run together.
            m_Dialog.localPosition = new Vector3(0, -80, 0);
            m_CanvasGroup.alpha = 0;

            Sequence s = DOTween.Sequence();
            s
                .Append(DOTween.To(() => { return m_CanvasGroup.alpha; }, x => m_CanvasGroup.alpha = x, 1,  0.5f))
                .Join(DOTween.To(() => { return m_Dialog.localPosition; }, x => m_Dialog.localPosition = x, new Vector3(0, 80, 0) , 0.5f))
                .SetUpdate(true);
        }

        protected override void closeDialogAnimation()
        {
            Sequence s = DOTween.Sequence();
            s
                .Append(DOTween.To(() => { return m_CanvasGroup.alpha; }, x => m_CanvasGroup.alpha = x, 0, 0.5f))
                .OnComplete(() =>
                {
                    // Deactivation waits until the fade ends. The panel keeps the position that
                    // opening left it in.
                    gameObject.SetActive(false);
                })
                .SetUpdate(true);
        }
    }
}
