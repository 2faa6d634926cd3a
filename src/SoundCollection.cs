/*
 * Names a set of sound effects and registers or removes them with SFXManager. It plays one effect,
 * either looked up by name or passed in directly.
 */
using UnityEngine;

public class SoundCollection : ScriptableObject
{
    public SoundEffect[] soundEffects;

    public void LoadToManager()
    {
        SFXManager.AddSounds(this.soundEffects);
    }

    public void UnloadFromManager()
    {
        SFXManager.RemoveSounds(this.soundEffects);
    }

    public SoundEffect GetSound(string name)
    {
        // A linear search in which the first effect with a matching name wins; returns null if
        // none matches.
        for (int i = 0; i < this.soundEffects.Length; ++i)
        {
            if (this.soundEffects[i].name == name)
                return this.soundEffects[i];
        }

        return null;
    }

    public SoundReference PlaySound(string name, bool loop = false, float delay = 0f, float pitch = 1f, float pitchRange = 0f, bool force = true, float volumeMultiplier = 1f)
    {
        SoundEffect s = this.GetSound(name);
        // An unknown name returns a default SoundReference and nothing plays.
        if (s == null)
            return new SoundReference();

        return SFXManager.PlaySound(s, loop, delay, pitch, pitchRange, force, volumeMultiplier);
    }

    public SoundReference PlaySound(SoundEffect s, bool loop = false, float delay = 0f, float pitch = 1f, float pitchRange = 0f, bool force = true, float volumeMultiplier = 1f)
    {
        // A null effect likewise returns a default SoundReference.
        if (s == null)
            return new SoundReference();

        return SFXManager.PlaySound(s, loop, delay, pitch, pitchRange, force, volumeMultiplier);
    }
}
