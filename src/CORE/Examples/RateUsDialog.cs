/*
 * Extends PopUpDialog with a serialized Text field and public Rate and Later entry points.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CORE.UI;

namespace CORE.Examples
{
	public class RateUsDialog : PopUpDialog
	{
		[SerializeField] private Text m_Info;

		private void OnEnable()
		{
		}

		public void Rate()
		{
		}

		public void Later()
		{
		}
	}
}
