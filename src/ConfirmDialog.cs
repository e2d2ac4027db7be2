/*
 * Shows a message and keeps a callback, which runs when the player confirms after every open
 * dialog has been closed.
 */
using CORE.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmDialog : JumpingDialog
{
  [SerializeField]
  private Text m_Info;

  private Action action;

  protected override void Awake()
  {
    base.Awake();

    ActionController.OpenConfirmDialog += open;
  }

  private void open(string info, Action action)
  {

    OpenDialog();
    m_Info.text = info;
    this.action = action;
  }

  public void Confirm()
  {
    Dialog.CloseAllDialogs();
    // Requires open to have stored a non-null action.
    action.Invoke();
  }

  protected override void OnDestroy()
  {
    ActionController.OpenConfirmDialog -= open;
    base.OnDestroy();
  }
}
