/*
 * Holds a rifle model on an avatar's right hand and draws an additive muzzle flash for a moment
 * after each attack. Draw keeps WorldBoneSpace current from the hand bone, AttackEvent restarts
 * the flash tween, and DrawAfterRendering places and fades the sprite from both, so Draw must come
 * first each frame.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework.GamerServices;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Framework.Primitives;
using BraveTo.SunBurn.Framework.Models;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Engine.Lights;
using BraveTo.SunBurn.Framework.Content;
using Enchilada.Particles;
using GameLibrary.Axe;
#endregion

namespace GameLibrary
{
    class RifleItem : ItemRenderer
    {
        public static Random rnd = new Random();
        private Tween muzzelFlashTween = new Tween(255f, 0f, 0.1f);
        private SpriteBatch spriteBatch = new SpriteBatch();
        private Color muzzelFlashColor = new Color(255, 255, 255, 255); 
        private Vector2 scale = new Vector2();
    
        public RifleItem(Model model)
        {
            this.model = model;
            Scale = 0.006f;
            Offset = new Vector3(-0.12f, 0.011f, 0.0999f);
            DefaultRotation = new Vector3(0.15f, -2.899f, 0.16f);
            BoneBinding = AvatarBone.HandRight;
            // Finished from the start, so nothing flashes before the first attack.
            muzzelFlashTween.MakeComplete();
        }

        public override void Draw(GameTime gameTime, CompositeLighting lighting, Player player, Matrix view, Matrix projection)
        {
            XnaMathUtil.toSunburnMatrix(player.bonesWorldSpace[(int)BoneBinding], ref WorldBoneSpace);
            base.Draw(gameTime, lighting, player, view, projection);
        }

        public override void AttackEvent()
        {
            muzzelFlashTween.Reset();
        }

        public override void DrawAfterRendering(GameTime gameTime, Matrix view, Matrix projection, Player player)
        {
            if (!muzzelFlashTween.IsComplete())
            {
                // The rifle's flash sits further along X than the other guns': Offset (-0.12,
                // 0.011, 0.0999) gives (-0.82, 0.011, 0.1999).
                Matrix offSetMatrix = Matrix.CreateTranslation(Offset.X - 0.7f, Offset.Y, Offset.Z + 0.1f);
                muzzelFlashTween.Update( gameTime );
                // The tween's Value, used as the alpha byte, fades the flash; the tween only
                // advances while this branch runs.
                muzzelFlashColor.A = (byte) muzzelFlashTween.Value;

                Matrix muzzleWorldMatrix = offSetMatrix * WorldBoneSpace;

                // A larger scale of 0.005 is used. The bone's rotation is discarded and only the
                // muzzle position is kept, with the sprite flipped about X and turned by the
                // player's yaw.
                Matrix worldMatrix =
                     Matrix.CreateScale(0.005f)
                        * Matrix.CreateRotationX(MathHelper.Pi)
                        * Matrix.CreateRotationY(player.Yaw)
                        * Matrix.CreateTranslation(muzzleWorldMatrix.Translation);


                // Additive blending brightens whatever lies behind the flash. Depth is read
                // without being written, and culling is off so the flipped quad shows.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive, null, DepthStencilState.DepthRead, RasterizerState.CullNone);
                
                float rotation = (float)(rnd.NextDouble() * Math.PI);
                spriteBatch.Draw(AssetLibrary.MuzzelFlash, Vector2.Zero, Vector2.One, rotation, Vector2.Zero, muzzelFlashColor, 1.0f, true);
             
                spriteBatch.End(worldMatrix * view * projection);
            }
        }
    }
}
