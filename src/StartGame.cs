/*
 * Startup step that loads a tutorial scene while PlayerData.NeedTutorial is set, or otherwise
 * loads the menu scene.
 */
using CORE.FSM;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerData.NeedTutorial)
        {
            // Mode A has its own tutorial scene; every other mode falls through to the mode B
            // tutorial.
            switch (PlayerData.Mode)
            {
                case GameMode.A:
                    SceneController.LoadScene("ModeATutorialScene");
                    break;
                default:
                    SceneController.LoadScene("ModeBTutorialScene");
                    break;
            }
        }
        else
        {
            SceneController.LoadScene("MenuScene");
        }
    }
}
