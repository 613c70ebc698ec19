/*
 * Casts from the centre of the main camera's view and returns a component of the hit collider. A
 * static helper also finds where something thrown straight ahead lands on the water plane y = 0.
 */
using UnityEngine;

namespace Survival.Helpers
{
    /// <summary>
    /// Луч из центра экрана главной камеры.
    /// </summary>
    public class Caster
    {
        private const float Radius = 0.25f;

        public T Cast<T>(float distance, LayerMask layer) where T : class
        {
            // Null when nothing on the layer mask is hit within distance; otherwise, whatever
            // GetComponent<T> gives for the hit collider.
            return Physics.Raycast(CenterRay(), out var hit, distance, layer) ? hit.collider.GetComponent<T>() : null;
        }

        public T SphereCast<T>(float distance, LayerMask layer) where T : class
        {
            // Like Cast, but sweeps a sphere of radius 0.25, so thin colliders near the centre
            // line still count.
            return Physics.SphereCast(CenterRay(), Radius, out var hit, distance, layer)
                ? hit.collider.GetComponent<T>()
                : null;
        }

        /// <summary>
        /// Куда на воде (y = 0) упадёт брошенное вперёд, не дальше maxDistance: расстояние от игрока.
        /// </summary>
        public static float WaterDistance(float maxDistance, out Vector3 point)
        {
            var camera = Camera.main.transform;
            var forward = camera.forward;
            var horizontal = new Vector3(forward.x, 0, forward.z);
            // When looking down, the view ray meets y = 0 after height / -forward.y units, and its
            // horizontal part is the reach. For example, a camera at height 2 looking along (0,
            // -0.5, 0.866) reaches 2 / 0.5 * 0.866 ≈ 3.46. Looking level or up gives maxDistance.
            var reach = forward.y < 0 ? camera.position.y / -forward.y * horizontal.magnitude : maxDistance;
            var distance = Mathf.Min(maxDistance, reach);
            // Looking straight down gives a zero horizontal direction, so the point is right under
            // the camera and the distance is 0.
            point = new Vector3(camera.position.x, 0, camera.position.z) + horizontal.normalized * distance;
            return distance;
        }

        private static Ray CenterRay()
        {
            return Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
        }
    }
}
