/*
 * xUnit tests that drive a Player through the shared Game fixture. Each test starts an offline
 * game or opens the main menu, then supplies input in one of two ways: key states through
 * Game.SetKeys and Game.Platform.Frame, or fields on a CompositeInputSource passed to Step. Scene
 * entities with bounding boxes are submitted to the shared object manager to serve as walls,
 * ceilings, targets and ammo boxes. Projectiles are watched through the main game screen's
 * ProjectileManager. That state is shared, so tests read list counts before acting and compare
 * against them rather than assuming an empty list.
 */
using System;
using System.Linq;
using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;
using GameLibrary;
using GameLibrary.Input;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AvatarHollow.Tests
{
    public class PlayerTests
    {
        /// <summary>
        /// One 60 Hz frame, used as the elapsed time for every Step, so per-step movement and
        /// timers advance by the same fixed amount.
        /// </summary>
        private static readonly GameTime Tick = new GameTime(TimeSpan.FromSeconds(1.0 / 60));
        /// <summary>
        /// xUnit builds a new class instance per test, so each test starts with a fresh input
        /// source. Fields set on it stay in effect for every later Step in that test until changed.
        /// </summary>
        private readonly CompositeInputSource input = new CompositeInputSource();

        /// <summary>
        /// The list inside belongs to the shared main game screen and may still hold projectiles
        /// from earlier tests.
        /// </summary>
        private static ProjectileManager Projectiles
        {
            get { return Game.Program.mainGameScreen.projectileManager; }
        }

        private void Step(Player player, int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                // Input is read before Update in each frame, so what is pressed in a step is
                // applied in that same step's update.
                player.HandleInput(Tick, input);
                player.Update(Tick);
            }
        }

        private static void Hold(Player player, ItemTypes item)
        {
            // Setting current and target to the same item means no item change is pending, unlike
            // during a switch, where the two differ until the lowering finishes.
            player.currentItem = player.targetItem = item;
            player.reset();
        }

        /// <summary>
        /// An entity of the scene with a box of the given half size around a point.
        /// </summary>
        internal static SceneEntity Submit(Vector3 at, Vector3 halfSize)
        {
            var entity = new SceneEntity();
            entity.World = Matrix.CreateTranslation(at);
            // The box is centred on the object-space origin and placed by World, so it spans at ±
            // halfSize on each axis.
            entity.ObjectSpaceBoundingBox = new BoundingBox(-halfSize, halfSize);
            Game.Program.SceneInterface.ObjectManager.Submit(entity);
            return entity;
        }

        [Fact]
        public void OfflineGameSpawnsNearASpawnPointWithFullHealthAndStartingAmmo()
        {
            Game.ToMainMenu();
            // Health and Uzi ammo are spoiled first so the assertions show that pressing Enter
            // restores them.
            Game.Player.health = 20;
            Game.Player.itemTracker.getItem(ItemTypes.Uzi).ammo = 0;

            Game.Press(Keys.Enter);

            Player player = Game.Player;
            Assert.False(Game.Program.OnlineGame);
            Assert.True(Game.Program.mainGameScreen.render);
            Assert.Equal(Player.MaxHealth, player.health);
            Assert.Equal(90, player.itemTracker.getItem(ItemTypes.Uzi).ammo);
            // Only X and Z are compared, each within 6 units of some spawn point; height is not
            // checked.
            Assert.Contains(player.spawnPoints, s => Math.Abs(s.X - player.Position.X) <= 6 && Math.Abs(s.Z - player.Position.Z) <= 6);
        }

        [Fact]
        public void KeysMoveTurnAndLookThePlayer()
        {
            Player player = Game.StartOffline();
            Game.SetKeys(Keys.W);
            Game.Platform.Frame();
            // One frame of W moves the player 0.065 toward negative Z, so forward is -Z.
            Assert.Equal(-0.065f, player.Position.Z, 4);

            Game.SetKeys(Keys.D, Keys.Right, Keys.Up);
            Game.Platform.Frame();
            Game.SetKeys();
            Assert.Equal(0.065f, player.Position.X, 4);
            // D strafes toward +X, Right turns yaw by -0.025 in one frame, and Up raises pitch.
            // SetKeys() is called before asserting so later frames don't keep moving.
            Assert.Equal(-0.025f, player.Yaw, 4);
            Assert.True(player.Pitch > 0);
        }

        [Fact]
        public void LookingStopsAtTheLimitAndTheWorldEdgeHolds()
        {
            Player player = Game.StartOffline();
            // A look amount far beyond any limit shows pitch is clamped to exactly +0.45 and then
            // -0.45.
            input.LookUpDownAmount = 100;
            Step(player);
            Assert.Equal(0.45f, player.Pitch);
            input.LookUpDownAmount = -100;
            Step(player);
            Assert.Equal(-0.45f, player.Pitch);

            input.LookUpDownAmount = 0;
            input.MoveAmount = new Vector2(-1, 0);
            // Starting 0.01 inside the negative world limit and moving -X for one step lands
            // exactly on the limit, not past it.
            player.Position.X = -Player.WORLD_LIMIT + 0.01f;
            Step(player);
            Assert.Equal(-Player.WORLD_LIMIT, player.Position.X);
        }

        [Fact]
        public void JumpLiftsOnceAndGravityBringsThePlayerBackToTheGround()
        {
            Player player = Game.StartOffline();
            input.Jump = true;
            Step(player);
            float top = player.Position.Y;
            Assert.True(top > 0.15f);
            Step(player);
            // The jump stays held, yet height keeps rising rather than getting a second impulse.
            Assert.True(player.Position.Y >= top, "no second jump in the air, still rising");

            input.Jump = false;
            // 120 frames is two seconds; landing leaves Y at exactly 0.
            Step(player, 120);
            Assert.Equal(0f, player.Position.Y);
        }

        [Fact]
        public void WallsCeilingsAndOtherPlayersBlock()
        {
            Player player = Game.StartOffline();
            // Moves the player into an area away from the spawn points.
            player.Position = new Vector3(100, 0, 100);
            // A wall spanning X 98..102, Y 0..2 and Z 98.3..98.7, lying 1.5 units toward negative
            // Z from the player.
            Submit(new Vector3(100, 1, 98.5f), new Vector3(2, 1, 0.2f));
            Step(player);
            input.MoveAmount = new Vector2(0, 1);
            Step(player, 5);
            Assert.Equal(100f, player.Position.Z);
            input.MoveAmount = new Vector2(1, 1);
            Step(player, 5);
            Assert.Equal(100f, player.Position.Z);
            // With the wall blocking Z, the diagonal input still moves the player along X.
            Assert.True(player.Position.X > 100, "a diagonal step slides along the wall");
            player.Position = new Vector3(100, 0, 100);

            var other = new Player();
            // Bounds span X 101.5..102.5 right beside the player on +X. Registering them in the
            // players dictionary makes them block like a wall.
            other.collisionBounds = new BoundingBox(new Vector3(101.5f, 0, 99), new Vector3(102.5f, 1, 101));
            Game.Program.players["Blocker"] = other;
            try
            {
                input.MoveAmount = new Vector2(1, 0);
                Step(player, 5);
                Assert.Equal(100f, player.Position.X);
            }
            finally
            {
                // Removed in finally so the blocker can't leak into later tests through the shared
                // players dictionary.
                Game.Program.players.Remove("Blocker");
            }

            // A thin slab at Y 2.4..2.6 straight overhead; three jumping steps reach it and turn
            // vertical velocity downward.
            Submit(new Vector3(100, 2.5f, 100), new Vector3(0.5f, 0.1f, 0.5f));
            input.MoveAmount = new Vector2(0, 0);
            input.Jump = true;
            Step(player, 3);
            Assert.True(player.Velocity.Y < 0, "the ceiling pushes the player down");
        }

        [Fact]
        public void FiringSpendsOneAmmoAndFiresTheWeaponsProjectile()
        {
            Player player = Game.StartOffline();
            Hold(player, ItemTypes.Pistol);
            // Counted first because the projectile list is shared across tests.
            int count = Projectiles.projectileList.Count;
            input.UseItem = true;
            player.HandleInput(Tick, input);
            // One shot takes the pistol from 250 to 249 and adds exactly one projectile owned by
            // this player.
            Assert.Equal(249, player.itemTracker.getItem(ItemTypes.Pistol).ammo);
            Projectile shot = Projectiles.projectileList.Last();
            Assert.Equal(count + 1, Projectiles.projectileList.Count);
            Assert.Equal(player.id, shot.playerId);
            Assert.True(shot.isPlayerProjectile);

            // UseItem is still held, but this second call spends no ammo, so a held trigger
            // doesn't fire the pistol again here.
            player.HandleInput(Tick, input);
            Assert.Equal(249, player.itemTracker.getItem(ItemTypes.Pistol).ammo);

            Hold(player, ItemTypes.Bazooka);
            player.HandleInput(Tick, input);
            Assert.IsType<RocketProjectile>(Projectiles.projectileList.Last());

            Hold(player, ItemTypes.Grenade);
            player.HandleInput(Tick, input);
            count = Projectiles.projectileList.Count;
            // The grenade isn't in the list after 0.2 s of updates; another 0.1 s releases it, so
            // the throw lands between 0.2 and 0.3 s.
            player.Update(new GameTime(TimeSpan.FromSeconds(0.2)));
            Assert.Equal(count, Projectiles.projectileList.Count);
            player.Update(new GameTime(TimeSpan.FromSeconds(0.1)));
            Assert.IsType<GrenadeProjectile>(Projectiles.projectileList.Last());
        }

        [Fact]
        public void AnEmptyWeaponOnlyClicks()
        {
            Player player = Game.StartOffline();
            Hold(player, ItemTypes.Uzi);
            player.itemTracker.getItem(ItemTypes.Uzi).ammo = 0;
            int count = Projectiles.projectileList.Count;
            input.UseItem = true;
            player.HandleInput(Tick, input);
            Assert.Equal(count, Projectiles.projectileList.Count);
            Assert.Equal(0, player.itemTracker.getItem(ItemTypes.Uzi).ammo);
            // Besides spending no ammo and adding no projectile, the last sound started is the gun
            // click.
            Assert.Equal(GameAudio.GunClick, Game.Program.AudioManager.Playing.Last().Audio);
        }

        [Fact]
        public void ProjectilesEndOnAHitOutOfTheWorldOrAtTheEndOfTheirLife()
        {
            Game.StartOffline();
            // A target box spanning X -101..-99 and Z -105.5..-104.5, in line with the first
            // projectile below.
            Submit(new Vector3(-100, 1, -105), new Vector3(1, 1, 0.5f));
            var hit = new Projectile();
            // Three projectiles: one started at Z -100 heading for the box, one far from any
            // entity, and one started high above the world at Y 100.
            hit.Create(-100, 1, -100, 0, 0, -1, 0);
            var flying = new Projectile();
            flying.Create(-150, 1, -150, 0, 1, 0, 0);
            var lost = new Projectile();
            lost.Create(0, 100, 0, 0, 0, 0, 0);
            foreach (Projectile p in new[] { hit, flying, lost })
                Projectiles.Add(p);

            for (int i = 0; i < 5; i++)
                Projectiles.Update(Tick);
            Assert.DoesNotContain(hit, Projectiles.projectileList);
            Assert.Contains(flying, Projectiles.projectileList);

            // One 5 second update outlives the flying projectile and clears the one outside the
            // world.
            Projectiles.Update(new GameTime(TimeSpan.FromSeconds(5)));
            Assert.DoesNotContain(flying, Projectiles.projectileList);
            Assert.DoesNotContain(lost, Projectiles.projectileList);
        }

        [Fact]
        public void AnExplosionDamagesThePlayersInRangeOnce()
        {
            Player player = Game.StartOffline();
            var explosion = new Explosion();
            explosion.OnHit(new Vector3(3, 0, 0));
            // Damage is applied when the explosion is drawn. The second draw below leaves health
            // unchanged, so each explosion hurts a player only once.
            explosion.DrawAfterRendering(Tick);
            int health = player.health;
            // Health must drop by between 50 and 114.
            Assert.InRange(health, Player.MaxHealth - 114, Player.MaxHealth - 50);
            explosion.DrawAfterRendering(Tick);
            Assert.Equal(health, player.health);

            var far = new Explosion();
            far.OnHit(new Vector3(20, 0, 0));
            // An explosion at X 20 is out of range and changes nothing.
            far.DrawAfterRendering(Tick);
            Assert.Equal(health, player.health);
        }

        [Fact]
        public void ItemsChangeAfterLoweringAndWrapKeepingThePistol()
        {
            Player player = Game.StartOffline();
            Hold(player, ItemTypes.Grenade);
            input.NextItem = true;
            Step(player);
            // From Grenade, NextItem wraps around to Pistol as the target, while the grenade stays
            // current until it is lowered.
            Assert.Equal(ItemTypes.Pistol, player.targetItem);
            Assert.Equal(ItemTypes.Grenade, player.currentItem);
            // 30 frames, half a second, is enough for the lowering to finish; the pistol then
            // becomes current and plays WeaponUp.
            Step(player, 30);
            Assert.Equal(ItemTypes.Pistol, player.currentItem);
            Assert.Equal(AnimationType.WeaponUp, player.currentAnimationType);

            input.NextItem = false;
            input.PreviousItem = true;
            Hold(player, ItemTypes.Pistol);
            Step(player);
            // From Pistol, PreviousItem wraps back to Grenade. The second step keeps Grenade, so a
            // held PreviousItem doesn't step again.
            Assert.Equal(ItemTypes.Grenade, player.targetItem);
            Step(player);
            Assert.Equal(ItemTypes.Grenade, player.targetItem);
        }

        [Fact]
        public void AFullAmmoBoxIsHintedRefillsAThirdAndStaysEmptyUntilRefilled()
        {
            Player player = Game.StartOffline();
            player.Position = new Vector3(-100, 0, 100);
            // The near box is one unit in front of the player; the second, at Z 110, is out of
            // acquire range.
            SceneEntity box = Submit(new Vector3(-100, 0, 101), new Vector3(0.3f, 0.3f, 0.3f));
            var ammo = new AmmoComponent();
            box.Components.Add(ammo);
            Submit(new Vector3(-100, 0, 110), new Vector3(0.3f, 0.3f, 0.3f)).Components.Add(new AmmoComponent());
            Game.Program.SceneInterface.Update(Tick);
            player.itemTracker.getItem(ItemTypes.Rifle).ammo = 10;
            // Rifle is low and pistol near full, to show both the refill and its cap.
            player.itemTracker.getItem(ItemTypes.Pistol).ammo = 240;
            Step(player, 2);

            input.Aquire = true;
            Step(player);
            Assert.True(ammo.isEmpty);
            // The box adds a third of 220 with integer division, 73, so the rifle goes from 10 to
            // 83. The pistol stops at 250.
            Assert.Equal(10 + 220 / 3, player.itemTracker.getItem(ItemTypes.Rifle).ammo);
            Assert.Equal(250, player.itemTracker.getItem(ItemTypes.Pistol).ammo);
            Step(player);
            // After use, the near box is hinted as empty and the far one still as a full box. A
            // second step with Aquire held adds no more rifle ammo.
            ItemHint hint = Assert.Single(player.itemHints, h => h.isInAcquireRange);
            Assert.Equal("Empty Ammo Box", hint.name);
            Assert.Equal(101, hint.position.Z);
            ItemHint far = Assert.Single(player.itemHints, h => !h.isInAcquireRange);
            Assert.Equal("Ammo Box", far.name);
            Assert.Equal(110, far.position.Z);
            Assert.Equal(10 + 220 / 3, player.itemTracker.getItem(ItemTypes.Rifle).ammo);

            // A fresh AmmoManager given 240 seconds refills the box the player emptied.
            new AmmoManager().Update(new GameTime(TimeSpan.FromSeconds(240)));
            Assert.False(ammo.isEmpty);
            Step(player);
            Assert.All(player.itemHints, h => Assert.Equal("Ammo Box", h.name));
        }

        [Fact]
        public void AHitHurtsAndAtZeroThePlayerFaintsFallsAndRespawns()
        {
            Player player = Game.StartOffline();
            MainGameScreen screen = Game.Program.mainGameScreen;
            screen.notifications.notifications.Clear();
            // From full health, 28 damage leaves 100.
            player.Hit(28);
            Assert.Equal(100, player.health);
            player.HUD.Draw(new GameTime(TimeSpan.FromSeconds(1)));
            // A one-second HUD draw runs the red hit flash to completion.
            Assert.True(HitFlash(player).IsComplete(), "a hit's red flash fades");

            player.Hit(200);
            Assert.Equal(0, player.health);
            Assert.True(player.isDead);
            Assert.Equal(AnimationType.Faint, player.currentAnimationType);
            Assert.Equal(Game.Gamertag + " has fallen!", screen.notifications.notifications.Single().message.ToString());
            player.HUD.Draw(new GameTime(TimeSpan.FromSeconds(1)));
            // At death the flash tween is not completed, unlike after the non-fatal hit.
            Assert.False(HitFlash(player).IsComplete(), "at death the flash is held");

            Game.Platform.Frame(); // the death camera sinks
            Assert.True(player.cameraReference.Y < 0);
            // After 4 s the player is still dead; another 0.3 s respawns them, so the delay ends
            // between 4 and 4.3 s. Respawn restores full health, the camera height and the flash.
            player.Update(new GameTime(TimeSpan.FromSeconds(4)));
            Assert.True(player.isDead);
            player.Update(new GameTime(TimeSpan.FromSeconds(0.3)));
            Assert.False(player.isDead);
            Assert.Equal(Player.MaxHealth, player.health);
            Assert.Equal(0, player.cameraReference.Y);
            Assert.True(HitFlash(player).IsComplete());
        }

        private static GameLibrary.Axe.Tween HitFlash(Player player)
        {
            // Reads the non-public instance field hitTween of the HUD by reflection.
            return (GameLibrary.Axe.Tween)typeof(HudRenderer).GetField("hitTween", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(player.HUD);
        }
    }
}
