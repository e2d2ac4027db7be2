/*
 * Opens on the OpenWinDialog event and shows the stored highscore for the level next to the score
 * just earned, then passes the level to the records button. Restart destroys the stage before
 * reloading the scene. Menu hands control to GameController. Records opens the name-entry dialog
 * for the remembered level number.
 */
using CORE;
using CORE.UI;
using UnityEngine;
using UnityEngine.UI;

public class WinDialog : JumpingDialog
{
    [SerializeField]
    private Text m_Highscore;
    
    [SerializeField]
    private Text m_Score;

    [SerializeField]
    private RecordsButton m_Records;

    private int levelNumber;
    
    protected override void Awake()
    {
        base.Awake();
        ActionController.OpenWinDialog += open;
    }

    private void open(int levelNumber, int score)
    {
        OpenDialog();

        this.levelNumber = levelNumber;
        m_Highscore.text = PlayerData.GetLevelHighscore(levelNumber).ToString();

        m_Score.text = score.ToString();

        m_Records.Set(levelNumber);
    }

    public void Restart()
    {
        this.CloseDialog();

        GameController.Instance.DestroyStage();
        SceneController.RestartScene();
    }

    public void Menu()
    {
        this.CloseDialog();
        GameController.Instance.GoToMenu();
    }

    public void Records()
    {
        ActionController.OpenEnterNameDialog(levelNumber);
    }

    protected override void OnDestroy()
    {
        ActionController.OpenWinDialog -= open;
        base.OnDestroy();
    }
}
