/*
 * Ordered after EndFrameTransformSystem so each LocalToWorld read here is the frame's final one.
 * The linked view and camera transforms then match their entities.
 */
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;

namespace TowerRunner
{
    /// <summary>
    /// Moves each linked view to its entity's world transform, and the scene camera to the camera
    /// entity.
    /// </summary>
    [UpdateAfter(typeof(EndFrameTransformSystem))]
    public class SyncPositionsSystem : ComponentSystem
    {
        [Inject] public Groups.ViewLinks ViewLinks;
        [Inject] public Groups.CameraPosition CameraPosition;

        protected override void OnUpdate()
        {
            for (var i = 0; i < ViewLinks.Length; i++)
            {
                var localToWorld = ViewLinks.LocalToWorld[i].Value;
                // The ViewLink id indexes ViewCache.ViewInstances directly.
                var view = ViewCache.ViewInstances[ViewLinks.ViewLink[i].Id].transform;
                // Column c3 of the local-to-world matrix holds the translation.
                view.position = localToWorld.c3.xyz;
                // The quaternion is built from the matrix's rotation part.
                view.rotation = new quaternion(localToWorld);
            }

            for (var i = 0; i < CameraPosition.Length; i++)
            {
                var camera = StaticData.Description.CameraPosition;
                camera.position = CameraPosition.Position[i].Value;
                camera.rotation = CameraPosition.Rotation[i].Value;
            }
        }
    }
}
