/*
 * Fills a level button's name, crystal and image widgets in Create, and on LoadLevel opens the
 * buy-level dialog for the level stored there.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClosedLevelButton : MonoBehaviour
{
    [SerializeField] private Text m_LevelName;
    [SerializeField] private Text m_Crystals;
    [SerializeField] private Image m_Image;

    private Level level;
    
    public void Create(Level level, int crystals, Sprite sprite)
    {
        this.level = level;

        m_LevelName.text = level.Name;
        m_Crystals.text = crystals.ToString();
        m_Image.sprite = sprite;
    }

    public void LoadLevel()
    {
        // Create must run first, or level is still null here.
        ActionController.OpenBuyLevelDialog(level);
    }
}
