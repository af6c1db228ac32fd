namespace GameLibrary
{
    /// <summary>
    /// Type bytes of game packets. PlayerSessionManager compares one type byte against both this
    /// and SYSTEM_NETMESSAGE, so no value may appear in both.
    /// </summary>
    public enum GAME_NETMESSAGE : byte
    {
        /// <summary>
        /// A player's position and state.
        /// </summary>
        TRANSFORM = Constants.PLAYER_WORLD,
        /// <summary>
        /// A player was fragged.
        /// </summary>
        FRAG = Constants.PLAYER_FRAGGED,
    }

    /// <summary>
    /// Type bytes of system packets.
    /// </summary>
    public enum SYSTEM_NETMESSAGE : byte
    {
        /// <summary>
        /// An avatar description sent back by AvatarRequest.
        /// </summary>
        AVATAR_RESPONSE = Constants.AVATAR_DESC,
        /// <summary>
        /// Asks a gamer for its avatar description.
        /// </summary>
        REQUEST_AVATAR = Constants.AVATAR_REQUESTED,
    }
}
