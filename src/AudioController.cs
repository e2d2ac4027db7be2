/*
 * Plays named sound effects in response to game events and button clicks, and mutes or unmutes
 * sound through the audio mixer. Start fills a name-to-source table from the serialized
 * AudioSources and subscribes to ActionController and CustomButton. OnDestroy removes the same
 * handlers. PlaySound, StopSound, PlayMusic and StopMusic look up a string key and silently ignore
 * names they do not know. The saved sound setting is applied at Start and again whenever
 * ChangeSoundsState fires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using CORE;

public class AudioController : MultiSceneSingletonGameObject<AudioController>
{
    [SerializeField]
    private AudioMixer m_MainMixer;
    [SerializeField]
    private AudioSource m_Bite;
    [SerializeField]
    private AudioSource m_Click1;
    [SerializeField]
    private AudioSource m_Click2;
    [SerializeField]
    private AudioSource m_Clicks;
    [SerializeField]
    private AudioSource m_Fail;
    [SerializeField]
    private AudioSource m_Good1;
    [SerializeField]
    private AudioSource m_Good2;
    [SerializeField]
    private AudioSource m_Magic;
    [SerializeField]
    private AudioSource m_Pop1;
    [SerializeField]
    private AudioSource m_Win1;

    /// <summary>
    /// The keys are the exact strings that callers pass to PlaySound. Dictionary.Add throws on a
    /// duplicate key, so this table must be filled only once per instance.
    /// </summary>
    private Dictionary<string, AudioSource> m_soundsSources = new Dictionary<string, AudioSource>();
    private Dictionary<string, AudioSource> m_musicSources = new Dictionary<string, AudioSource>();

    private void Start()
    {
        // The table is filled in Start, not in a field initializer. A PlaySound call made before
        // Start has run therefore finds no key and plays nothing.
        m_soundsSources.Add("Bite", m_Bite);
        m_soundsSources.Add("Click1", m_Click1);
        m_soundsSources.Add("Click2", m_Click2);
        m_soundsSources.Add("Clicks", m_Clicks);
        m_soundsSources.Add("Fail", m_Fail);
        m_soundsSources.Add("Good1", m_Good1);
        m_soundsSources.Add("Good2", m_Good2);
        m_soundsSources.Add("Magic", m_Magic);
        m_soundsSources.Add("Pop1", m_Pop1);
        m_soundsSources.Add("Win1", m_Win1);

        // The delegates are static and outlive this object. Each += here needs the matching -= in
        // OnDestroy, or a destroyed controller would keep receiving calls.
        CORE.UI.CustomButton.Action_ButtonClick += OnButtonClick;
        ActionController.ArrowTap += OnArrowTap;
        ActionController.PathmanOnPoint += OnPathmanOnPoint;
        ActionController.CrystalsChanged += OnCrystalsChanged;
        ActionController.LevelEnded += OnLevelEnded;
        ActionController.StageEnded += OnStageEnded;
        ActionController.PathmanOnBonus += OnPathmanOnBonus;
        ActionController.PathmanMetGhost += OnPathmanMetGhost;
        ActionController.ChangeSoundsState += OnSoundsStateChanged;
        // The saved music flag also drives the sounds volume, so one setting controls both.
        SetSoundsState(PlayerData.IsMusicOn);
    }

    private void OnDestroy()
    {
        CORE.UI.CustomButton.Action_ButtonClick -= OnButtonClick;
        ActionController.ArrowTap -= OnArrowTap;
        ActionController.PathmanOnPoint -= OnPathmanOnPoint;
        ActionController.CrystalsChanged -= OnCrystalsChanged;
        ActionController.LevelEnded -= OnLevelEnded;
        ActionController.StageEnded -= OnStageEnded;
        ActionController.PathmanOnBonus -= OnPathmanOnBonus;
        ActionController.PathmanMetGhost -= OnPathmanMetGhost;
        ActionController.ChangeSoundsState -= OnSoundsStateChanged;
    }

    private void OnButtonClick(string name)
    {
        PlaySound("Click1");
    }

    private void OnArrowTap(Arrow arrow)
    {
        PlaySound("Click1");
    }

    /// <summary>
    /// A big point plays Good1 and a normal point plays Pop1.
    /// </summary>
    private void OnPathmanOnPoint(Point point)
    {
        if (point.IsBig)
        {
            PlaySound("Good1");
        }
        else
        {
            PlaySound("Pop1");
        }
    }

    private void OnPathmanOnBonus(Bonus bonus)
    {
        PlaySound("Good1");
    }

    private void OnPathmanMetGhost(Pathman pathman, Ghost ghost)
    {
        // Only Scatter and Frightened meetings play Good2. Chase and Dead meetings are silent
        // here.
        if (ghost.State == GhostState.Scatter || ghost.State == GhostState.Frightened)
        {
            PlaySound("Good2");
        }
    }

    private void OnCrystalsChanged(int count, int add, string source)
    {
        PlaySound("Magic");
    }

    private void OnLevelEnded(Level level, Stage stage, bool isWin)
    {
        if (isWin)
        {
            PlaySound("Win1");
        }
        else
        {
            PlaySound("Fail");
        }
    }

    /// <summary>
    /// A lost stage plays nothing here. gameOver also raises LevelEnded with false, and that plays
    /// Fail.
    /// </summary>
    private void OnStageEnded(Level level, Stage stage, bool isWin)
    {
        if (isWin)
        {
            PlaySound("Magic");
        }
    }

    /// <summary>
    /// An unknown key returns silently instead of throwing KeyNotFoundException.
    /// </summary>
    public void PlaySound(string key)
    {
        if (!m_soundsSources.ContainsKey(key))
        {
            return;
        }

        m_soundsSources[key].Play();
    }

    public void StopSound(string key)
    {
        if (!m_soundsSources.ContainsKey(key))
        {
            return;
        }

        m_soundsSources[key].Stop();
    }

    public void PlayMusic(string key)
    {
        if (!m_musicSources.ContainsKey(key))
        {
            return;
        }

        m_musicSources[key].Play();
    }

    public void StopMusic(string key)
    {
        if (!m_musicSources.ContainsKey(key))
        {
            return;
        }

        m_musicSources[key].Stop();
    }

    private void OnSoundsStateChanged(bool isOn)
    {
        SetSoundsState(isOn);
    }

    private void SetSoundsState(bool isOn) {
        // 0 dB is normal level and -80 dB is the mixer's floor, which is effectively silent. The
        // call only has an effect if the mixer exposes a parameter named "soundsVol".
        m_MainMixer.SetFloat("soundsVol", isOn ? 0 : -80);
        if (isOn) {
            PlayMusic("GameMusic");
        } else {
            StopMusic("GameMusic");
        }
    }
}
