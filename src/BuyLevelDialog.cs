/*
 * Shows a level's name, stage count, price and picture when the OpenBuyLevelDialog event fires. On
 * Buy it either unlocks the level, spends the crystals and loads the scene for the current game
 * mode, or sends the player to the shop.
 */
using CORE.UI;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class BuyLevelDialog : JumpingDialog
{
  [SerializeField]
  private Text m_LevelName;
  [SerializeField]
  private Text m_Stages;
  [SerializeField]
  private Text m_Price;
  [SerializeField]
  private Button m_BuyButton;
  [SerializeField]
  private Image m_Image;
  [SerializeField]
  private SpritesContainer m_Sprites;

  private Level level;
  /// <summary>
  /// Set when the dialog opens, and Buy compares the crystal balance against this value.
  /// </summary>
  private int price;

  protected override void Awake()
  {
    base.Awake();

    ActionController.OpenBuyLevelDialog += open;
  }

  private void open(Level level)
  {
    OpenDialog();
    this.level = level;
    price = level.Price;
    m_LevelName.text = level.Name;
    m_Stages.text = level.Stages.Count.ToString();
    m_Price.text = level.Price.ToString();
    // Sprites are indexed from zero while level numbers start at one, so level 1 uses sprite 0.
    m_Image.sprite = m_Sprites.GetSprite(level.Number - 1);
  }

  public void Buy()
  {
    // An equal balance is enough: 150 crystals buy a 150-crystal level, while 149 open the shop
    // instead.
    if (PlayerData.Crystals >= price)
    {
      this.CloseDialog();
      PlayerData.SetLevelIsOpen(level.Number);
      PlayerData.Crystals -= price;
      PlayerData.CurrentLevel = level.Number;
      ActionController.BuyLevel.Invoke(level.Number, price);
      switch (PlayerData.Mode)
      {
        case GameMode.A:
          SceneController.LoadScene("ModeAScene");
          break;
        case GameMode.B:
          SceneController.LoadScene("ModeBScene");
          break;
      }
    }
    else
    {
      ActionController.ShopClick.Invoke(level.Number);
      Dialog.OpenDialog("Shop");
    }
  }

  protected override void OnDestroy()
  {
    ActionController.OpenBuyLevelDialog -= open;
    base.OnDestroy();
  }
}
