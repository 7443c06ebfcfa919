/*
 * Turns pointer and key input into named Invoker events plus optional one-shot sounds. Awake picks
 * an AudioSource from this object, then GetComponentInParents, then the menu manager, and
 * registers OnPostLoad, which readies all nine invokers after loading; OnDestroy removes that
 * registration. Each pointer handler returns early while the component is disabled, and Update
 * polls an optional key. A drag past the threshold from the press point makes the UIElement ignore
 * the input.
 */
using UnityEngine;


/// <summary>
/// I contain the button specific functions, and fire off Events in unity ala NGUI
/// </summary>
public class UIButton : MonoBehaviour 
{
    /// <summary>
    /// Hidden from the default inspector; OnPostLoad initialises each of these, and the handlers
    /// below fire them through FireEvent.
    /// </summary>
    [HideInInspector]
    public Invoker onTappedEvent = new Invoker("On Tapped Event", true);

    [HideInInspector]
    public Invoker onDownEvent = new Invoker("On Down Event", true);

    [HideInInspector]
    public Invoker onUpEvent = new Invoker("On Up Event", true);

    [HideInInspector]
    public Invoker onCanceledEvent = new Invoker("On Canceled Event", true);

    [HideInInspector]
    public Invoker onStationaryEvent = new Invoker("On Stationary Event", true);

    [HideInInspector]
    public Invoker onMovedEvent = new Invoker("On Moved Event", true);

    [HideInInspector]
    public Invoker onHoverBeginEvent = new Invoker("On Hover Begin Event", true);

    [HideInInspector]
    public Invoker onHoverEndEvent = new Invoker("On Hover End Event", true);

    [HideInInspector]
    public Invoker onHoverEvent = new Invoker("On Hover Event", true);

    public bool debugEvents = false;
    public bool ignoreInputOnMove = false;
    /// <summary>
    /// Compared with the distance from the press point in OnInputMoved; only a strictly greater
    /// distance triggers ignoring.
    /// </summary>
    public float ignoreInputOnMoveMovementThreshold = 10f;

    /// <summary>
    /// Set on each press; it starts at zero, so a move with no earlier press is measured from the
    /// origin.
    /// </summary>
    private Vector3 firstTouchPosition = Vector3.zero;
    /// <summary>
    /// Toggleable keycode input modifier.
    /// </summary>
    public bool enableKeyCode = false;

    public KeyCode keyCode;

    /// <summary>
    /// The menu manager, used to ignore input during transitions.
    /// </summary>
    private UIMenuManager uiMenuManager;


    //Sounds
    public AudioSource audioNode;


    public AudioClip onDownSound;
    public AudioClip onUpSound;
    public AudioClip onTappedSound;
    public AudioClip onHoverSound;
    private UIElement uiElement;

  
    private void Awake()
    {
        if( audioNode==null)
        {
            audioNode = audio;
        }

        if (audioNode == null)
        {
            audioNode = gameObject.GetComponentInParents<AudioSource>();
        }

        // we still don't have an audio node, assume the main audio source on the menu manager, otherwise we'll do
        // nothing and forget about the life of this node.
        if (audioNode == null)
        {
            // Last fallback; audioNode may still end up null, which is why every PlayOneShot call
            // below checks it first.
            audioNode = UIMenuManager.GetInstance().audio;
        }

        uiElement = GetComponent<UIElement>();

        // Invokers are initialised in OnPostLoad through this callback rather than here in Awake.
        InitialisationController.RegisterPostLoadMessageObject(OnPostLoad);
    }

    private void OnDestroy()
    {
        InitialisationController.UnregisterPostLoadMessageObject(OnPostLoad);
    }

    public void OnPostLoad()
    {
        onTappedEvent.InitialiseInvokers();
        onDownEvent.InitialiseInvokers();
        onUpEvent.InitialiseInvokers();
        onCanceledEvent.InitialiseInvokers();
        onStationaryEvent.InitialiseInvokers();
        onMovedEvent.InitialiseInvokers();
        onHoverBeginEvent.InitialiseInvokers();
        onHoverEndEvent.InitialiseInvokers();
        onHoverEvent.InitialiseInvokers();
    }

    private void FireEvent(Invoker unityEvent)
    {
        if (debugEvents)
        {
            Debug.Log(this.GetType().ToString() + " " + gameObject.name + ": Triggering UnityEvent " + unityEvent.name + ".");
        }
        // debugEvents is handed to Fire as well as controlling the log above.
        unityEvent.Fire(debugEvents);
    }

