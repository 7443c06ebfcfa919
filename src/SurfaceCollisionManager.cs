/// <summary>
/// Dispatches a collision between two surfaces to the responses set up for that pair.
/// </summary>
public static class SurfaceCollisionManager
{
    public static void OnSurfaceCollision(Surface.SurfacePair surfacePair, SurfaceCollisionParameters parameters)
    {
        // TODO(skeleton)
    }
}
