using UnityEngine;

/// <summary>
/// Keeps an object's state for the hole being played, such as a token spawner's (active or
/// collected): the object gets OnPersistentStateSet with its state when it starts, when a hole
/// starts or is replayed (back to the first state, 0), and when a restored hole puts back the
/// state saved on it. A change is saved on the turn's hole (PersistentStateManager) under the
/// object's path in the hole's scene, so it travels with the turn.
/// </summary>
public class PersistentState : MonoBehaviour
{
    private int state = 0;
    private string path;

    public string Path
    {
        get { return path; }
    }

    void Awake()
    {
        path = name;
        for (Transform parent = transform.parent; parent != null; parent = parent.parent)
        {
            path = parent.name + "/" + path;
        }

        PersistentStateManager.Register(this);
        GolfFlowController.onStartHole += ResetState;
        GolfFlowController.onReplayHole += ResetState;
    }

    void OnDestroy()
    {
        PersistentStateManager.Unregister(this);
        GolfFlowController.onStartHole -= ResetState;
        GolfFlowController.onReplayHole -= ResetState;
    }

    void Start()
    {
        SetState(state);
    }

    /// <summary>
    /// The object has changed its own state (a token was collected): it is kept and saved, and
    /// not sent back to the object.
    /// </summary>
    public void SaveStateChange(int state)
    {
        this.state = state;
        PersistentStateManager.SaveStateChange(this, state);
    }

    void ResetState()
    {
        SetState(0);
    }

    public void SetState(int state)
    {
        this.state = state;
        SendMessage("OnPersistentStateSet", state, SendMessageOptions.DontRequireReceiver);
    }
}
