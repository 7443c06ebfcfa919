/// <summary>
/// A kind of surface (ball, club, hole, ground); a pair of them picks the response to a
/// collision.
/// </summary>
public class Surface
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

    public SurfaceSettings settings;
}
