/*
 * Holds one AudioSource, read-only after construction.
 */
using UnityEngine;

public struct SoundReference
{
	public AudioSource source { get; private set; }

	public SoundReference(AudioSource source)
	{
		this.source = source;
	}
}
