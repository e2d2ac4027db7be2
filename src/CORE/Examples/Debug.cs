/*
 * Drives a debug screen that starts hidden and, when opened, shows the balance config version and
 * rebuilds two DebugPanel instances from Panel descriptions. The first panel's rows read and
 * change local variables through closures, so every Open starts them again from their defaults.
 * The second panel has only empty row lists. Resetting balance data reopens the screen to refresh
 * what it shows, and clearing preferences deletes and saves all PlayerPrefs.
 */
using CORE.UI.DebugPanel;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CORE.Examples
{
	public class Debug : MonoBehaviour
	{
		[SerializeField]
		private GameObject m_DebugScreen;
		[SerializeField]
		private Text m_ConfigVersion;
		[SerializeField]
		private GameObject m_Button;
		[SerializeField]
		private GameObject m_Text;
		[SerializeField]
		private GameObject m_InputField;
		[SerializeField]
		private DebugPanel m_Panel1;
		[SerializeField]
		private DebugPanel m_Panel2;

		private void Awake()
		{
			m_DebugScreen.SetActive(false);
			transform.localPosition = Vector3.zero;
		}

		public void Open()
		{
			m_DebugScreen.SetActive(true);
			m_ConfigVersion.text = Balance.GetCurrVersion().ToString();
			
			// Each panel is cleared before Init, so opening the screen again rebuilds its rows
			// instead of adding to the old ones.
			m_Panel1.Clear();
			m_Panel1.Init(createPanel1(), m_Button, m_Text, m_InputField);
			
			m_Panel2.Clear();
			m_Panel2.Init(createPanel2(), m_Button, m_Text, m_InputField);
		}

		private Panel createPanel1()
		{
			int intVal = 0;
			float floatVal = 0f;
			string stringVal = string.Empty;
			var intList = new int[]{};
			var choice = new string[] { "1", "2", "3" };
			var choiceIndex = 0;
			
			return new Panel()
			{
				Name = "Panel1",
				EditIntValueRows = new() { new EditValueRow<int>()
				{
					// Starting from 0, the first step either way lands on 1, because -1 is clamped
					// up to 1; later steps stay within 1 to 10.
					Index = 0,
					Name = "Edit int:",
					Getter = () => intVal,
					Adder = add => { intVal += add ? 1 : -1; intVal = Mathf.Clamp(intVal, 1, 10); }
				}},
				EditFloatValueRows = new() { new EditValueRow<float>()
				{
					// From 0, the first step gives 0.1 going up, and going down it is clamped to
					// 0.1.
					Index = 1,
					Name = "Edit float:",
					Getter = () => floatVal,
					Adder = add => { floatVal += add ? 0.1f : -0.1f; floatVal = Mathf.Clamp(floatVal, 0.1f, 10f); }
				}},
				EditStringValueRows = new() {
					new EditStringValueRow()
					{
						Index = 2,
						Name = "Edit string:",
						Getter = () => stringVal,
						Setter = str => { stringVal = str; }
					},
					new EditStringValueRow()
					{
						Index = 3,
						Name = "Edit int list:",
						Getter = () => string.Join(",", intList.Select(t => t.ToString()).ToArray()),
						Setter = str => 
						{
							// Entries that fail to parse are skipped, so "1,x,3" stores {1,3} and
							// an empty string stores an empty list.
							var list = new System.Collections.Generic.List<int>();
							foreach(var value in str.Split(','))
							{
								var val = 0;
								if(int.TryParse(value, out val))
									list.Add(val);
							}
							intList =list.ToArray();
						}
					},
				},
				ChooseValueRows = new() { new ChooseValueRow()
				{
					Index = 4,
					Name = "Choose value",
					Getter = () => choice[choiceIndex],
					Chooser = add => 
					{ 
						// The clamp keeps the index within choice, so the Getter never reads past
						// either end.
						choiceIndex += add; 
						choiceIndex = Mathf.Clamp(choiceIndex, 0, choice.Length - 1); 
					}
				}},
				ButtonsRows = new()
				{
					new ButtonsRow()
					{
						Index = 5,
						Buttons = new() { new PanelButton() { Name = "TestButton1", Action = () => {} },
							new PanelButton() { Name = "TestButton2", Action = () => {} } }
					}
				},
				Delimiters = new() { 2, 4 }
			};
		}

		private Panel createPanel2()
		{
			return new Panel() { Name = "Panel2", EditFloatValueRows = new(), EditIntValueRows = new(), EditStringValueRows = new(), ChooseValueRows = new(), ButtonsRows = new(), Delimiters = new() };
		}

		public void Close()
		{
			m_DebugScreen.SetActive(false);
		}

		public void ResetData()
		{
			Balance.InitData();

			// Reopening the screen refreshes the version text and both panels after the data
			// reset.
			Open();
		}

		public void ClearPlayerPrefs()
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
		}
	}
}
