using UnityEngine;

/// <summary>
/// The game's audio, with the volume control that music and sound settings go through. The last
/// Awake wins the static instance.
/// </summary>
public class AudioController : MonoBehaviour
{
    public VolumeControl volumeControl;

    private static AudioController audioControllerInstance;

    public static AudioController GetInstance()
    {
        return audioControllerInstance;
    }

    void Awake()
    {
        audioControllerInstance = this;
    }
}
