/*
 * Builds one renderer per weapon type, keys each by the integer value of its ItemTypes entry, and
 * draws whichever renderer matches a player's current item. LoadContent has to run once before
 * Draw.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Framework.Primitives;
using BraveTo.SunBurn.Framework.Models;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Engine.Lights;
using BraveTo.SunBurn.Framework.Content;
using Enchilada.Particles;
using GameLibrary.Axe;
#endregion

namespace GameLibrary
{
    public class ItemRendererManager
    {
        public Dictionary<int, ItemRenderer> itemMap = new Dictionary<int,ItemRenderer>();

        public void LoadContent(SceneInterface scene, bool loadGrenade)
        {
            ContentDatabase c = BaseGameProgram.Instance.ContentDatabase;

            PistolItem pistolItem   = new PistolItem( c.Load<Model>( "Weapons/Pistol/Pistol" ));
            UziItem uziItem         = new UziItem   ( c.Load<Model>( "Weapons/Uzi/uzi" ));
            RifleItem rifleItem     = new RifleItem ( c.Load<Model>( "Weapons/Rifle/rifle" ));
            BazookaItem bazookaItem = new BazookaItem(c.Load<Model>("Weapons/Bazooka/bazooka"));

            // Uses the model already held in AssetLibrary unless loadGrenade asks for a fresh load
            // from the content database.
            GrenadeItem grenadeRenderer = new GrenadeItem(AssetLibrary.Grenade);

            if (loadGrenade)
            {
                grenadeRenderer = new GrenadeItem(c.Load<Model>("Weapons/Grenade/Grenade"));
            }

            // Dictionary.Add throws on a repeated key, so a second LoadContent call on the same
            // manager fails here.
            itemMap.Add((int)ItemTypes.Pistol, pistolItem);
            itemMap.Add((int)ItemTypes.Uzi   , uziItem   );
            itemMap.Add((int)ItemTypes.Rifle , rifleItem );
            itemMap.Add((int)ItemTypes.Bazooka, bazookaItem);
            itemMap.Add((int)ItemTypes.Grenade, grenadeRenderer);
        }
        

        public void Draw( GameTime gameTime, CompositeLighting lighting, Player player, Matrix cameraView, Matrix cameraProjection )
        {
           int index = (int)player.currentItem;
           // The indexer throws KeyNotFoundException if the current item is not one of the five
           // keys added. Only the model draw runs here, not DrawAfterRendering.
           itemMap[index].Draw( gameTime, lighting, player, cameraView, cameraProjection );
        }
    }
}
