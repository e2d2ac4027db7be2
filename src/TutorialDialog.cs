/*
 * Opens on the OpenTutorialDialog event, showing the given text and storing its callback; a tap
 * closes all dialogs and then runs that callback, if there is one.
 */
using System;
using CORE.UI;
using UnityEngine;
using UnityEngine.UI;

public class TutorialDialog : JumpingDialog
{
    [SerializeField]
    private Text m_Info;

    private Action action;

    protected override void Awake()
    {
        base.Awake();
        ActionController.OpenTutorialDialog += open;
    }

    private void open(string info, Action action)
    {
        OpenDialog();

        m_Info.text = info;
        this.action = action;
    }

    public void Tap()
    {
        CloseAllDialogs();
        action?.Invoke();
    }

    protected override void OnDestroy()
    {
        ActionController.OpenTutorialDialog -= open;
        base.OnDestroy();
    }
}
