/*
 * Renders the pistol in the player's right hand and a short fading muzzle-flash sprite after each
 * shot. Draw copies the hand bone's world matrix into WorldBoneSpace before the base draw;
 * AttackEvent restarts the flash tween, and DrawAfterRendering, while that tween runs, advances
 * it, uses its value as the flash alpha and draws a randomly rotated sprite at the muzzle with
 * depth reads but no depth writes.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;
using BraveTo.SunBurn.Engine.Lights;
using BraveTo.SunBurn.Framework.Models;
using BraveTo.SunBurn.Framework.Primitives;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Graphics;
using GameLibrary.Axe;
using BraveTo.SunBurn.Framework.Core;

namespace GameLibrary
{
    class PistolItem : ItemRenderer
    {
        public static Random rnd = new Random();
        /// <summary>
        /// Runs from 255 down to 0 and feeds the flash sprite's alpha byte.
        /// </summary>
        private Tween muzzelFlashTween = new Tween(255f, 0f, 0.1f);
        private SpriteBatch spriteBatch = new SpriteBatch();
        private Color muzzelFlashColor = new Color(255, 255, 255, 255);
        private Vector2 scale = new Vector2();

        public PistolItem(Model model)
        {
            this.model = model;
            this.Scale = .004f;
            this.Offset = new Vector3(-.05f, .02f, .04f);
            this.DefaultRotation = new Vector3(1.56f, .31f, .25f);
            this.BoneBinding = AvatarBone.HandRight;
            // Starting complete means no flash shows until the first AttackEvent.
            muzzelFlashTween.MakeComplete();
        }

        public override void Draw(GameTime gameTime, CompositeLighting lighting, Player player, Matrix view, Matrix projection)
        {
            // Converts the player's bone matrix into the engine's matrix type so the base Draw
            // places the pistol on that bone.
            XnaMathUtil.toSunburnMatrix(player.bonesWorldSpace[(int)this.BoneBinding], ref WorldBoneSpace);
            base.Draw(gameTime, lighting, player, view, projection);
        }

        public override void AttackEvent()
        {
            this.muzzelFlashTween.Reset();
        }

        public override void DrawAfterRendering( GameTime gameTime, Matrix view, Matrix projection, Player player )
        {
            if (this.muzzelFlashTween.IsComplete()) 
            {
                 return;
            }


            // Muzzle point in bone space: the grip offset shifted by -0.6 on X and +0.1 on Z.
            Matrix muz = Matrix.CreateTranslation(Offset.X-.6f, Offset.Y, Offset.Z+ .1f);

            // The tween only advances here, so the fade progresses only while the flash is being
            // drawn.
            muzzelFlashTween.Update( gameTime );
            muzzelFlashColor.A = (byte) muzzelFlashTween.Value;

            Matrix world = muz * WorldBoneSpace;

            // Only the muzzle's position is kept from the hand transform; the sprite is scaled
            // down, flipped by π about X and turned to the player's yaw, so its facing ignores the
            // hand's rotation.
            Matrix muzzelWorld = Matrix.CreateScale(0.003f)
                * Matrix.CreateRotationX((float)Math.PI)
                * Matrix.CreateRotationY(player.Yaw)
                * Matrix.CreateTranslation(world.Translation);

            spriteBatch.Begin(
                SpriteSortMode.Deferred, 
                BlendState.AlphaBlend, 
                null,
                DepthStencilState.DepthRead, 
                RasterizerState.CullNone);

            // A new angle from 0 to π each frame makes the flash flicker.
            float randomFlashRotation = (float)(rnd.NextDouble()*Math.PI);
            spriteBatch.Draw(
                AssetLibrary.MuzzelFlash,
                Vector2.Zero,
                Vector2.One,
                randomFlashRotation,
                Vector2.Zero,
                muzzelFlashColor,
                1f,
                true,
                false,
                false );

            // The combined world, view and projection matrix places the 2D sprite in 3D space.
            spriteBatch.End( muzzelWorld * view * projection );
        }
    }
}
