/*
 * Holds the player's weapon set keyed by ItemTypes value: the constructor registers five weapons
 * with their damage and ammo tuning, reset refills each to its starting ammo, and AmmoAcquired
 * tops up every weapon at once. Lookups go through the enum cast to int.
 */
using System.Collections.Generic;

namespace GameLibrary
{
    public class ItemTracker
    {
        private Dictionary<int, Item> acquiredItems = new Dictionary<int, Item>();

        public ItemTracker()
        {
            this.acquiredItems[(int)ItemTypes.Pistol] = new Item( ItemTypes.Pistol );
            // Arguments are type, minimum damage, exclusive maximum damage, maximum ammo, starting
            // ammo.
            this.acquiredItems[(int)ItemTypes.Uzi] = new Item( ItemTypes.Uzi, 30, 40, 550, 90 );
            this.acquiredItems[(int)ItemTypes.Rifle] = new Item( ItemTypes.Rifle, 36, 70, 220, 60);
            this.acquiredItems[(int)ItemTypes.Bazooka] = new Item( ItemTypes.Bazooka, 50, 90, 60, 11);
            this.acquiredItems[(int)ItemTypes.Grenade] = new Item(ItemTypes.Grenade, 70, 137, 40, 7);

        }

        /// <summary>
        /// Restores each weapon to defaultAmmo, not maxAmmo.
        /// </summary>
        public void reset()
        {
            foreach ( Item i in this.acquiredItems.Values )
            {
                i.ammo = i.defaultAmmo;
            }
        }

        public void AmmoAcquired()
        {
            int ammoToAdd;
            foreach (Item i in this.acquiredItems.Values)
            {
                // Integer division, capped at the max: the Uzi gets 550/3 = 183, so 90 ammo
                // becomes 273; the Bazooka gets 20, so 50 would reach 70 and is clamped to 60.
                ammoToAdd = i.maxAmmo / 3;
                if (i.ammo + ammoToAdd > i.maxAmmo)
                {
                    i.ammo = i.maxAmmo;
                }
                else
                {
                    i.ammo += ammoToAdd;
                }
            }
        }

        public int itemCount()
        {
            return this.acquiredItems.Count;
        }

        /// <summary>
        /// Position in the dictionary's value enumeration; an absent type returns the item count,
        /// one past the last index.
        /// </summary>
        public int itemIndex(ItemTypes pItemType) 
        {
            int index = 0;
            foreach (Item i in this.acquiredItems.Values)
            {
                if (i.itemType == pItemType)
                {
                    return index;
                }
                index++;
            }

            return index;
        }

        public bool hasItems()
        {
            // True only when more than one item is held, so a single weapon does not count.
            return this.acquiredItems.Count > 1;
        }

        public bool hasItem(ItemTypes itemType) 
        {
            return this.acquiredItems.ContainsKey((int)itemType);
        }

        public Item getItem(ItemTypes itemType) 
        {
            // Throws KeyNotFoundException when the type was never registered.
            return this.acquiredItems[(int)itemType];
        }
    }
}
