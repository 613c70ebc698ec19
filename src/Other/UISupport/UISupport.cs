/*
 * Sets an Image's sprite to the Resources asset Icons/name; a missing asset leaves the sprite
 * null.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Other.UISupport
{
    public static class UISupport
    {
        public static void SetSprite(Image image, string name)
        {
            image.sprite = Resources.Load<Sprite>("Icons/" + name);
        }
    }
}
