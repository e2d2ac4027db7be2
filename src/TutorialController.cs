/*
 * On the first level load, pauses the level and shows the translated hints one by one, passing
 * showNextHint as each dialog's callback. After the last hint the level resumes, and an empty list
 * resumes it at once.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    [SerializeField]
    private List<string> m_Hints = new List<string>();

    private int step;

    private void Awake()
    {
        ActionController.LevelLoaded += onLevelLoaded;
    }

    private void OnDestroy()
    {
        ActionController.LevelLoaded -= onLevelLoaded;
    }

    // Raised once the first stage is loaded; the hints are shown once per scene
    private void onLevelLoaded(Level level)
    {
        ActionController.LevelLoaded -= onLevelLoaded;

        GameController.Instance.PauseLevel(true, false);
        showNextHint();
    }

    private void showNextHint()
    {
        if (step < m_Hints.Count)
        {
            // Raised before use, so the first hint comes from m_Hints[0] and reports step 1.
            step++;
            ActionController.TutorialStep(step);
            ActionController.OpenTutorialDialog(LocalizationManager.GetTranslation(m_Hints[step - 1]), showNextHint);
        }
        else
        {
            GameController.Instance.PauseLevel(false, false);
        }
    }
}
