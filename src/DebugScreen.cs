/*
 * Builds a debug panel that pauses the running level and shows the balance config version. Its
 * rows step the level, stage and crystal count, and its buttons refresh balance data, wipe saved
 * prefs or switch the game mode. Close reloads the level at the chosen stage and resumes play. The
 * stage field is shared between the panel rows and Close, and Open recomputes it each time it
 * rebuilds the panel.
 */
using CORE.UI;
using CORE.UI.DebugPanel;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class DebugScreen : MonoBehaviour
{
  [SerializeField] private GameObject m_DebugScreen;
  [SerializeField] private Text m_ConfigVersion;
  [SerializeField] private GameObject m_Button;
  [SerializeField] private GameObject m_Text;
  [SerializeField] private GameObject m_InputField;
  [SerializeField] private CORE.UI.DebugPanel.DebugPanel m_Panel1;

  private int stage;

  private void Awake()
  {
    Destroy(gameObject);
  }

  public void Open()
  {
    // Pauses the level before the screen is shown, and Close undoes this with PauseLevel(false,
    // false).
    CORE.SingletonGameObject<GameController>.Instance.PauseLevel(true, false);
    m_DebugScreen.SetActive(true);
    m_ConfigVersion.text = Balance.GetCurrVersion().ToString();

    // Clearing first stops rows from piling up, since the Level row calls Open again after every
    // step.
    m_Panel1.Clear();
    m_Panel1.Init(createPanel1(), m_Button, m_Text, m_InputField);
  }

  private CORE.UI.DebugPanel.Panel createPanel1()
  {
    // Keeps the stage of the loaded level only when that level is the player's current level and a
    // stage exists, and otherwise falls back to 1. For example, level 3 loaded at stage 2 gives 2
    // when CurrentLevel is 3, but gives 1 when CurrentLevel is 4.
    stage = CORE.SingletonGameObject<GameController>.Instance.Level != null ? CORE.SingletonGameObject<GameController>.Instance.Level.Number == PlayerData.CurrentLevel ? CORE.SingletonGameObject<GameController>.Instance.Stage != null ? CORE.SingletonGameObject<GameController>.Instance.Stage.Number : 1 : 1 : 1;

    return new CORE.UI.DebugPanel.Panel
    {
      Name = "DebugPanel",
      EditIntValueRows = new List<EditValueRow<int>> { new EditValueRow<int>
                    {
                        Index = 0,
                        Name = "Level:",
                        Getter = ()=> PlayerData.CurrentLevel,
                        Adder = add =>
                        {
                            // Steps by one and clamps to the range 1 to 10000, then reopens the
                            // panel so the stage value is recomputed for the new level.
                            PlayerData.CurrentLevel +=  add ? 1 : -1;
                            PlayerData.CurrentLevel = Mathf.Clamp(PlayerData.CurrentLevel, 1, 10000);
                            Open();
                        }
                    },
                    new EditValueRow<int>
                    {
                        Index = 1,
                        Name = "Stage:",
                        Getter = ()=> stage,
                        Adder = add => {  stage = Mathf.Clamp(stage + (add ? 1 : -1), 1, 1000); }
                    },
                    new EditValueRow<int>
                    {
                        Index = 2,
                        Name = "Crystals:",
                        Getter = ()=> PlayerData.Crystals,
                        Adder = add => {  PlayerData.Crystals += add ? 10 : -10; PlayerData.Crystals = Mathf.Clamp(PlayerData.Crystals, 0, 10000000); }
                    }},
      ButtonsRows = new List<ButtonsRow> { new ButtonsRow
                    {
                        Index = 3,
                        Buttons = new List<PanelButton>
                        {
                            new PanelButton
                            {
                                // Close is handed to UpdateBalance as its callback, so reloading
                                // the level is left to that call.
                                Name = "UpdateData",
                                Action = () => Balance.UpdateBalance(Close)
                            },
                            new PanelButton
                            {
                                Name = "ClearAll",
                                Action = () => { PlayerPrefs.DeleteAll(); PlayerPrefs.Save(); }
                            },
                            new PanelButton
                            {
                                Name = "Change Mode",
                                Action = () =>
                                {
                                    // Mode A switches to B, and every other mode, B included,
                                    // switches to A. The stage is destroyed before the new scene
                                    // loads.
                                    switch (PlayerData.Mode)
                                    {
                                        case GameMode.A:
                                            PlayerData.Mode = GameMode.B;
                                            CORE.SingletonGameObject<GameController>.Instance.DestroyStage();
                                            SceneController.LoadScene("ModeBScene");
                                            break;
                                        default:
                                            PlayerData.Mode = GameMode.A;
                                            CORE.SingletonGameObject<GameController>.Instance.DestroyStage();
                                            SceneController.LoadScene("ModeAScene");
                                            break;
                                    }
                                }
                            }
                        }
                    }
                  }
    };
  }

  /// <summary>
  /// Applies the panel's choices: it drops the current stage, loads PlayerData.CurrentLevel at the
  /// stage picked in the panel, then unpauses.
  /// </summary>
  public void Close()
  {
    m_DebugScreen.SetActive(false);
    CORE.SingletonGameObject<GameController>.Instance.DestroyStage();
    CORE.SingletonGameObject<GameController>.Instance.LoadLevel(PlayerData.CurrentLevel, stage);
    CORE.SingletonGameObject<GameController>.Instance.PauseLevel(false, false);
  }
}
