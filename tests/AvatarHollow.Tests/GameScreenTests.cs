/*
 * Drives the shared program through pause and quit, steps the notification queue to check its rise
 * and fade, and checks nomad packs. For the packs it checks where they are placed, that they hold
 * still, that one shoots a nearby player, and that a dead one is removed after a delay. Pack areas
 * are submitted to the scene and the scene is updated before StartOffline; the checks after it
 * read the packs from the enemy manager.
 */
using System;
using System.Linq;
using AvatarHollow_Xbox360Release;
using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;
using GameLibrary;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AvatarHollow.Tests
{
    public class GameScreenTests
    {
        private static GameTime Seconds(double seconds)
        {
            return new GameTime(TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void EscapePausesAndTheQuitConfirmationReturnsToTheMainMenu()
        {
            Player player = Game.StartOffline();
            Game.Press(Keys.Escape);
            Assert.True(Game.Program.Paused);
            // A velocity set while paused is back to zero after one paused frame.
            player.Velocity = new Vector3(1, 0, 0);
            Game.Platform.Frame();
            Assert.Equal(0f, player.Velocity.X);

            // X opens the quit confirmation; B there returns to the pause screen, and a second B
            // leaves the pause.
            Game.Press(Keys.X);
            Game.Press(Keys.B);
            Assert.True(Game.Program.Paused, "B on the confirmation goes back to the pause menu");
            Game.Press(Keys.B);
            Assert.False(Game.Program.Paused);

            Game.Press(Keys.Escape);
            Game.Press(Keys.X);
            // A confirms the quit, which leaves the main menu as the only screen.
            Game.Press(Keys.A);
            Assert.IsType<MainMenuScreen>(Game.Program.screenManager.GetScreens().Single());

            Game.StartOffline();
            Game.Press(Keys.Escape);
            Game.Press(Keys.B);
            Assert.False(Game.Program.Paused, "the next pause opens on the pause screen, not the confirmation");
        }

        [Fact]
        public void NotificationsRiseThenFadeOneAfterAnother()
        {
            var queue = new NotifyQueue();
            queue.AddNotification(NotifyType.JOIN, "Ann");
            queue.AddNotification(NotifyType.LEAVE, "Bob");
            Notification first = queue.notifications[0];
            Notification second = queue.notifications[1];
            Assert.Equal("Ann has joined!", first.message.ToString());
            Assert.Equal("Bob has left.", second.message.ToString());

            // After one second the first notification has risen above its start at 750 and is
            // still opaque, while the second waits at 750.
            queue.Update(Seconds(1.0));
            Assert.True(first.Position.Y < 750);
            Assert.Equal(255, first.color.A);
            Assert.Equal(750, second.Position.Y);

            queue.Update(Seconds(0.85));
            queue.Update(Seconds(0.1));
            // At 1.95 s the first stands at 480 and has begun to fade.
            Assert.Equal(480, first.Position.Y);
            Assert.InRange(first.color.A, 11, 254);

            queue.Update(Seconds(0.6));
            // By 2.55 s the first has been removed, and the second has not yet moved.
            Assert.Same(second, queue.notifications.Single());
            Assert.Equal(750, second.Position.Y);
        }

        [Fact]
        public void NomadPacksComeFromTheSeedActNearThePlayerAndDie()
        {
            var area = new EnemyPackAreaComponent();
            PlayerTests.Submit(new Vector3(100, 0, -100), Vector3.Zero).Components.Add(area);
            var raised = new EnemyPackAreaComponent();
            PlayerTests.Submit(new Vector3(-100, 0, -100), Vector3.Zero).Components.Add(raised);
            PlayerTests.Submit(new Vector3(-100, 1.5f, -100), new Vector3(10, 0.5f, 10)); // ground two units up
            Game.Program.SceneInterface.Update(Seconds(0));

            Player player = Game.StartOffline();
            EnemyManager enemies = Game.Program.mainGameScreen.enemyManager;
            Assert.Contains(area, enemies.enemyPackAreas);
            Assert.InRange(area.enemies.Count, EnemyManager.minMonstersPerPack, EnemyManager.maxMonstersPerPack - 1);
            Vector3[] layout = area.enemies.Select(e => e.Position).ToArray();
            Assert.All(layout, p => Assert.True(area.detectArea.Intersects(new BoundingBox(p, p))));
            Assert.All(area.enemies, e => Assert.True(e.collisionBounds.Intersects(new BoundingBox(e.Position, e.Position))
                && e.awareBox.Intersects(new BoundingBox(e.Position, e.Position)), "a frozen nomad's boxes stand where it stands"));
            Assert.NotEmpty(raised.enemies);
            Assert.All(raised.enemies, e => Assert.Equal(2f, e.Position.Y));
            // Generating again gives the same positions, so the layout repeats for these areas.
            enemies.GeneratePacks();
            Assert.Equal(layout, area.enemies.Select(e => e.Position).ToArray());

            // With the player at the origin, far from the area, a second of updates moves none of
            // the nomads.
            enemies.Update(Seconds(1), Matrix.Identity);
            Assert.Equal(layout, area.enemies.Select(e => e.Position).ToArray());

            Nomad nomad = (Nomad)area.enemies[0];
            area.enemies.RemoveRange(1, area.enemies.Count - 1);
            player.Position = nomad.Position + new Vector3(3, 0, -3); // diagonal, where a box at the eye meets the body
            player.Update(Seconds(0));
            // The count taken before the updates lets Skip find the first projectile fired during
            // them.
            int count = Game.Program.mainGameScreen.projectileManager.projectileList.Count;
            for (int i = 0; i < 4; i++)
                enemies.Update(Seconds(0.5), Matrix.Identity);
            Projectile shot = Game.Program.mainGameScreen.projectileManager.projectileList.Skip(count).First();
            Assert.False(shot.isPlayerProjectile);
            for (int i = 0; i < 5; i++)
                shot.Update(Seconds(1.0 / 60));
            Assert.True(player.health < Player.MaxHealth);
            Assert.Equal(100, nomad.health);

            // Two hits of 60 come to 120, more than the nomad's 100 health.
            nomad.hit(60);
            nomad.hit(60);
            Assert.True(nomad.isDead);
            // Seven seconds after death the nomad is still in the pack; at 8.5 s it has been
            // removed and made inactive.
            enemies.Update(Seconds(7), Matrix.Identity);
            Assert.Contains(nomad, area.enemies);
            enemies.Update(Seconds(1.5), Matrix.Identity);
            Assert.DoesNotContain(nomad, area.enemies);
            Assert.False(nomad.isActive);
        }

        [Fact]
        public void ANomadLedOutOfTheRetreatAreaGoesBack()
        {
            var area = new EnemyPackAreaComponent();
            PlayerTests.Submit(new Vector3(60, 0, 160), Vector3.Zero).Components.Add(area);
            Game.Program.SceneInterface.Update(Seconds(0));
            var nomad = new Nomad(area);
            // Forty units from the area's centre, toward lower Z.
            nomad.Position = new Vector3(60, 0, 160 - 40);
            nomad.Update(Seconds(1.0 / 60));
            // After one frame it has moved back toward the area and is running.
            Assert.True(nomad.Position.Z > 120);
            Assert.Equal(AnimationType.RunningGeneric, nomad.currentAnimationType);
        }
    }
}
