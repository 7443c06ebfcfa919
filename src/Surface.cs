using UnityEngine;

/// <summary>
/// A kind of surface (ball, club, hole, ground) on the object that has it. A collision between
/// two surfaces is reported to both objects (SurfaceCollisionManager), where the sound,
/// animation and achievement triggers set up for it respond.
/// </summary>
public class Surface : MonoBehaviour
{
    public struct SurfacePair
    {
        public Surface surface1;
        public Surface surface2;

        public SurfacePair(Surface surface1, Surface surface2)
        {
            this.surface1 = surface1;
            this.surface2 = surface2;
        }
    }

    public SurfaceSettings settings = new SurfaceSettings();
}
