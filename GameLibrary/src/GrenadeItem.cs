/*
 * Holds a grenade model on an avatar's right hand and, like the gun renderers, shows a brief
 * fading flash after each attack. Draw copies the hand bone's world matrix into WorldBoneSpace,
 * AttackEvent restarts the flash tween, and DrawAfterRendering uses both, so Draw has to run first
 * in a frame.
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
    class GrenadeItem : ItemRenderer
    {
        public static Random rnd = new Random();
        private Tween muzzelFlashTween = new Tween(255f, 0f, 0.1f);
        private SpriteBatch spriteBatch = new SpriteBatch();
        private Color muzzelFlashColor = new Color(255, 255, 255, 255);
        private Vector2 scale = new Vector2();
    
        public GrenadeItem(Model model)
        {
            this.model = model;
            Scale = 0.0007f;
            Offset = new Vector3(0f, 0.02f, 0.01f);
            DefaultRotation = new Vector3(1.4090f, 0.0309f, 0.06990f);
            BoneBinding = AvatarBone.HandRight;
            // Completed at construction so the flash stays hidden until the first AttackEvent.
            muzzelFlashTween.MakeComplete();
        }

        public override void Draw(GameTime gameTime, CompositeLighting lighting, Player player, Matrix view, Matrix projection)
        {
            // WorldBoneSpace must hold this frame's hand matrix before the base draw and the later
            // flash pass read it.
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
                // Flash point in bone space: Offset (0, 0.02, 0.01) becomes (-0.6, 0.02, 0.11).
                Matrix offSetMatrix = Matrix.CreateTranslation(Offset.X - 0.6f, Offset.Y, Offset.Z + 0.1f);
                muzzelFlashTween.Update( gameTime );
                // Advancing the tween here and using its Value as alpha fades the sprite; once the
                // tween is complete, the whole branch is skipped.
                muzzelFlashColor.A = (byte)muzzelFlashTween.Value;

                Matrix muzzleWorldMatrix = offSetMatrix * WorldBoneSpace;

                // Only the translation of the muzzle matrix survives, so the sprite ignores the
                // hand's rotation and is turned by the player's yaw after being scaled and flipped
                // about X.
                Matrix worldMatrix =
                     Matrix.CreateScale(0.003f)
                        * Matrix.CreateRotationX(MathHelper.Pi)
                        * Matrix.CreateRotationY(player.Yaw)
                        * Matrix.CreateTranslation(muzzleWorldMatrix.Translation);


                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, DepthStencilState.DepthRead, RasterizerState.CullNone);
            
                // A new random angle in [0, π) each frame varies the flash's look.
                float rotation = (float)(rnd.NextDouble() * Math.PI);
                spriteBatch.Draw(AssetLibrary.MuzzelFlash, Vector2.Zero, Vector2.One, rotation, Vector2.Zero, muzzelFlashColor, 1.0f, true);
                spriteBatch.End(worldMatrix * view * projection);
            }
        }
    }
}
