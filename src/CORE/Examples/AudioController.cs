/*
 * Plays named sound effects and music through AudioSources assigned in the Inspector, looked up by
 * string key. Start fills one dictionary for effects and one for music, then subscribes to button
 * clicks, level win, level loss and sound-state changes from the static ActionController events;
 * OnDestroy removes the same handlers. The handlers map game events to fixed keys, and other code
 * can call the public Play and Stop methods directly. Turning sound off mutes the mixer and stops
 * the music track.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using CORE.UI;

namespace CORE.Examples
{
	public class AudioController : SingletonGameObject<AudioController>
	{
		[SerializeField] private AudioMixer m_MainMixer;
		[SerializeField] private AudioSource m_Bite;
		[SerializeField] private AudioSource m_Click1;
		[SerializeField] private AudioSource m_Click2;
		[SerializeField] private AudioSource m_Clicks;
		[SerializeField] private AudioSource m_Fail;
		[SerializeField] private AudioSource m_Firework;
		[SerializeField] private AudioSource m_Good1;
		[SerializeField] private AudioSource m_Good2;
		[SerializeField] private AudioSource m_Magic;
		[SerializeField] private AudioSource m_Pop1;
		[SerializeField] private AudioSource m_Pop2;
		[SerializeField] private AudioSource m_Shot;
		[SerializeField] private AudioSource m_Squish1;
		[SerializeField] private AudioSource m_Squish2;
		[SerializeField] private AudioSource m_Win1;
		[SerializeField] private AudioSource m_Win2;
		[SerializeField] private AudioSource m_Music;

		/// <summary>
		/// Keys are the literal names registered in Start; effects and music are kept apart, so
		/// PlayMusic cannot start an effect and PlaySound cannot start the music.
		/// </summary>
		private Dictionary<string, AudioSource> m_soundsSources = new Dictionary<string, AudioSource>();
		private Dictionary<string, AudioSource> m_musicSources = new Dictionary<string, AudioSource>();

		private void Start()
		{
			m_soundsSources.Add("Bite", m_Bite);
			m_soundsSources.Add("Click1", m_Click1);
			m_soundsSources.Add("Click2", m_Click2);
			m_soundsSources.Add("Clicks", m_Clicks);
			m_soundsSources.Add("Fail", m_Fail);
			m_soundsSources.Add("Firework", m_Firework);
			m_soundsSources.Add("Good1", m_Good1);
			m_soundsSources.Add("Good2", m_Good2);
			m_soundsSources.Add("Magic", m_Magic);
			m_soundsSources.Add("Pop1", m_Pop1);
			m_soundsSources.Add("Pop2", m_Pop2);
			m_soundsSources.Add("Shot", m_Shot);
			m_soundsSources.Add("Squish1", m_Squish1);
			m_soundsSources.Add("Squish2", m_Squish2);
			m_soundsSources.Add("Win1", m_Win1);
			m_soundsSources.Add("Win2", m_Win2);

			m_musicSources.Add("Music", m_Music);

			// Static events keep a reference to this instance until OnDestroy unsubscribes, so
			// these four lines and the four in OnDestroy must stay in step.
			CustomButton.Action_ButtonClick += OnButtonClick;
			ActionController.LevelDone += OnLevelDone;
			ActionController.LevelLose += OnLevelLose;
			ActionController.ChangeSoundsState += OnSoundsStateChanged;
		}

		private void OnDestroy()
		{
			CustomButton.Action_ButtonClick -= OnButtonClick;
			ActionController.LevelDone -= OnLevelDone;
			ActionController.LevelLose -= OnLevelLose;
			ActionController.ChangeSoundsState -= OnSoundsStateChanged;
		}

		private void OnButtonClick(string name)
		{
			PlaySound("Click1");
		}

		private void OnLevelDone(int levelNumber)
		{
			PlaySound("Win1");
		}

		private void OnLevelLose(int levelNumber)
		{
			PlaySound("Fail");
		}

		public void PlaySound(string key)
		{
			// Unknown keys are ignored, and so is every key before Start has filled the
			// dictionary.
			if (!m_soundsSources.ContainsKey(key))
				return;

			m_soundsSources[key].Play();
		}

		public void StopSound(string key)
		{
			if (!m_soundsSources.ContainsKey(key))
				return;

			m_soundsSources[key].Stop();
		}

		public void PlayMusic(string key)
		{
			if (!m_musicSources.ContainsKey(key))
				return;

			m_musicSources[key].Play();
		}

		public void StopMusic(string key)
		{
			if (!m_musicSources.ContainsKey(key))
				return;

			m_musicSources[key].Stop();
		}

		private void OnSoundsStateChanged(bool isOn)
		{
			SetSoundsState(isOn);
		}
		
		private void SetSoundsState(bool isOn)
		{
			// At 0 dB the exposed soundsVol parameter is at unity gain, and at -80 dB, the mixer's
			// floor, it is silent; music is started or stopped to match.
			m_MainMixer.SetFloat("soundsVol", isOn ? 0 : -80);

			if (isOn) PlayMusic("Music");
			else StopMusic("Music");
		}
	}
}
