using System;
using System.Linq;
using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Primitives;
using SkinnedModel;
using GameLibrary;

namespace GameLibrary
{
    public class Constants
    {
        public const float PIOV2 = (float)(Math.PI / 2);

        /// <summary>
        /// Interval in milliseconds: 100 ms means 10 position sends per second.
        /// </summary>
        public const byte POSITION_SEND_FREQ = 100; // 10 time per second
        /// <summary>
        /// Also in milliseconds: 1000 ms is one send per second; it is a short because a byte
        /// cannot hold 1000.
        /// </summary>
        public const short EQUIP_SKILL_SEND_FREQ = 1000; // 1 time a second

        /// <summary>
        /// These message type codes must not collide with each other or with the other byte codes
        /// below.
        /// </summary>
        public const byte AVATAR_DESC = 1;
        public const byte AVATAR_REQUESTED = 2;
        public const byte PLAYER_WORLD = 3;

        /// <summary>
        /// Fixed length of the serialized avatar description, which sender and receiver must agree
        /// on.
        /// </summary>
        public const int AVATAR_DESCRIPTION_LENGTH = 1021;

        public const byte STATE_PLAY_RESUMED = 20;
        public const byte STATE_PLAY_ENDED = 21;
        public const byte STATE_HOST_PAUSED = 22;
        public const byte INFO_PLAYER_PAUSED = 23;

        public const byte PLAYER_FRAGGED = 0x46;
        

        public static float OVERWORLD_SIZE = 190;
        public static float MINIMAP_TERRAIN_SIZE = 40;
        /// <summary>
        /// Computed once at type initialization: 40 / 190 is about 0.21, so changing either field
        /// later does not update it.
        /// </summary>
        public static float MAP_SCALAR = MINIMAP_TERRAIN_SIZE / OVERWORLD_SIZE;

        public static Vector2 SKILL_HUD_SCALE = new Vector2(.73f,.73f);
        public static float ITEM_FONT_SCALE = .65f;

        public static int MAX_LOCAL_GAMERS = 1;
        public static int MIN_NET_GAMERS = 1;
        /// <summary>
        /// Network sessions allow 1 to 16 players.
        /// </summary>
        public static int MAX_NET_GAMERS = 16;

        /// <summary>
        /// Enemy pack spawn points on the ground plane (Y = 0), in world units.
        /// </summary>
        public static Vector3[] enemyPackPositions = new Vector3[]
        {
            new Vector3(157,0,60),
            new Vector3(125,0,102),
            new Vector3(221,0,-14),
            new Vector3(170,0,-40),
            new Vector3(120,0,0),
            new Vector3(33,0,22),
            new Vector3(64,0,127),
            new Vector3(25,0,202),
            new Vector3(-42,0,174),
            new Vector3(-42,0,92),
            new Vector3(-42,0,33),
            new Vector3(-158,0,33),
            new Vector3(-158,0,127),
            new Vector3(-204,0,188),
            new Vector3(-180,0,-92),
            new Vector3(-98,0,-92),
            new Vector3(-87,0,-26),
            new Vector3(-33,0,-148),
            new Vector3(61,0,147),
            new Vector3(135,0,-107),
            new Vector3(147,0,-68),
            new Vector3(0,0,0)
        
        };
    }

    /// <summary>
    /// This class is used to read skinning data from the content
    /// pipeline. Normally it's just a single line of code, because
    /// we only need to inherit from the appropriate base class.
    /// </summary>
    public class SkinningDataReader : ContentTypeReader<SkinningData>
    {
        /// <summary>
        /// Lets the content database load this type on a background thread.
        /// </summary>
        public override bool SupportsBackgroundLoading
        {
            get
            {
                return true;
            }
        }
        public override object Read(ContentBinaryReader input)
        {
            // The pipeline reader simply hands off to SkinningData.Read.
            return SkinningData.Read(input);
        }
    }

    /// <summary>
    /// This class is used to read an animation clip from the
    /// content pipeline. Normally it's just a single line of
    /// code, because we only need to inherit from the appropriate
    /// base class.
    /// </summary>
    public class AnimationClipReader : ContentTypeReader<AnimationClip>
    {
        public override bool SupportsBackgroundLoading
        {
            get
            {
                return true;
            }
        }
        public override object Read(ContentBinaryReader input)
        {
            return AnimationClip.Read(input);
        }
    }

    /// <summary>
    /// This class is used to read keyframe data from the content
    /// pipeline. Normally it's just a single line of code, because
    /// we only need to inherit from the appropriate base class.
    /// </summary>
    public class KeyframeReader : ContentTypeReader<Keyframe>
    {
        public override bool SupportsBackgroundLoading
        {
            get
            {
                return true;
            }
        }
        public override object Read(ContentBinaryReader input)
        {
            return Keyframe.Read(input);
        }
    }
}
