/*
 * Base of every dialog. Each registers under its name when it wakes and starts hidden, so it can
 * be opened by name from anywhere; CloseAllDialogs closes every open one (through the plain
 * closing, not the subclasses' CloseDialog, so closing them all starts no game action). The
 * default animations show and hide at once; subclasses animate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CORE.UI
{
    public class Dialog : MonoBehaviour
    {
        private static readonly Dictionary<string, Dialog> dialogs = new Dictionary<string, Dialog>();
        private static readonly List<Dialog> openDialogs = new List<Dialog>();

        [SerializeField] protected string m_DialogName;

        public static void OpenDialog(string name)
        {
            Dialog dialog;
            if (dialogs.TryGetValue(name, out dialog))
            {
                dialog.OpenDialog();
            }
        }

        public static void CloseAllDialogs()
        {
            foreach (var dialog in openDialogs.ToArray())
            {
                dialog.close();
            }
        }

        protected virtual void Awake()
        {
            if (!string.IsNullOrEmpty(m_DialogName))
            {
                dialogs[m_DialogName] = this;
            }
            gameObject.SetActive(false);
        }

        protected virtual void OnDestroy()
        {
            openDialogs.Remove(this);
            if (!string.IsNullOrEmpty(m_DialogName) && dialogs.TryGetValue(m_DialogName, out var dialog) && ReferenceEquals(dialog, this))
            {
                dialogs.Remove(m_DialogName);
            }
        }

        public virtual void OpenDialog()
        {
            if (!openDialogs.Contains(this))
            {
                openDialogs.Add(this);
            }
            openDialogAnimation();
        }

        public virtual void CloseDialog()
        {
            close();
        }

        private void close()
        {
            openDialogs.Remove(this);
            closeDialogAnimation();
        }

        protected virtual void openDialogAnimation()
        {
            gameObject.SetActive(true);
        }

        protected virtual void closeDialogAnimation()
        {
            gameObject.SetActive(false);
        }
    }
}
