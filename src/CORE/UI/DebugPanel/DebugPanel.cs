/*
 * Builds a Panel's rows under this object from three templates (a button, a text, an input field),
 * in Index order: a value with - and + buttons, a value with an input field, a value with < and >
 * buttons, or a row of buttons, and a delimiter after each listed index. A value's text is read
 * again after each change. Clear removes what Init built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CORE.UI.DebugPanel
{
    public class DebugPanel : MonoBehaviour
    {
        private readonly List<GameObject> items = new List<GameObject>();

        private GameObject buttonTemplate;
        private GameObject textTemplate;
        private GameObject inputFieldTemplate;

        public void Clear()
        {
            foreach (var item in items)
            {
                Destroy(item);
            }
            items.Clear();
        }

        public void Init(Panel panel, GameObject button, GameObject text, GameObject inputField)
        {
            buttonTemplate = button;
            textTemplate = text;
            inputFieldTemplate = inputField;

            addText(newRow(panel.Name), panel.Name, panel.Name);

            var rows = new List<KeyValuePair<int, Action>>();
            foreach (var row in panel.EditIntValueRows ?? new List<EditValueRow<int>>())
            {
                rows.Add(new KeyValuePair<int, Action>(row.Index, () => addEditValueRow(row)));
            }
            foreach (var row in panel.EditFloatValueRows ?? new List<EditValueRow<float>>())
            {
                rows.Add(new KeyValuePair<int, Action>(row.Index, () => addEditValueRow(row)));
            }
            foreach (var row in panel.EditStringValueRows ?? new List<EditStringValueRow>())
            {
                rows.Add(new KeyValuePair<int, Action>(row.Index, () => addEditStringValueRow(row)));
            }
            foreach (var row in panel.ChooseValueRows ?? new List<ChooseValueRow>())
            {
                rows.Add(new KeyValuePair<int, Action>(row.Index, () => addChooseValueRow(row)));
            }
            foreach (var row in panel.ButtonsRows ?? new List<ButtonsRow>())
            {
                rows.Add(new KeyValuePair<int, Action>(row.Index, () => addButtonsRow(row)));
            }

            foreach (var row in rows.OrderBy(t => t.Key))
            {
                row.Value();
                if (panel.Delimiters != null && panel.Delimiters.Contains(row.Key))
                {
                    addText(newRow("Delimiter"), "Delimiter", "----------");
                }
            }
        }

        private void addEditValueRow<T>(EditValueRow<T> row)
        {
            var go = newRow(row.Name);
            Text value = null;
            addButton(go, row.Name + "-", "-", () => { row.Adder(false); value.text = row.Name + " " + row.Getter(); });
            value = addText(go, row.Name, row.Name + " " + row.Getter());
            addButton(go, row.Name + "+", "+", () => { row.Adder(true); value.text = row.Name + " " + row.Getter(); });
        }

        private void addEditStringValueRow(EditStringValueRow row)
        {
            var go = newRow(row.Name);
            var value = addText(go, row.Name, row.Name + " " + row.Getter());
            var inputField = add(inputFieldTemplate, go, row.Name + " input").GetComponent<InputField>();
            inputField.text = row.Getter();
            inputField.onValueChanged.AddListener(str => { row.Setter(str); value.text = row.Name + " " + row.Getter(); });
        }

        private void addChooseValueRow(ChooseValueRow row)
        {
            var go = newRow(row.Name);
            Text value = null;
            addButton(go, row.Name + "<", "<", () => { row.Chooser(-1); value.text = row.Name + " " + row.Getter(); });
            value = addText(go, row.Name, row.Name + " " + row.Getter());
            addButton(go, row.Name + ">", ">", () => { row.Chooser(1); value.text = row.Name + " " + row.Getter(); });
        }

        private void addButtonsRow(ButtonsRow row)
        {
            var go = newRow("Buttons" + row.Index);
            foreach (var button in row.Buttons ?? new List<PanelButton>())
            {
                addButton(go, button.Name, button.Name, () => button.Action());
            }
        }

        private GameObject newRow(string name)
        {
            var row = new GameObject(name);
            row.AddComponent<HorizontalLayoutGroup>();
            row.transform.parent = transform;
            items.Add(row);
            return row;
        }

        private Text addText(GameObject row, string name, string text)
        {
            var label = add(textTemplate, row, name).GetComponent<Text>();
            label.text = text;
            return label;
        }

        private void addButton(GameObject row, string name, string label, Action action)
        {
            var go = add(buttonTemplate, row, name);
            go.GetComponentInChildren<Text>().text = label;
            go.GetComponent<Button>().onClick.AddListener(() => action());
        }

        private GameObject add(GameObject template, GameObject row, string name)
        {
            var go = Instantiate(template, row.transform);
            go.name = name;
            go.SetActive(true);
            return go;
        }
    }
}
