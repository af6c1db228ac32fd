/*
 * Holds one entry for a selectable list: an arbitrary key, a display name, a second line of text
 * and an optional available network session, each kept in a private field behind a get/set
 * property with no checks and no defaults beyond null.
 */
using Microsoft.Xna.Framework.Net;

namespace GameLibrary
{
    public class ListItem
    {
        private object key;
        private string name;
        private string subText;
        /// <summary>
        /// Stays null unless the creator sets it; nothing in this class fills it.
        /// </summary>
        private AvailableNetworkSession availableNetworkSession;

        public object Key
        {
            get
            {
                return key;
            }
            set
            {
                this.key = value;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                this.name = value;
            }
        }

        public string SubText
        {
            get
            {
                return subText;
            }
            set
            {
                this.subText = value;
            }
        }

        public AvailableNetworkSession AvailableNetworkSession
        {
            get
            {
                return availableNetworkSession;
            }
            set
            {
                this.availableNetworkSession = value;
            }
        }

    }
}
