using System.Collections;
using System.Collections.Generic;
using CORE;
using CORE.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class PlayScreen : MonoBehaviour
{
    [SerializeField]
    private Text m_Level;
    
    [SerializeField]
    private Text m_Lives;
    
    [SerializeField]
    private Text m_Score;
    
    [SerializeField]
    private Button m_Pause;
    
    [SerializeField]
    private Text m_Counter;

    [SerializeField]
    private Text m_CounterStage;
    
    [SerializeField]
    private Image m_RedSubstrate;

    [SerializeField]
    private HorizontalLayoutGroup m_HorizontalLayoutGroup;

    [SerializeField]
    private GameObject m_Bonus;

    private Queue<GameObject> bonuses;

    private void Awake()
    {
        m_Counter.gameObject.SetActive(false);
        m_RedSubstrate.gameObject.SetActive(false);
        
        CustomBanner.Instance.HideBanner();
        
        ActionController.LevelLoaded += onLevelLoaded;
        ActionController.StageLoaded += onStageLoaded;
        ActionController.LostLive += onLostLive;
        ActionController.AddLive += onAddLive;
        ActionController.ChangedScore += onChangedScore;

        ActionController.Pause += Pause;
        ActionController.Counter += onCounter;
        ActionController.PathmanOnBonus += onPathmanOnBonus;
        
        ActionController.StageEnded += onStageEnded;
        ActionController.LevelEnded += onLevelEnded; 
    }

    private void OnDestroy()
    {
        ActionController.LevelLoaded -= onLevelLoaded;
        ActionController.StageLoaded -= onStageLoaded;
        ActionController.LostLive -= onLostLive;
        ActionController.AddLive -= onAddLive;
        ActionController.ChangedScore -= onChangedScore;

        ActionController.Pause -= Pause;
        ActionController.Counter -= onCounter;
        ActionController.PathmanOnBonus -= onPathmanOnBonus;
        
        ActionController.StageEnded -= onStageEnded;
        ActionController.LevelEnded -= onLevelEnded; 
    }

    private void Update()
    {
#if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape) && !GameController.Instance.IsPause)
        {
            ActionController.Pause(true);
        }
#endif
    }

    private void onLevelLoaded(Level level)
    {
        m_Lives.text = level.Lives.ToString();
        m_Score.text = "0";

        if(bonuses == null)
            bonuses = new Queue<GameObject>();
        else
        {
            foreach(var b in bonuses)
            {
                Destroy(b);
            }
            bonuses.Clear();
        }
    }

    private void onStageLoaded(Level level, Stage stage)
    {
        m_CounterStage.text = 
            LocalizationManager.GetTranslation("stage_") + " " + stage.Number;

        m_Level.text = level.Name + "  " + stage.Number;
    }

    private void onLostLive(Level level, Stage stage, int lives)
    {
        m_Lives.text = lives.ToString();
        
        m_RedSubstrate.gameObject.SetActive(true);
        m_RedSubstrate.color = new Color(m_RedSubstrate.color.r, m_RedSubstrate.color.g, m_RedSubstrate.color.b, 0);

        Sequence action = DOTween.Sequence();
        action.Append(DOTween.ToAlpha(() => m_RedSubstrate.color, x => m_RedSubstrate.color = x, 0.4f, 0.3f));
        action.Append(DOTween.ToAlpha(() => m_RedSubstrate.color, x => m_RedSubstrate.color = x, 0, 0.3f));
        action.OnComplete(() => m_RedSubstrate.gameObject.SetActive(false)).SetUpdate(true);
    }

    private void onAddLive(int lives)
    {
        m_Lives.text = lives.ToString();
    }

    private void onChangedScore(int score)
    {
        m_Score.text = score.ToString();
    }

    public void Menu()
    {
        GameController.Instance.GoToMenu();
    }

    public void Pause(bool isPause)
    {
        if(isPause)
        {
            ActionController.BlockArrows(true);
            m_Counter.gameObject.SetActive(false);
            GameController.Instance.PauseLevel(true, true);
        }
        else
        {
            ActionController.BlockArrows(false);
            StartCoroutine(counter(() => {

                m_Pause.gameObject.SetActive(true);
                GameController.Instance.PauseLevel(false, true);

            }));
        }
    }

    private void onCounter(System.Action action)
    {
        StopAllCoroutines();
        StartCoroutine(counter(action));
    }

    private void onPathmanOnBonus(Bonus bonus)
    {
        if(bonus.Type > 20)
            return;

        var bonusIcon = Instantiate(m_Bonus, m_HorizontalLayoutGroup.transform);
        bonusIcon.GetComponent<Image>().sprite = bonus.GetComponent<SpriteRenderer>().sprite;
            
        bonuses.Enqueue(bonusIcon);
        if(bonuses.Count > 10)
            Destroy(bonuses.Dequeue());

        var count = 10;
            
        foreach(var b in bonuses)
        {
            b.transform.SetSiblingIndex(count);
            count --;
        }
    }
    
    private void onStageEnded(Level level, Stage stage, bool isWin)
    {
        if(isWin)
            PopUpText.Instance.Show(LocalizationManager.GetTranslation("stageDone"), 150, 0, true);
    }

    private void onLevelEnded(Level level, Stage stage, bool isWin)
    {
        if(isWin)
            PopUpText.Instance.Show(LocalizationManager.GetTranslation("levelDone"), 150, 0, true);
        else
            PopUpText.Instance.Show(LocalizationManager.GetTranslation("gameOver"), 150, 0, true);
    }

    private IEnumerator counter(System.Action action)
    {
        m_Counter.gameObject.SetActive(true);
        m_Pause.interactable = false;

        for(int i = 3; i > 0; i--)
        {
            m_Counter.text = i.ToString();
            AudioController.Instance.PlaySound("Click2");
            yield return new WaitForSecondsRealtime(0.7f);
        }

        m_Counter.gameObject.SetActive(false);
        m_Pause.interactable = true;

        AudioController.Instance.PlaySound("Clicks");

        action?.Invoke();
    }
}
