using UnityEngine;

/// <summary>
/// Dispatches a collision between two surfaces to the responses set up on their objects: each
/// surface's object gets OnTriggerSurfaceCollision with the contact. A pair may lack a surface
/// (a club without one); that side has no response.
/// </summary>
public static class SurfaceCollisionManager
{
    public static void OnSurfaceCollision(Surface.SurfacePair surfacePair, SurfaceCollisionParameters parameters)
    {
        SendSurfaceCollision(surfacePair.surface1, parameters);
        SendSurfaceCollision(surfacePair.surface2, parameters);
    }

    static void SendSurfaceCollision(Surface surface, SurfaceCollisionParameters parameters)
    {
        if (surface != null)
        {
            surface.gameObject.SendMessage("OnTriggerSurfaceCollision", parameters, SendMessageOptions.DontRequireReceiver);
        }
    }
}
