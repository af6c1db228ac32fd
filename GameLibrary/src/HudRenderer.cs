/*
 * Draws the heads-up display for the local player and the item labels that float in the world.
 * Draw works in screen space: debug positions when enabled, a fading red hit flash, then the
 * minimap with a rotated player marker, health and ammo counts, and the crosshair. DrawItemHints
 * is called on its own and gives each hint its own world matrix, so its text and button icon
 * appear in 3D. Hit and Reset share hitTween and playerDead with Draw: Hit restarts the flash, and
 * Draw advances it only while the player is alive.
 */
using System.Text;
using System.Collections.Generic;
using GameLibrary.Axe;
using BraveTo.SunBurn.Framework;
using BraveTo.SunBurn.Framework.Audio;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Framework.Graphics.Effects;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary
{
    public class HudRenderer
    {
        /// <summary>
        /// Both builders are cleared and refilled every frame. Capacity and max capacity are both
        /// 64, so each text must stay within 64 characters.
        /// </summary>
        StringBuilder hpStringBuilder = new StringBuilder(64, 64);
        StringBuilder ammoStringBuilder = new StringBuilder(64, 64);
        private static Vector3 ITEM_HINT_OFFSET = new Vector3(-.5f, 0.6f, 0);
        /// <summary>
        /// Sets the pulsing scale of item hints. DrawItemHints advances it once per call, so every
        /// hint shares the same scale.
        /// </summary>
        Tween itemHintScaleTween = new Tween(.005f, .0052f, 1.1f, new Function(Function.PingPong), true);
        Vector2 XButtonOffset = new Vector2(-35, 20);
        private static Vector2 XButtonScale = new Vector2(0.75f, 0.75f);

        public HudRenderer()
        {
            Reset();
        }

        /// <summary>
        /// Completing hitTween hides the red overlay until the next Hit.
        /// </summary>
        public void Reset()
        {
            hitTween.MakeComplete();
            playerDead = false;
        }

        public void Hit(float health)
        {
            // Player.Hit clamps health at zero, so zero is dead.
            playerDead = health <= 0;
            // Restarts the flash at its full alpha.
            hitTween.Reset();
        }
        Vector2 POS_DEBUG = new Vector2(80, 80);
        /// <summary>
        /// Draw takes one offset per player, in the order they are enumerated.
        /// </summary>
        Vector2[] POS_DEBUG_OFFSETS = { new Vector2(0, 0), new Vector2(0, 120), new Vector2(0, 160), new Vector2(0, 200) };

        SpriteBatch sb = new SpriteBatch();
        Vector2 RedColorScale = new Vector2(256, 256);
        Color RedColor = new Color(222, 2, 2, 90);
        static Color RedColorRef = new Color(222, 2, 2, 90);
        /// <summary>
        /// Fades from RedColorRef's alpha, 90, down to 0. Draw copies the value into RedColor.A.
        /// </summary>
        Tween hitTween = new Tween(RedColorRef.A, 0, .9f);
        bool playerDead = false;
        
        Vector2 healthMarkerPos = new Vector2(80, 490);
        Vector2 healthAmountPos = new Vector2(120, 485);
        Vector2 ammoMarkerPos = new Vector2(80, 460);
        Vector2 ammoAmountPos = new Vector2(120, 455);
        Vector2 miniMapPos = new Vector2(80, 520);
        Vector2 markerPos = new Vector2(60, 60);
        Vector2 markerOrigin = new Vector2(6, 6);

        public void Draw(GameTime gameTime)
        {
            if (BaseGameProgram.DEBUG)
            {
                sb.Begin(SpriteSortMode.Deferred);
                int i = 0;
                foreach (var player in BaseGameProgram.Instance.players.Values)
                {
                    sb.DrawText(Fonts.Orion24, "X:" + player.Position.X + " Y:" + player.Position.Y + " Z: " + player.Position.Z, POS_DEBUG + POS_DEBUG_OFFSETS[i], Color.White);
                    i++;
                }
                sb.End();
            }
            if (!hitTween.IsComplete())
            {
                // While the player is dead the tween is not updated, so the overlay stays at its
                // current alpha until Reset.
                if (!playerDead)
                {
                    hitTween.Update(gameTime);
                }
                RedColor.A = (byte)hitTween.Value;
                sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                sb.Draw(AssetLibrary.WhiteSquare, Vector2.Zero, RedColorScale, 0, Vector2.Zero, RedColor);
                sb.End();
            }
            Player localPlayer = BaseGameProgram.Instance.player;
            sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            sb.Draw(AssetLibrary.MiniMap, miniMapPos, Vector2.One, 0, Vector2.Zero, Color.White);
            // World X becomes map Y and negative world Z becomes map X, scaled and shifted by 60.
            // A player at X=0, Z=0 gives (60,60), which is drawn at (140,580) once miniMapPos is
            // added.
            markerPos.Y = localPlayer.Position.X * Constants.MAP_SCALAR + 60;
            markerPos.X = -localPlayer.Position.Z * Constants.MAP_SCALAR + 60;
            // The marker turns about texture point (6,6) and follows the player's yaw, offset by a
            // quarter turn.
            sb.Draw(AssetLibrary.Marker, markerPos + miniMapPos, Vector2.One, -localPlayer.Yaw - MathHelper.PiOver4, markerOrigin, Color.White);
            
            sb.Draw(AssetLibrary.HealthMarker, healthMarkerPos, Vector2.One, 0, Vector2.Zero, Colors.HudAlphaWhite);
            // Setting Length to 0 empties the builder so it can be refilled in place.
            hpStringBuilder.Length = 0;
            hpStringBuilder.Append(localPlayer.health);
            sb.DrawText(Fonts.ClearFont24, hpStringBuilder.ToString(), healthAmountPos, Colors.HudAlphaWhite);
            sb.Draw(AssetLibrary.AmmoMarker, ammoMarkerPos, Vector2.One, 0, Vector2.Zero, Colors.HudAlphaWhite);
            ammoStringBuilder.Length = 0;
            ammoStringBuilder.Append(localPlayer.itemTracker.getItem(localPlayer.currentItem).ammo);
            sb.DrawText(Fonts.ClearFont24, ammoStringBuilder.ToString(), ammoAmountPos, Colors.HudAlphaWhite);
            // No crosshair is drawn while the grenade is the current item.
            if (localPlayer.currentItem != ItemTypes.Grenade)
            {
                sb.Draw(AssetLibrary.CrossHair, GameProperties.ScreenCenterPoint, Vector2.One, 0, Vector2.Zero, Color.White, 1f);
            }
            sb.End();
        }
        
        public void DrawItemHints(GameTime gameTime, Matrix view, Matrix projection, 
            Vector3 cameraPosition, Vector3 cameraDirection, float Yaw, List<ItemHint> itemHints)
        {
            itemHintScaleTween.Update(gameTime);
            for (int i = 0; i < itemHints.Count; i++)
            {
                // Scale first, then the Pi turn about X, which flips the sprite's downward Y so
                // the text stands upright. Then turn to face Yaw, then move to the hint's position
                // plus the offset.
                Matrix world = 
                    Matrix.CreateScale(itemHintScaleTween.Value) *
                    Matrix.CreateRotationX(MathHelper.Pi)*
                    Matrix.CreateRotationY(Yaw)*
                    Matrix.CreateTranslation(itemHints[i].position + ITEM_HINT_OFFSET);
                // DepthRead hides hints behind scene geometry without writing depth. CullNone
                // keeps the flipped quads from being culled.
                sb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null,  DepthStencilState.DepthRead, RasterizerState.CullNone);
                sb.DrawText(Fonts.ClearFont24, itemHints[i].name, Vector2.Zero, Color.White, 1);
                if (itemHints[i].isInAcquireRange && itemHints[i].hasAmmo)
                {
                    // The button icon appears only when the item is both in acquire range and has
                    // ammo.
                    sb.Draw(MainMenuScreen.XButton, XButtonOffset, XButtonScale,0,  Vector2.Zero, Color.White, 1, true, false, false );
                }
                // Each hint needs its own transform, so each gets its own Begin/End pair with that
                // hint's world matrix times view and projection.
                sb.End(world * view * projection);
            }
        }
    }
}
