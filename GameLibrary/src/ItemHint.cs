/*
 * Plain data for an item marker: name, world position, whether it is within pickup range and
 * whether it has ammo.
 */
using System;
using BraveTo.SunBurn.Framework;
using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary
{
    public class ItemHint
    {
        public String name;
        public Vector3 position;
        public bool isInAcquireRange = false;
        public bool hasAmmo = true;
    }
}
