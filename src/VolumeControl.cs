/// <summary>
/// Mutes music and sound and sets the volume (type of AudioController.volumeControl).
/// </summary>
[System.Serializable]
public class VolumeControl
{
    public void MuteMusic(bool mute)
    {
        // TODO(skeleton)
    }

    public void MuteAllSound(bool mute)
    {
        // TODO(skeleton)
    }

    public void SetVolume(float volume)
    {
        // TODO(skeleton)
    }
}
