/*
 * Plays named sound effects through a pool of AudioSources on one object that persists across
 * scenes. Scenes register and unregister SoundEffect arrays in a shared static list. PlaySound
 * finds the effect, picks an idle source or adds one, and records in the parallel _endTimes list
 * when it should stop. Update enforces those stop times.
 */
using System.Collections.Generic;
using UnityEngine;

public class SFXManager : MonoBehaviour
{
	protected static SFXManager _instance;
	protected static List<SoundEffect> _sounds = new List<SoundEffect>();

	protected List<AudioSource> _sources = new List<AudioSource>();
	protected List<float> _endTimes = new List<float>();

	protected static SFXManager instance
	{
		get
		{
			// Created on first use, so StopAll only acts once something has been played.
			if (!_instance)
			{
				GameObject go = new GameObject("SFXManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<SFXManager>();
				// Global volume comes from the saved sound setting, or 1 when none is saved.
				AudioListener.volume = PlayerPrefs.GetInt(UISoundButton.soundKey, 1);
			}
			return _instance;
		}
	}

	public static void AddSounds(SoundEffect[] sounds)
	{
		_sounds.AddRange(sounds);
	}

	public static void RemoveSounds(SoundEffect[] sounds)
	{
		for (int i = 0; i < sounds.Length; i++)
		{
			_sounds.Remove(sounds[i]);
		}
	}

	public static SoundReference PlaySound(string name, bool loop = false, float delay = 0f, float pitch = 1f, float pitchRange = 0f, bool force = true, float volumeMultiplier = 1f)
	{
		// FindLast means that when two registered sets share a name, the one added latest plays.
		SoundEffect s = _sounds.FindLast(e => e.name == name);
		if (s == null)
		{
			Debug.LogWarning("Sound not loaded: " + name);
			return new SoundReference();
		}
		return PlaySound(s, loop, delay, pitch, pitchRange, force, volumeMultiplier);
	}

	public static SoundReference PlaySound(SoundEffect s, bool loop, float delay, float pitch, float pitchRange, bool force, float volumeMultiplier)
	{
		SFXManager m = instance;
		// While muted, no source is used and an empty reference is returned.
		if (AudioListener.volume <= 0f)
		{
			return new SoundReference();
		}
		int i = m._sources.FindIndex(a => a.isPlaying && a.clip == s.clip);
		// With force off, a clip that is already playing is not started again; the source playing
		// it is returned instead.
		if (!force && i >= 0)
		{
			return new SoundReference(m._sources[i]);
		}
		i = m._sources.FindIndex(a => !a.isPlaying);
		if (i < 0)
		{
			i = m._sources.Count;
			m._sources.Add(m.gameObject.AddComponent<AudioSource>());
			m._endTimes.Add(0f);
		}
		AudioSource source = m._sources[i];
		source.clip = s.clip;
		source.loop = loop;
		source.volume = s.volume * volumeMultiplier;
		source.pitch = pitch + Random.Range(-pitchRange, pitchRange);
		source.PlayDelayed(delay);
		// The end time is in unscaled seconds. For example, a 2 s clip at pitch 2 with a 0.5 s
		// delay ends 1.5 s from now; looping sounds never end this way.
		m._endTimes[i] = loop ? float.MaxValue : Time.realtimeSinceStartup + delay + (s.clip != null ? s.clip.length : 0f) / source.pitch;
		return new SoundReference(source);
	}

	public static void StopAll()
	{
		if (!_instance)
		{
			return;
		}
		for (int i = 0; i < _instance._sources.Count; i++)
		{
			_instance._sources[i].Stop();
		}
	}

	void Update()
	{
		for (int i = 0; i < _sources.Count; i++)
		{
			// Stops sources that run past their recorded end.
			if (_sources[i].isPlaying && Time.realtimeSinceStartup >= _endTimes[i])
			{
				_sources[i].Stop();
			}
		}
	}
}
