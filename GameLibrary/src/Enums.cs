namespace GameLibrary
{
	public enum NotifyType
	{
		JOIN,
		LEAVE,
		SESSIONEND,
		FRAG,
		FULL_PACK,
		NOT_ENOUGH_GOLD,
		NO_FIGHTING_IN_TOWN,
		DEMO_XP_CAPPED,
		GAMEOVER,
	}

	public enum MainMenuState
	{
		DWLogo,
		PressStart,
		MainMenu,
	}

	/// <summary>
	/// Stored as a byte, so it fits in one byte on the wire.
	/// </summary>
	public enum NetworkGameState : byte
	{
		Initializing,
		Playing,
		Ended
	}


	/// <summary>
	/// The hit helper treats Grenade and Rocket alike as explosions.
	/// </summary>
	public enum ProjectileType
	{
		Bullet,
		Grenade,
		Rocket
	}

	/// <summary>
	/// Byte-sized like the game state, so it fits in one byte.
	/// </summary>
	public enum RequestType : byte
	{
		/// <summary>
		/// Initial request for the current BlockWorld seed in a game which is in progress.
		/// </summary>
		BlockWorldSeed,
		/// <summary>
		/// Request for the BlockWorld in a game which is in progress.
		/// </summary>
		BlockWorldSync,
		Avatar
	}

	public enum RepeatableSounds
	{
		WalkingSound,
		Destruction,
		Fire,
		Energy
	}

	public enum ScreenState
	{
		TransitionOn,
		Active,
		TransitionOff,
		Hidden,
	}

	public enum Screens
	{
		GamerRequiredOkScreen,
		Credits,
		Controls,
		XBoxLiveRequired,
		DemoOnlinePlayRestricted,
		DemoNoRightsToBuy,
	}

	public enum TransitionDirection
	{
		/// <summary>
		/// Values are signs, -1 for up and 1 for down, so they can scale an offset.
		/// </summary>
		Up = -1,
		Down = 1
	}

	public enum ItemTypes
	{
		Pistol,
		Uzi,
		Rifle,
		Bazooka,
		Grenade,
	}

	public enum SongType
	{
		Bruises,
		None,
	}
}
