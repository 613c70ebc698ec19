/*
 * Data for an on-screen marker of an object. Identity, icon, size, colors and flags are fixed at
 * construction; only Position can be set afterwards, so a marker can follow its object without
 * being rebuilt.
 */
using UnityEngine;

namespace Markers.Models
{
    /// <summary>
    /// Метка объекта на экране.
    /// </summary>
    public class Marker
    {
        public readonly string Uid;
        public readonly string Icon;
        public readonly float Size;
        public readonly Color Color;
        public readonly Color ArrowColor;
        public readonly bool IsDistance;
        public readonly bool IsArrow;

        public Marker(string uid, string icon, Vector3 position, float size, Color color, Color arrowColor,
            bool isDistance, bool isArrow)
        {
            Uid = uid;
            Icon = icon;
            Position = position;
            Size = size;
            Color = color;
            ArrowColor = arrowColor;
            IsDistance = isDistance;
            IsArrow = isArrow;
        }

        public Vector3 Position { get; set; }
    }
}
