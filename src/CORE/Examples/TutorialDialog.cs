/*
 * Tutorial popup that opens when ActionController.OpenTutorialDialog fires with a name equal to
 * m_DialogName, and keeps the supplied callback until Close runs it once. Opening fades the panel
 * in while sliding it upward; closing fades it out and then deactivates the object.
 */
using System;
using UnityEngine;
using DG.Tweening;
using CORE.UI;

namespace CORE.Examples
{
	public class TutorialDialog : Dialog
	{
		[SerializeField] private Transform m_Dialog;
		[SerializeField] private CanvasGroup m_CanvasGroup;

		/// <summary>
		/// Starts as a no-op and is reset after each Close, so Close can always call it and a
		/// callback never runs twice.
		/// </summary>
		private Action action = delegate { };

		protected override void Awake()
		{
			base.Awake();
			ActionController.OpenTutorialDialog += OnOpenTutorialDialog;
		}

		private void OnOpenTutorialDialog(string name, Action action)
		{
			if (name == m_DialogName)
			{
				this.action = action;
				this.OpenDialog();
			}
		}

		protected override void OnDestroy()
		{
			ActionController.OpenTutorialDialog -= OnOpenTutorialDialog;
			base.OnDestroy();
		}

		public void Close()
		{
			this.CloseDialog();
			action();
			action = delegate { };
		}

		#region Overrides

		protected override void openDialogAnimation()
		{
			gameObject.SetActive(true);
			transform.localPosition = Vector3.zero;

			// The panel starts at y 340 with alpha 0, 160 units below its target y of 500, and
			// both tweens run together over 0.5 seconds.
			m_Dialog.localPosition = new Vector3(0, 340, 0);
			m_CanvasGroup.alpha = 0;

			Sequence seq = DOTween.Sequence();
			seq.Append(DOTween.To(() => m_CanvasGroup.alpha, x => m_CanvasGroup.alpha = x, 1, 0.5f));
			seq.Join(DOTween.To(() => m_Dialog.localPosition, x => m_Dialog.localPosition = x, new Vector3(0, 500, 0), 0.5f));
		}

		protected override void closeDialogAnimation()
		{
			Sequence seq = DOTween.Sequence();
			seq.Append(DOTween.To(() => m_CanvasGroup.alpha, x => m_CanvasGroup.alpha = x, 0, 0.5f))
			.OnComplete(() => gameObject.SetActive(false));
		}

		#endregion
	}
}
