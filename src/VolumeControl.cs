using UnityEngine;

/// <summary>
/// Mutes music and sound and sets the volume (type of AudioController.volumeControl). Music goes
/// through the music controller; all sound, music included, goes through the listener's volume,
/// which stays 0 while muted whatever volume is set.
/// </summary>
[System.Serializable]
public class VolumeControl
{
    public MusicController musicController;

    private bool allSoundMuted;
    private float volume = 1f;

    /// <summary>
    /// Muting deactivates the music controller, which stops the track; unmuting lets it start its
    /// default track again.
    /// </summary>
    public void MuteMusic(bool mute)
    {
        if (musicController != null)
        {
            musicController.Activated = !mute;
        }
    }

    public void MuteAllSound(bool mute)
    {
        allSoundMuted = mute;
        ApplyVolume();
    }

    public void SetVolume(float volume)
    {
        this.volume = volume;
        ApplyVolume();
    }

    void ApplyVolume()
    {
        AudioListener.volume = allSoundMuted ? 0f : volume;
    }
}
