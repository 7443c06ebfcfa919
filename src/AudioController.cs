using UnityEngine;

/// <summary>
/// The game's audio, with the volume control that music and sound settings go through.
/// </summary>
public class AudioController : MonoBehaviour
{
    public VolumeControl volumeControl;

    public static AudioController GetInstance()
    {
        return null; // TODO(skeleton)
    }
}
