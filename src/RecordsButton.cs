/*
 * Shows a level's new-score mark from PlayerData; a press clears the stored flag and the mark
 * before opening the name-entry dialog, so later Set calls keep it off.
 */
using UnityEngine;

public class RecordsButton : MonoBehaviour
{
    [SerializeField]
    private GameObject m_NewScoreMark;

    private int levelNumber;

    public void Set(int levelNumber)
    {
        this.levelNumber = levelNumber;

        m_NewScoreMark.SetActive(PlayerData.GetNewScore(levelNumber));
    }

    public void Records()
    {
        PlayerData.SetNewScore(levelNumber, false);

        m_NewScoreMark.SetActive(false);
        
        ActionController.OpenEnterNameDialog(levelNumber);
    }
}
