/*
 * What a DebugPanel shows: its name and rows, each placed by Index. A value row reads its value
 * through Getter and changes it through Adder (- and +), Setter (an input field) or Chooser (< and
 * >, -1 or +1); a buttons row holds named actions. A delimiter follows each index in Delimiters.
 */
using System;
using System.Collections.Generic;

namespace CORE.UI.DebugPanel
{
    public class Panel
    {
        public string Name;
        public List<EditValueRow<int>> EditIntValueRows;
        public List<EditValueRow<float>> EditFloatValueRows;
        public List<EditStringValueRow> EditStringValueRows;
        public List<ChooseValueRow> ChooseValueRows;
        public List<ButtonsRow> ButtonsRows;
        public List<int> Delimiters;
    }

    public abstract class PanelRow
    {
        public int Index;
        public string Name;
    }

    public class EditValueRow<T> : PanelRow
    {
        public Func<T> Getter;
        public Action<bool> Adder;
    }

    public class EditStringValueRow : PanelRow
    {
        public Func<string> Getter;
        public Action<string> Setter;
    }

    public class ChooseValueRow : PanelRow
    {
        public Func<string> Getter;
        public Action<int> Chooser;
    }

    public class ButtonsRow : PanelRow
    {
        public List<PanelButton> Buttons;
    }

    public class PanelButton
    {
        public string Name;
        public Action Action;
    }
}
