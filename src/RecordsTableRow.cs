/*
 * Fills one records table row with rank, name and score text. With isBold, all three texts are
 * tinted a fixed yellow; otherwise their current colors stay as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordsTableRow : MonoBehaviour
{
    [SerializeField]
    private Text m_Number;

    [SerializeField]
    private Text m_UserName;

    [SerializeField]
    private Text m_Score;

    public void SetValues(string number, string name, string level, string score, bool isBold = false)
    {
        var color = new Color32(255, 248, 0, 255);
        
        if(isBold)
        {
            m_Number.color = color;
            m_UserName.color = color;
            m_Score.color = color;
        }

        m_Number.text = number;
        m_UserName.text = name;
        m_Score.text = score;
    }
}
