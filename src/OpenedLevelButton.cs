/*
 * Button for an unlocked level: Create stores the level and shows its name and sprite, and a tap
 * raises OpenPlayLevelDialog with that level rather than loading it directly.
 */
using CORE.SessionData;
using UnityEngine;
using UnityEngine.UI;

public class OpenedLevelButton : MonoBehaviour
{
    [SerializeField]
    private Text m_LevelName;

    [SerializeField]
    private Image m_Image;

    private Level level;

    public void Create(Level level, Sprite sprite)
    {
        this.level = level;

        m_LevelName.text = level.Name;
        m_Image.sprite = sprite;
    }
    
    public void LoadLevel()
    {
        ActionController.OpenPlayLevelDialog(level);
    }
}
