#region File Description
//-----------------------------------------------------------------------------
// Asset Library
//-----------------------------------------------------------------------------
#endregion

using System.IO;
using System.Linq;

using BraveTo.SunBurn.Framework.Primitives;
using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Models;
using BraveTo.SunBurn.Framework.Graphics.Textures;

namespace GameLibrary
{
    /// <summary>
    /// Defines targets to load from content and the ids to access the assets
    /// on the content database.
    /// </summary>
	public class AssetLibrary
	{
        /// <summary>
        /// Shared textures filled by LoadContent; they stay null until it has run, so any draw code
        /// that uses them must come after that call.
        /// </summary>
        public static Texture2D Controls;
        public static Texture2D Background;
        public static Texture2D WhiteSquare;
        public static Texture2D MiniMap;
        public static Texture2D MuzzelFlash;
        public static Texture2D StatsPanel;
        public static Texture2D SkillsPanel;
        public static Texture2D OverworldMiniMap;
        public static Texture2D PlayerMapMarker;
        public static Texture2D HealthMarker;
        public static Texture2D Marker;
        public static Texture2D AmmoMarker;
        public static Texture2D CrossHair;

        /// <summary>
        /// Models assigned in LoadContent; each is null before it runs.
        /// </summary>
        public static Model Cube, Grenade, AmmoBox;

        /// <summary>
        /// Full white tint at 85% alpha, drawn with BGScale under the text of popup screens such as
        /// the credits screen.
        /// </summary>
        public static Color BGColor = new Color(1.0f, 1.0f, 1.0f, 0.85f);
        /// <summary>
        /// Scale passed to the sprite draw for Background, stretching that texture 256 times on
        /// each axis to cover the screen.
        /// </summary>
        public static Vector2 BGScale = new Vector2(256, 256);

 

        /// <summary>
        /// Assigns the static fields from the given content database, so the database must be ready
        /// first; calling it again overwrites every field it sets.
        /// </summary>
        public static void LoadContent(ContentDatabase content)
        {
            //Cubes
            Cube = content.Load<Model>(@"Cube\Cube");
            Controls = content.Load<Texture2D>(@"UI\Controls");
            Background = content.Load<Texture2D>(@"UI\darkness");
            WhiteSquare = content.Load<Texture2D>(@"UI\square");
            MiniMap = content.Load<Texture2D>(@"UI\MiniMap");
            Marker = content.Load<Texture2D>(@"UI\Marker");
            MuzzelFlash = content.Load<Texture2D>(@"Weapons\Pistol\MuzzelFlash");

            HealthMarker = content.Load<Texture2D>(@"UI\HealthMarker");
            AmmoMarker = content.Load<Texture2D>(@"UI\BulletMarker");
            CrossHair = content.Load<Texture2D>(@"UI\CrossHair");

            Grenade = content.Load<Model>(@"Weapons/Grenade/Grenade");
            AmmoBox = content.Load<Model>(@"Models/ammo-box");
        }
	}
}