    // Key Code Support
    private void OnInputDownInternal()
    {
        // Same event and sound as OnInputDown for a key press, but firstTouchPosition is not
        // updated because there is no input position.
        FireEvent (onDownEvent);
        if (audioNode != null && onDownSound != null)
        {
            // The global listener volume is passed as the clip's volume scale.
            audioNode.PlayOneShot(onDownSound, AudioListener.volume);
        }
    }

    private void OnInputUpInternal()
    {
        FireEvent (onUpEvent);
        if (audioNode != null && onUpSound != null)
        {
            audioNode.PlayOneShot(onUpSound, AudioListener.volume);
        }
    }

    public void OnInputDown(UIElementInputData inputData)
    {
        if (!enabled)
        {
            return;
        }

        // Stored so OnInputMoved can measure how far the pointer has dragged since this press.
        firstTouchPosition = inputData.position;

        FireEvent(onDownEvent);
        if (audioNode != null && onDownSound != null)
        {
            audioNode.PlayOneShot(onDownSound, AudioListener.volume);
        }
    }

    public void OnInputCanceled(UIElementInputData inputData)
    {
        if (!enabled)
        {
            return;
        }

        // A cancel fires its event but plays no sound.
        FireEvent(onCanceledEvent);
       
    }

    public void OnInputUp(UIElementInputData inputData)
    {
        if (!enabled)
        {
            return;
        }

        FireEvent (onUpEvent);
        if (audioNode != null && onUpSound != null )
        {
            audioNode.PlayOneShot(onUpSound,AudioListener.volume);
        }
    }

    public void OnInputHoverBegin(UIElementInputData inputData)
    {
        if (!enabled)
        {
            return;
        }

        FireEvent(onHoverBeginEvent);
        if (audioNode != null && onHoverSound != null )
        {
            audioNode.PlayOneShot(onHoverSound,AudioListener.volume);
        }
    }

    /// <summary>
    /// This overload fires the same hover-begin event but without the hover sound.
    /// </summary>
    public void OnInputHoverBegin(UIElement childElement)
    {
        if (!enabled)
        {
            return;
        }

        FireEvent(onHoverBeginEvent);
    }

    public void OnInputHoverEnd()
    {
        if (!enabled)
        {
            return;
        }

        FireEvent(onHoverEndEvent);
    }


    public void OnInputMoved(UIElementInputData inputData)
    {
        if (!enabled)
        {
            return;
        }

        // The moved event fires even when the drag then causes the input to be ignored.
        FireEvent(onMovedEvent);

        if( ignoreInputOnMove )
        {
            float distance = Vector3.Distance(firstTouchPosition, inputData.position);
            // With the default threshold of 10, a press at (100,100,0) moved to (106,108,0) is
            // exactly 10 away and kept; at (107,108,0) the distance is about 10.63, so IgnoreInput
            // is called. uiElement comes from Awake, so this path needs a UIElement on the same
            // object.
            if (distance > ignoreInputOnMoveMovementThreshold)
            {
                // Just ignore movement when the player slides the menu.
                // When the move stops we don't want the button firing just because
                // the users finger came to rest over it
                uiElement.IgnoreInput(inputData);
            }
        }
    }

    public void OnInputStationary(UIElementInputData inputData)
    {
        if (!enabled)
        {
            return;
        }

        FireEvent(onStationaryEvent);
    }

    public void OnInputTapped(UIElementInputData inputData)
    {
        if (!enabled)
        {
            return;
        }

        FireEvent(onTappedEvent);
        if (audioNode != null && onTappedSound != null)
        {
            audioNode.PlayOneShot(onTappedSound,AudioListener.volume);
        }
    }

    void Start () 
    {
        // Cached for Update; while it is null the transition check is skipped and key codes are
        // always polled.
        uiMenuManager = UIMenuManager.GetInstance();
   
    }

    public void Update()
    {
        // Ignore input if we're in a transition.
        // these prevent the user from intercepting button calls while the
        // system is in a transition phase.
        if (uiMenuManager != null)
        {
            // This early return only skips key polling; the pointer handlers above do not check
            // the transition flag.
            if( uiMenuManager.DontDetectInputBecauseOfTransition )
            {
                return;
            }
        }

        #region KeyCode Support
        // check key codes
        if (enableKeyCode)
        {
            // GetKeyDown is true only on the press frame, so holding the key fires onDownEvent
            // once.
            if (Input.GetKeyDown(keyCode))
            {
                OnInputDownInternal();
            }

            if (Input.GetKeyUp(keyCode))
            {
                OnInputUpInternal();
            }
        }
        #endregion
    }
}
