namespace GameLibrary
{
    /// <summary>
    /// Type bytes of game packets. PlayerSessionManager compares one type byte against both this
    /// and SYSTEM_NETMESSAGE, so no value may appear in both.
    /// </summary>
    public enum GAME_NETMESSAGE : byte
    {
        /// <summary>
        /// A player's position and state (Constants.PLAYER_WORLD).
        /// </summary>
        TRANSFORM = 3,
        /// <summary>
        /// A player was fragged (Constants.PLAYER_FRAGGED).
        /// </summary>
        FRAG = 0x46,
    }

    /// <summary>
    /// Type bytes of system packets.
    /// </summary>
    public enum SYSTEM_NETMESSAGE : byte
    {
        /// <summary>
        /// An avatar description sent back; AvatarRequest writes it as (byte)1
        /// (Constants.AVATAR_DESC).
        /// </summary>
        AVATAR_RESPONSE = 1,
        /// <summary>
        /// Asks a gamer for its avatar description (Constants.AVATAR_REQUESTED).
        /// </summary>
        REQUEST_AVATAR = 2,
    }
}
