using UnityEngine;

/// <summary>
/// The hole's flag, taken from the pool at the hole when it starts: it stands in the cup while the
/// hole is played and is raised out of it when the ball drops.
/// </summary>
public class HoleFlag : MonoBehaviour
{
    public Animation animationNode;
    public AnimationClip standAnimation;
    public AnimationClip raiseAnimation;

    public void HoleStarted()
    {
        Play(standAnimation);
    }

    public void HoleFinished()
    {
        Play(raiseAnimation);
    }

    /// <summary>
    /// A pooled flag may still be raised from its last hole, so the clip is stopped and played from
    /// its start. A flag without the animation or the clip stays as it is.
    /// </summary>
    void Play(AnimationClip clip)
    {
        if (animationNode != null && clip != null)
        {
            animationNode.Stop();
            animationNode.Play(clip.name);
        }
    }
}
