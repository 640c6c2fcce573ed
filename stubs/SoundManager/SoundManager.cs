// Stand-in for the SoundManager library (plain, for running the scripts without Unity): plays make audio sources, no sound is heard.
using System;
using UnityEngine;

/// <summary>
/// How a sound lowers the music while it plays (no sound is heard here, so it changes nothing).
/// </summary>
public enum SoundDuckingSetting
{
    DoNotDuck
}

/// <summary>
/// Sound effects and music. Each sound effect gets its own AudioSource, on a new object of the
/// scene (so a scene load clears them), playing the clip given or a clip of the name given, and
/// is returned to the caller. The music goes by connections (a named set of songs); only the
/// name of the current one is kept.
/// </summary>
public static class SoundManager
{
    private static string _currentConnection;

    /// <summary>
    /// Plays the sound effect of that name. A volume or pitch of float.MaxValue means the
    /// default (1); the location is where the sound's object stands. The end callback is never
    /// called, as no sound runs out here.
    /// </summary>
    public static AudioSource PlaySFX(string clipName, bool loop = false, float delay = 0f,
        float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3),
        Action runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck)
    {
        return Play(NamedClip(clipName), loop, volume, pitch, location);
    }

    /// <summary>
    /// Plays the clip as a sound effect.
    /// </summary>
    public static AudioSource PlaySFX(AudioClip clip, bool loop = false)
    {
        return Play(clip, loop, float.MaxValue, float.MaxValue, Vector3.zero);
    }

    /// <summary>
    /// Plays the clip looped on an AudioSource added to the object given.
    /// </summary>
    public static AudioSource PlaySFXLoop(GameObject target, AudioClip clip)
    {
        AudioSource source = target.AddComponent<AudioSource>();
        Start(source, clip, true, float.MaxValue, float.MaxValue);
        return source;
    }

    /// <summary>
    /// Switches the music to the connection of that name (the other arguments change nothing
    /// here, as no music is heard).
    /// </summary>
    public static void PlayConnection(string connectionName, bool immediately = true, int songIndex = 0)
    {
        _currentConnection = connectionName;
    }

    /// <summary>
    /// The name of the connection last played, null before any.
    /// </summary>
    public static string GetCurrentSoundConnection()
    {
        return _currentConnection;
    }

    private static AudioClip NamedClip(string clipName)
    {
        // The clip's length is not known here: 0, so a play of it lasts until stopped.
        return AudioClip.Create(clipName, 0, 1, 44100, false);
    }

    private static AudioSource Play(AudioClip clip, bool loop, float volume, float pitch, Vector3 location)
    {
        var holder = new GameObject("SFX " + (clip != null ? clip.name : string.Empty));
        holder.transform.position = location;
        AudioSource source = holder.AddComponent<AudioSource>();
        Start(source, clip, loop, volume, pitch);
        return source;
    }

    private static void Start(AudioSource source, AudioClip clip, bool loop, float volume, float pitch)
    {
        source.clip = clip;
        source.loop = loop;
        source.volume = volume == float.MaxValue ? 1f : volume;
        source.pitch = pitch == float.MaxValue ? 1f : pitch;
        source.Play();
    }
}
