/*
 * A named audio clip with its playback volume, set in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundEffect
{
	public string name;
	public AudioClip clip;
	public float volume = 1f;
}
