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
        /// <summary>
        /// Holds every row object from newRow, title and delimiters included. The template copies
        /// are children of these rows, so destroying a row destroys them too.
        /// </summary>
        private readonly List<GameObject> items = new List<GameObject>();

        /// <summary>
        /// Templates are only copied, never used in place.
        /// </summary>
        private GameObject buttonTemplate;
        private GameObject textTemplate;
        private GameObject inputFieldTemplate;

        public void Clear()
        {
            foreach (var item in items)
            {
                Destroy(item);
            }
            // Unity carries out Destroy at the end of the frame. Emptying the list keeps a later
            // Clear from destroying the same rows again.
            items.Clear();
        }

        /// <summary>
        /// Rows are added to any built before, so call Clear first to rebuild.
        /// </summary>
        public void Init(Panel panel, GameObject button, GameObject text, GameObject inputField)
        {
            buttonTemplate = button;
            textTemplate = text;
            inputFieldTemplate = inputField;

            addText(newRow(panel.Name), panel.Name, panel.Name);

            // Pairs each row's Index with a deferred builder so that the rows of all five lists
            // are created in one Index order. OrderBy is stable, so rows sharing an Index keep the
            // order int, float, string, choose, buttons.
            var rows = new List<KeyValuePair<int, Action>>();
            collect(rows, panel.EditIntValueRows, row => () => addEditValueRow(row));
            collect(rows, panel.EditFloatValueRows, row => () => addEditValueRow(row));
            collect(rows, panel.EditStringValueRows, row => () => addEditStringValueRow(row));
            collect(rows, panel.ChooseValueRows, row => () => addStepRow(row.Name, "<", ">", row.Getter, add => row.Chooser(add ? 1 : -1)));
            collect(rows, panel.ButtonsRows, row => () => addButtonsRow(row));

            foreach (var row in rows.OrderBy(t => t.Key))
            {
                row.Value();
                // A delimiter follows every row whose Index is listed, once per such row. A listed
                // index that no row uses adds nothing.
                if (panel.Delimiters != null && panel.Delimiters.Contains(row.Key))
                {
                    addText(newRow("Delimiter"), "Delimiter", "----------");
                }
            }
        }

        private static void collect<T>(List<KeyValuePair<int, Action>> rows, List<T> list, Func<T, Action> add) where T : PanelRow
        {
            // A null list adds no rows.
            foreach (var row in list ?? new List<T>())
            {
                rows.Add(new KeyValuePair<int, Action>(row.Index, add(row)));
            }
        }

        private void addEditValueRow<T>(EditValueRow<T> row)
        {
            // Adder gets false for - and true for +. For example, a row named Speed with value 3
            // reads "Speed 3".
            addStepRow(row.Name, "-", "+", () => row.Getter().ToString(), row.Adder);
        }

        // A value between two buttons that step it down (false) and up (true), its text read again after each step.
        private void addStepRow(string name, string down, string up, Func<string> getter, Action<bool> step)
        {
            var go = newRow(name);
            // Declared before the down button so its handler can capture it; it is assigned on the
            // next line, before any click can run.
            Text value = null;
            addButton(go, name + down, down, () => { step(false); value.text = name + " " + getter(); });
            value = addText(go, name, name + " " + getter());
            addButton(go, name + up, up, () => { step(true); value.text = name + " " + getter(); });
        }

        private void addEditStringValueRow(EditStringValueRow row)
        {
            var go = newRow(row.Name);
            var value = addText(go, row.Name, row.Name + " " + row.Getter());
            var inputField = add(inputFieldTemplate, go, row.Name + " input").GetComponent<InputField>();
            // Set before the listener is added, so filling the field doesn't call Setter.
            inputField.text = row.Getter();
            // Setter runs on each change, not only when editing ends. The label shows the value as
            // read back, which may differ from what was typed.
            inputField.onValueChanged.AddListener(str => { row.Setter(str); value.text = row.Name + " " + row.Getter(); });
        }

        private void addButtonsRow(ButtonsRow row)
        {
            // The row object is named by Index, and the row's Name is not used.
            var go = newRow("Buttons" + row.Index);
            foreach (var button in row.Buttons ?? new List<PanelButton>())
            {
                // Action is read at click time, so replacing it later changes what the button
                // does.
                addButton(go, button.Name, button.Name, () => button.Action());
            }
        }

        private GameObject newRow(string name)
        {
            var row = new GameObject(name);
            // The layout group places a row's children side by side in the order they are added.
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
            // The copy takes the template's active state, so this shows copies of inactive
            // templates.
            go.SetActive(true);
            return go;
        }
    }
}
