/*
 * Computes patrol points spread evenly on a horizontal circle around where the object was at
 * Awake. Point i is at angle 360 * i / _count from forward: with 8 points and radius 20, index 2
 * is at center + (20, 0, 0). SetSizeArea changes the radius for later calls.
 */
using UnityEngine;

namespace Other
{
    /// <summary>
    /// Точки патруля акулы по кругу вокруг места, где объект появился.
    /// </summary>
    public class SharkWaypoints : MonoBehaviour
    {
        [SerializeField] private float _radius = 20;
        [SerializeField] private int _count = 8;

        private Vector3 _center;

        public int Length => _count;

        private void Awake()
        {
            _center = transform.position;
        }

        public void SetSizeArea(float radius)
        {
            _radius = radius;
        }

        public Vector3 GetPoint(int index)
        {
            return _center + Quaternion.Euler(0, 360f * index / _count, 0) * Vector3.forward * _radius;
        }
    }
}
