// Stand-in for Audio Toolkit's AudioController (global namespace): the sound device, printing each sound
// and music change to Console.Out instead of playing audio.
using System;
using System.Collections.Generic;

public static class AudioController
{
    const string SfxCategory = "SFX";

    static readonly Dictionary<string, AudioCategory> _categories = new Dictionary<string, AudioCategory>();
    static bool _musicEnabled = true;
    static AudioObject _currentMusic;

    internal static bool AmbienceSoundEnabled { get; private set; } = true;

    // Every sound played with Play belongs to the "SFX" category; a silent category prints nothing.
    public static AudioObject Play(string audioID)
    {
        if (GetCategory(SfxCategory).Volume > 0f)
        {
            Console.Out.WriteLine("[sound] " + audioID);
        }
        return new AudioObject(audioID);
    }

    public static AudioObject PlayMusic(string audioID)
    {
        if (!_musicEnabled)
        {
            return null;
        }
        Console.Out.WriteLine("[music] " + audioID);
        _currentMusic = new AudioObject(audioID);
        return _currentMusic;
    }

    // Disabling stops the current music; enabling again does not resume it.
    public static void EnableMusic(bool enabled)
    {
        _musicEnabled = enabled;
        if (!enabled)
        {
            _currentMusic = null;
        }
        Console.Out.WriteLine(enabled ? "[music] on" : "[music] off");
    }

    public static AudioObject GetCurrentMusic()
    {
        return _currentMusic;
    }

    public static AudioCategory GetCategory(string name)
    {
        AudioCategory category;
        if (!_categories.TryGetValue(name, out category))
        {
            category = new AudioCategory();
            _categories[name] = category;
        }
        return category;
    }

    public static void EnableAmbienceSound(bool enabled)
    {
        AmbienceSoundEnabled = enabled;
    }
}
