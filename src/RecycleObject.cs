using UnityEngine;

/// <summary>
/// Recycles an object when it has been determined that it can no longer be seen.
/// This will allow the object to be placed back in the pool for reuse.
/// </summary>
public class RecycleObject : MonoBehaviour
{
    /// <summary>
    /// Picks which of the computed candidate delays Start passes to RecycleInSeconds; Custom makes
    /// Start schedule nothing.
    /// </summary>
    public enum RecycleWhen
    {
        Longest  = 0,
        Shortest = 1,
        Custom   = 2
    };

    #region Fields

    public RecycleWhen recycleWhen = RecycleWhen.Longest;

    /// <summary>
    /// Toggleable option to cause recycling to take place when the emitter enery ends.
    /// </summary>
    public bool onEmitEnergyEnd = true;

    /// <summary>
    /// Toggleable option to cause recycling to take place when a sound clip associated
    /// with an audio source ends. Includes all children.
    /// </summary>
    public bool onSoundEnd=true;

    /// <summary>
    /// Toggleable option to cause recycling to take place when animation has finished. Includes all children.
    /// </summary>
    public bool onAnimationEnd=true;

    /// <summary>
    /// Toggleable option to cause recycling to take place after a specified period of 
    /// time has elapsed.
    /// </summary>
    public bool onTimeout=false;

    /// <summary>
    /// The number of seconds to wait before recycling. Used in conjunction with onTimeout.
    /// </summary>
    public float timeout=0;

    /// <summary>
    /// Whether the object is returned to the pool or only deactivated when recycled.
    /// </summary>
    public bool pooled=true;


    /// <summary>
    /// The animationcomponent.
    /// </summary>
    public Animation animationComponent;

    /// <summary>
    /// The audiosource
    /// </summary>
    public AudioSource audioSource;

    /// <summary>
    /// The emitter.
    /// </summary>
    public ParticleEmitter emitter;
    #endregion

    #region Private Members

    /// <summary>
    /// Computed once in Awake from the state at load time and not recalculated when the object is
    /// reused from a pool.
    /// </summary>
    private float delay;
    private float delayLongest;
    private float delayShortest;

    private AnimationState[] animationStates;

    #endregion

    #region Public Routines
    public float GetDelay()
    {
        return this.delay;
    }

    public float GetDelayLongest()
    {
        return delayLongest;
    }

    public float GetDelayShortest()
    {
        return this.delayShortest;
    }

    #endregion

    /// <summary>
    /// Called after all object scripts have been loaded
    /// </summary>
    void Awake()
    {
        if (animationComponent == null)
        {
            animationComponent = animation;
        }

        if (animationComponent == null)
        {
            animationComponent = GetComponentInChildren<Animation>();
        }

        if (animationComponent != null)
        {
            // Sized by clip count; this assumes that enumerating the component yields no more
            // states than it has clips.
            animationStates = new AnimationState[animationComponent.GetClipCount()];
            int i = 0;
            foreach(AnimationState state in animationComponent)
            {
                animationStates[i] = state;
                ++i;
            }
        }

        CalculateDelay();
    }


    /// <summary>
    /// Cancels any pending recycle call and recycles the object at the end of the level.
    /// </summary>
    void OnEndOfLevelAutoPool()
    {
            // Cancels the Invoke scheduled in Start so the object is not recycled twice.
            CancelInvoke();
            Recycle();        
    }

    /// <summary>
    /// Calculates the delay.
    /// </summary>
    private void CalculateDelay()
    {
        float longestDelay=0;
        bool delayFound = false;
        // Starts at float.MaxValue so the first source found sets the minimum; if no source is
        // found the value is reset to zero below.
        float shortestDelay = float.MaxValue;

        if( emitter==null)
        {
            emitter = particleEmitter;
        }

        if( emitter==null)
        {
            emitter = GetComponentInChildren<ParticleEmitter>();
        }

        if (onEmitEnergyEnd && emitter != null)
        {
            longestDelay = Mathf.Max(longestDelay, emitter.maxEnergy);
            shortestDelay = Mathf.Min(shortestDelay, emitter.minEnergy);
            delayFound = true;
        }

        if (audioSource == null)
        {
            audioSource = audio;
        }

        if (audioSource == null)
        {
            audioSource = GetComponentInChildren<AudioSource>();
        }

        if (onSoundEnd && audioSource != null && audioSource.clip != null)
        {
            longestDelay = Mathf.Max(longestDelay, audioSource.clip.length);
            shortestDelay = Mathf.Min(shortestDelay, audioSource.clip.length);
            delayFound = true;
        }

        if (onAnimationEnd && animationStates!=null && animationStates.Length>0)
        {
            for (int i = 0; i < animationStates.Length; ++i )
            {
                AnimationState animationState = animationStates[i];
                // We need the clip with the most time left that can possibly be playing.
                // One clip could have a high delay but might but another animation clip might
                // be disabled in which case the object would recycle erroneously.
                if (animationState.enabled && animationState.speed > 0f)
                { 
                    // Remaining time in seconds at the current speed, e.g. length 2, time 0.5,
                    // speed 1.5 gives 1.
                    float timeLeftInClip =  (animationState.length-animationState.time) / animationState.speed;
                    longestDelay = Mathf.Max(longestDelay,
                                         timeLeftInClip);
                    shortestDelay = Mathf.Min(shortestDelay,
                                         timeLeftInClip);
                    delayFound = true;
                }
            }
        }
        
        if( onTimeout)
        {
             longestDelay = Mathf.Max(longestDelay, timeout);
             shortestDelay =Mathf.Min(shortestDelay, timeout);
             delayFound = true;
        }

        delayShortest = shortestDelay;
        delayLongest = longestDelay;

        // Shortest and Custom both use the shortest candidate; Longest with no source found gives
        // zero, since longestDelay starts at zero.
        delay= shortestDelay;
        if( recycleWhen == RecycleWhen.Longest)
        {
            delay = longestDelay;
        }
        else if(!delayFound)
        {
            // Without this, a Shortest delay with no sources would stay at float.MaxValue and the
            // object would never be recycled.
            delayShortest=0f;
            delay = 0;
        }
    }

    void Start()    
    {
        if (recycleWhen != RecycleWhen.Custom)
        {
            RecycleInSeconds(delay);
        }
    }

    /// <summary>
    /// Recycle() an RecyleableContainer with its children.
    /// </summary>
    void Recycle()
    {
        if (pooled)
        {
            ObjectPoolManager.DestroyPooled(gameObject);
        }
        else
        {
            // When not pooled the object is only deactivated and is never returned to any pool.
            gameObject.SetActiveRecursivelyNoAlloc(false);
        }
    }

    public void RecycleInSeconds(float delaySeconds)
    {
        // Only one pending recycle is kept; calling this again replaces the earlier schedule.
        CancelInvoke();
        Invoke("Recycle",  delaySeconds);
    }
}
