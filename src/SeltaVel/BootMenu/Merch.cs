/*
 * Serializable record holding a sprite, a relative size defaulting to 1, and a URL.
 */
using System;
using UnityEngine;

namespace SeltaVel.BootMenu
{
    [Serializable]
    public class Merch
    {
        public Sprite Sprite;
        public float RelativeSize = 1f;
        public String Url;
    }
}
