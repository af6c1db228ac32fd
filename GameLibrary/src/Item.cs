/*
 * Describes one weapon type with its ammo counts and a random damage range; all instances share
 * one random generator.
 */
using System;

namespace GameLibrary
{
    public class Item
    {
        private static Random rnd = new Random();
        public ItemTypes itemType;
        
        public int maxAmmo = 250;
        public int defaultAmmo = 250;
        public int ammo = 250;

        private int minDamage = 20;
        private int maxDamage = 30;
        
        /// <summary>
        /// Keeps the field defaults: damage 20 to 30 and 250 for max, default and current ammo.
        /// </summary>
        public Item( ItemTypes itemType)
        {
            this.itemType = itemType;
        }

        public Item(ItemTypes itemType, int minDamage, int maxDamage, int maxAmmo, int defaultAmmo)
        {
            this.itemType = itemType;
            this.minDamage = minDamage;
            this.maxDamage = maxDamage;
            this.maxAmmo = maxAmmo;
            this.defaultAmmo = defaultAmmo;
            this.ammo = defaultAmmo;
        }

        public int rollDamage()
        {
            // Random.Next excludes the upper bound, so 20 and 30 yield 20 to 29; equal bounds
            // return that value and min above max throws.
            return rnd.Next(this.minDamage, this.maxDamage);
        }
    }
}
