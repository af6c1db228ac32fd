/*
 * Holds an Uzi model on an avatar's right hand and flashes a fading sprite at its muzzle after
 * each attack. Draw refreshes WorldBoneSpace from the hand bone, AttackEvent resets the flash
 * tween, and DrawAfterRendering uses both to place and fade the sprite, so Draw must run before it
 * each frame.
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
    class UziItem : ItemRenderer
    {
        public static Random rnd = new Random();
        private Tween muzzelFlashTween = new Tween(255f, 0f, 0.07f);
        private SpriteBatch spriteBatch = new SpriteBatch();
        private Color muzzelFlashColor = new Color( 255, 255, 255, 255 );
        private Vector2 scale = new Vector2();
    
        public UziItem(Model model)
        {
            this.model = model;
            Scale = 0.1080f;
            Offset = new Vector3(-0.04f, -0.0699f, -0.27f);
            DefaultRotation = new Vector3(-0.2729f, -4.4990f, -0.14f);
            BoneBinding = AvatarBone.HandRight;
            // Starts complete, so the flash stays hidden until AttackEvent resets it.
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
                // Bone-space muzzle point: Offset (-0.04, -0.0699, -0.27) becomes (-0.64, -0.0699,
                // 0.33); Z is pushed by 0.6 here, against 0.1 for the other items.
                Matrix offSetMatrix = Matrix.CreateTranslation(Offset.X - 0.6f, Offset.Y, Offset.Z + 0.6f);
                muzzelFlashTween.Update( gameTime );
                // The tween moves only while running, and its Value as the alpha byte fades the
                // sprite out.
                muzzelFlashColor.A = (byte) muzzelFlashTween.Value;

                Matrix muzzleWorldMatrix = offSetMatrix * WorldBoneSpace;

                // Scaled by 0.004, flipped about X and turned by the player's yaw, then moved to
                // the muzzle position; the bone's own rotation is not kept.
                Matrix worldMatrix = 
                     Matrix.CreateScale( 0.004f )
                        * Matrix.CreateRotationX(MathHelper.Pi)
                        * Matrix.CreateRotationY(player.Yaw ) 
                        * Matrix.CreateTranslation(muzzleWorldMatrix.Translation );


                // Read-only depth keeps the flash from hiding later draws, and disabled culling
                // lets the flipped quad show.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, DepthStencilState.DepthRead, RasterizerState.CullNone);

                // A random angle in [0, π) each frame varies the flash.
                float rotation = (float)(rnd.NextDouble() * Math.PI);
                spriteBatch.Draw(AssetLibrary.MuzzelFlash, Vector2.Zero, Vector2.One, rotation, Vector2.Zero, muzzelFlashColor, 1.0f, true);
                spriteBatch.End(worldMatrix * view * projection);
            }
        }
    }
}
