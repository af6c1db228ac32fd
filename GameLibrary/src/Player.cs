/*
 * Models one player character, local or remote: input turns into velocity, collision-probed
 * movement with gravity, firing projectiles, switching items, health and respawn, and the
 * first-person camera view. A dictionary of uninterruptible tweens, keyed by animation type, is
 * the shared gate: while any tween is running, the local player cannot jump, fire or change item.
 * HandleCharacterControllerInput sets Velocity, aim and pending actions, and Update applies them
 * through TryToMoveTo and gravity. UpdateRemote replays firing and moves another player the same
 * way. LoadContent must run before any update, because those methods look tweens up by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics.Textures;
using BraveTo.SunBurn.Framework.Primitives;
using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Engine.Collision;
using BraveTo.SunBurn.Engine.Core;
using Microsoft.Xna.Framework.GamerServices;
using GameLibrary.Axe.Audio;
using GameLibrary.Input;
using GameLibrary.Axe;

namespace GameLibrary {
    /// <summary>
    /// One instance per player. Collision boxes are built from fixed offsets and moved to Position
    /// on every update. Ray hits from the last TryToMoveTo call are kept in fields and read later
    /// by Update and IsCollidingWithObject.
    /// </summary>
    public class Player {
        public static float MAX_MOVE_SPEED = 0.1f;
        /// <summary>
        /// Forward walking speed in units per update, multiplied by the stick's Y amount.
        /// </summary>
        private float MOVE_SPEED = 0.065f;

        /// <summary>
        /// These cursor limits and EyeOffsetRef are not read anywhere in this class.
        /// </summary>
        private static Vector3 minCursor = new Vector3(-0.2f, -0.5f, -0.2f);
        private static Vector3 maxCursor = new Vector3(0.2f, 0.5f, 0.2f);
        public static Vector3 EyeOffsetRef = new Vector3(0f, 1.1f, -0.1f);

        /// <summary>
        /// Absolute world coordinates rather than offsets from Position, and no code in this class
        /// moves this box.
        /// </summary>
        private static Vector3 minSafe = new Vector3(33, -5f, 90f);
        private static Vector3 maxSafe = new Vector3(70, 5f, 130f);
        /// <summary>
        /// The player's own box: 0.5 wide on X and Z, from 0.25 to 0.5 above Position. The same
        /// offsets size testBounds in TryToMoveTo.
        /// </summary>
        private static Vector3 min = new Vector3(-0.25f, 0.25f, -0.25f);
        private static Vector3 max = new Vector3(0.25f, 0.5f, 0.25f);

        /// <summary>
        /// A wider 6 by 6 box around the player, re-centred whenever collisionBounds is.
        /// </summary>
        private static Vector3 roamin = new Vector3(-3f, 0.25f, -3f);
        private static Vector3 roamax = new Vector3(3f, 0.5f, 3f);

        /// <summary>
        /// The melee box extends 0.75 to each side and reaches 1.0 up.
        /// </summary>
        private static Vector3 meleeMin = new Vector3(-.75f, 0.25f, -.75f);
        private static Vector3 meleeMax = new Vector3(.75f, 1.0f, .75f);

        /// <summary>
        /// Min and max Y are both 0.25, so this box has zero height.
        /// </summary>
        private static Vector3 minAttack = new Vector3(-0.33f, 0.25f, -0.33f);
        private static Vector3 maxAttack = new Vector3(0.33f, 0.25f, 0.33f);

        /// <summary>
        /// A 30 by 20 by 30 box that Update uses to find nearby scene entities such as ammo boxes.
        /// </summary>
        private static Vector3 minDetect = new Vector3(-15f, -5f, -15f);
        private static Vector3 maxDetect = new Vector3(15f, 15f, 15f);

        /// <summary>
        /// Limit on X and Z, clamped by KeepInWorld.
        /// </summary>
        public static float WORLD_LIMIT = Constants.OVERWORLD_SIZE;

        public static Vector3 cameraPosition;

        public static float FRAG_TIME_SECONDS = 4.2f;
        public bool fragged = false;
        public bool packetThisFrame = false;
        public bool avatarRequested = false;
        public bool isRemote = true;
        public List<ItemHint> itemHints = new List<ItemHint>();

        /// <summary>
        /// One shared random source for spawn choice and weapon spread across all players.
        /// </summary>
        public static Random rnd = new Random();

        public AvatarRenderer avatarRenderer;
        public AvatarDescription avatarDescription;
        public List<Microsoft.Xna.Framework.Matrix> bonesWorldSpace;
        public Vector3 Position = new Vector3(0, 0, 0);
        public Matrix RotationMatrix = new Matrix();
        public Vector3 Velocity;
        public GamerProfile profile;
        public Texture2D profileImage;
        public HudRenderer HUD;
        public Gamer gamer;

        //Collision Info
        public Vector3 cameraReference = new Vector3(0f, 0f, -10f);
        /// <summary>
        /// Added only to the camera's eye position in GetCharacterControllerView, not to its
        /// look-at target. spawn clears its Y.
        /// </summary>
        public Vector3 cameraExtraOffset = new Vector3(0f, 0f, 0f);

        private Vector3 MoveDirection = new Vector3();
        public Vector3 Direction = new Vector3();
        public Matrix World;
        public float Yaw = 0f;
        public float Pitch = 0f;
        public Vector3 EyeOffset = new Vector3(0, 1.1f, -0.1f);
        /// <summary>
        /// Rotated by yaw only, then added to the eye, so it shifts the camera relative to facing.
        /// </summary>
        public Vector3 EyeRotationOffset = new Vector3(0f, 0f, -.18f);
        public int id;

        /// <summary>
        /// Random spread added to the shot direction for pistol, uzi and rifle.
        /// setRandomWeaponAccuracyOffset refreshes it before each local shot.
        /// </summary>
        private Vector3 accuracyOffset = new Vector3();
        private float pistolUziOffset = 0.01f;
        private float rifleOffset = 0.005f;

        public bool isFiringRemote = false;

        //bounding boxs...
        public BoundingBox safeBounds = new BoundingBox(minSafe, maxSafe);

        /// <summary>
        /// Re-centred on Position every update. Other players test their probe box against this box
        /// of remote players, and TryFindAmmo uses it for pickup range.
        /// </summary>
        public BoundingBox collisionBounds = new BoundingBox(min, max);
        public BoundingBox roaCollisionBounds = new BoundingBox(roamin, roamax);
        public BoundingBox meleeBounds = new BoundingBox(meleeMin, meleeMax);
        public BoundingBox attackBounds = new BoundingBox(minAttack, maxAttack);
        private List<RenderableMesh> collisionMeshes = new List<RenderableMesh>();

        //centered around the player's position
        public BoundingBox detectionBounds = new BoundingBox(min, max);
        /// <summary>
        /// Filled by Update from detectionBounds and read by TryFindAmmo on the next input pass, so
        /// ammo hints lag one update behind.
        /// </summary>
        private List<SceneEntity> sceneEntities = new List<SceneEntity>();

        public static int MaxHealth = 128;

        private bool isWalking = false;
        private bool isJumping = false;

        public bool grenadeThrow = false;
        protected bool calculateEyePosition = true;

        /// <summary>
        /// While any of these tweens is incomplete, the local player cannot act and a remote
        /// player's firing is held back. Keys are AnimationType values cast to int. Each entry is
        /// added once by LoadContent, and Dictionary.Add throws if a key is added twice.
        /// </summary>
        public Dictionary<int, Tween> uninteruptableAnimations = new Dictionary<int, Tween>();
        /// <summary>
        /// Same instance as the Faint entry. Update respawns the player once it completes, 4.2
        /// seconds after death.
        /// </summary>
        private Tween fragTween = new Tween(0.0f, 1.0f, FRAG_TIME_SECONDS);

        public bool isDead = false;

        /// <summary>
        /// Item switching: ChangeItem starts the down tween, and when it finishes Update swaps to
        /// targetItem and starts the up tween.
        /// </summary>
        private Tween handsDownTween = new Tween(0.0f, 1.0f, 0.4f);
        private Tween handsUpTween = new Tween(0.0f, 1.0f, 0.9f);

        /// <summary>
        /// currentItem is what fires now. targetItem is chosen by ChangeItem and copied into
        /// currentItem only when the hands-down tween finishes.
        /// </summary>
        public ItemTypes currentItem = ItemTypes.Grenade;
        public ItemTypes targetItem = ItemTypes.Grenade;


        //================================= NEW MODEL STUFF =======================================
        public AnimationType currentAnimationType = AnimationType.WeaponWalking;
        public AnimationType lastAnimationType = AnimationType.WeaponWalking;

        /// <summary>
        /// Process-wide counter, so ids start at 1 and grow with each Player constructed.
        /// TryToMoveTo compares ids to skip this player.
        /// </summary>
        public static int IDGEN = 0;
        /// <summary>
        /// Hit clamps this at 0. spawn restores it to MaxHealth.
        /// </summary>
        public int health = MaxHealth; //at 0 they will be immobilized
        public Item RemotePrimaryAttackItem = null;

        /// <summary>
        /// Results of the four ray casts in TryToMoveTo, overwritten on each call. Update and
        /// IsCollidingWithObject read whatever the most recent call stored.
        /// </summary>
        public RayCollisionPoint firstYHit = new RayCollisionPoint();
        public RayCollisionPoint firstXZHeadHit = new RayCollisionPoint();
        public RayCollisionPoint firstXZBodyHit = new RayCollisionPoint();
        public RayCollisionPoint firstTopHeadHit = new RayCollisionPoint();

        //collision rays and offsets
        public static Vector3 gravityRay = new Vector3(0, 1.5f, 0);
        /// <summary>
        /// Length of the upward head ray. gravityRay reaches 1.5 above and below Position for the
        /// ground ray.
        /// </summary>
        public static Vector3 upwardRay = new Vector3(0, 1f, 0);
        /// <summary>
        /// Start heights of the head and body rays, measured from Position at the feet.
        /// </summary>
        public Vector3 HeadCollisionOffset = new Vector3(0, 1.1f, 0);
        public Vector3 BodyCollisionOffset = new Vector3(0, .5f, 0);

        public bool isHeadCollidingUpward = false;

        //for the eyes to move when walking!! :D
        private Tween walkingHorizontalTween = new Tween(-0.011f, 0.011f, 0.5f, new Function(Function.PingPong), true);
        /// <summary>
        /// Walk bob added to the camera eye. It changes only while walking, so it keeps its last
        /// value when the player stops.
        /// </summary>
        private Vector3 cameraWalkMotionOffset = new Vector3();

        // Handles the 3rd person weapon display.
        public ItemRendererManager itemRendererMgr = new ItemRendererManager();
        public ItemTracker itemTracker = new ItemTracker();

        /// <summary>
        /// spawn picks one of these at random and jitters X and Z.
        /// </summary>
        public Vector3[] spawnPoints = new Vector3[] { new Vector3(14, 3, -25), new Vector3(-82, 5, 99), new Vector3(12, 3, 146) };
        public bool canChangeAnimationRemote = true;

        //what's the center of where the players head is looking?
        public Vector3 cameraLookatRef = new Vector3();
        /// <summary>
        /// The player box moved to the probe point, reused by TryToMoveTo to test against other
        /// players.
        /// </summary>
        private BoundingBox testBounds = new BoundingBox();

        

        /// <summary>
        /// Assigns the next id from the shared counter.
        /// </summary>
        public Player() {
            IDGEN++;
            this.id = IDGEN;
        }

        /// <summary>
        /// Registers every action tween in the gate. Each is forced complete, except the Faint
        /// tween, so the player can act right after loading. Calling this twice on the same Player
        /// throws on the duplicate keys.
        /// </summary>
        public virtual void LoadContent(bool loadGrenade) {
            Tween fragAnimation = fragTween;
            Tween grenadeAnimation = new Tween(0.0f, 1.0f, 1.1f);

            // Shot tween durations act as fire-rate limits, because a new shot needs every tween
            // complete. Uzi allows about 10 shots a second, rifle 4, pistol about 2.7, and bazooka
            // one every 1.5 seconds.
            Tween pistolAnimation = new Tween(0.0f, 1.0f, 0.37f);
            Tween uziAnimation = new Tween(0.0f, 1.0f, 0.1f);
            Tween rifleAnimation = new Tween(0.0f, 1.0f, 0.25f);
            Tween rocketAnimation = new Tween(0.0f, 1.0f, 1.5f);

            Tween jumpAnimation = new Tween(0.0f, 1.0f, 0.65f);
            pistolAnimation.MakeComplete();
            uziAnimation.MakeComplete();
            rifleAnimation.MakeComplete();
            rocketAnimation.MakeComplete();

            grenadeAnimation.MakeComplete();
            jumpAnimation.MakeComplete();

            handsDownTween.MakeComplete();
            handsUpTween.MakeComplete();

            uninteruptableAnimations.Add((int)AnimationType.Faint, fragAnimation);
            uninteruptableAnimations.Add((int)AnimationType.ShootPistol, pistolAnimation);
            uninteruptableAnimations.Add((int)AnimationType.ShootUzi, uziAnimation);
            uninteruptableAnimations.Add((int)AnimationType.ShootRifle, rifleAnimation);
            uninteruptableAnimations.Add((int)AnimationType.ShootBazooka, rocketAnimation);
            uninteruptableAnimations.Add((int)AnimationType.ThrowGrenade, grenadeAnimation);
            uninteruptableAnimations.Add((int)AnimationType.WeaponDown, handsDownTween);
            uninteruptableAnimations.Add((int)AnimationType.WeaponUp, handsUpTween);
            uninteruptableAnimations.Add((int)AnimationType.Jump, jumpAnimation);

            HUD = new HudRenderer();

            itemRendererMgr.LoadContent(BaseGameProgram.Instance.SceneInterface, loadGrenade);
        }

        /// <summary>
        /// Forces every gating tween complete, which unblocks input at once.
        /// </summary>
        public void reset() {
            foreach (Tween t in uninteruptableAnimations.Values) {
                t.MakeComplete();
            }
        }

        /// <summary>
        /// Places the player near a random spawn point and restores health, items and HUD.
        /// rnd.Next(-6, 6) returns -6 to 5, so the point (14, 3, -25) can give X from 8 to 19 and Z
        /// from -31 to -20.
        /// </summary>
        public void spawn() {
            cameraReference.Y = 0;
            cameraExtraOffset.Y = 0;
            Vector3 spawnPoint = spawnPoints[rnd.Next(0, spawnPoints.Length)];
            Position = new Vector3();
            Position.X = rnd.Next(-6, 6) + spawnPoint.X;
            Position.Y = (spawnPoint.Y);
            Position.Z = rnd.Next(-6, 6) + spawnPoint.Z;

            health = MaxHealth;
            itemTracker.reset();
            HUD.Reset();

            isDead = false;
        }

        /// <summary>
        /// Subtracts damage, clamps health at 0 and updates the HUD. The first time health reaches
        /// 0, it starts the faint and reports the frag. The isDead guard keeps later hits from
        /// reporting again before spawn clears it.
        /// </summary>
        public void Hit(int damage) {
            health -= damage;
            if (health < 0) {
                health = 0;
            }
            HUD.Hit(health);

            if (health <= 0 && !isDead) {
                uninteruptableAnimations[(int)AnimationType.Faint].Reset();
                this.PlayAnimation(AnimationType.Faint);
                isDead = true;

                // Online, a FRAG message byte is queued. Offline, a local notification shows the
                // gamertag, or "Player " when there is no gamer.
                if (BaseGameProgram.Instance.OnlineGame) {
                    //send fragged packet
                    BaseGameProgram.Instance.psm.messages.Add((byte)GAME_NETMESSAGE.FRAG);
                }
                else {
                    String gamerTag = (gamer != null ? gamer.Gamertag : "Player ");
                    BaseGameProgram.Instance.mainGameScreen.notifications.AddNotification(NotifyType.FRAG, gamerTag);
                }
            }
        }

        /// <summary>
        /// Per-frame step for a player driven from elsewhere. It advances the gating tweens,
        /// replays a pending shot when none is running, then moves with the same collision probe as
        /// the local player. This method never changes Position.Y, applies no gravity and spends no
        /// ammo.
        /// </summary>
        public virtual void UpdateRemote(GameTime gameTime) {
            // Cleared if any tween was still running before this update, even one that finishes
            // during it.
            canChangeAnimationRemote = true;
            foreach (Tween t in uninteruptableAnimations.Values) {
                if (!t.IsComplete()) {
                    t.Update(gameTime);
                    canChangeAnimationRemote = false;
                }
            }

            //stop fireing while animating..
            if ((isFiringRemote) && (canChangeAnimationRemote)) {
                // Sound is placed at this player's position relative to the local player's
                // position. Projectiles use accuracyOffset as it stands, and no code in this
                // method refreshes it.
                Projectile p;
                RocketProjectile r;
                GrenadeProjectile g;

                if (currentItem == ItemTypes.Pistol) {
                    this.PlayAnimation(AnimationType.ShootPistol);
                    uninteruptableAnimations[(int)AnimationType.ShootPistol].Reset();

                    //Fire model gun action, run tween animation..
                    AudioManager.Play3d(BaseGameProgram.Instance.player.Position, Position, GameAudio.PistolShot, GameAudio.Player, false);
                    p = new Projectile();
                    p.Create(Position.X + EyeOffset.X, Position.Y + EyeOffset.Y, Position.Z + EyeOffset.Z, Direction.X + accuracyOffset.X, Direction.Y + accuracyOffset.Y, Direction.Z + accuracyOffset.Z, id);
                    BaseGameProgram.Instance.mainGameScreen.projectileManager.Add(p);
                }
                else if (currentItem == ItemTypes.Uzi) {
                    this.PlayAnimation(AnimationType.ShootUzi);
                    uninteruptableAnimations[(int)AnimationType.ShootUzi].Reset();

                    AudioManager.Play3d(BaseGameProgram.Instance.player.Position, Position, GameAudio.UziShot, GameAudio.Player, false);
                    p = new Projectile();
                    p.Create(Position.X + EyeOffset.X, Position.Y + EyeOffset.Y, Position.Z + EyeOffset.Z, Direction.X + accuracyOffset.X, Direction.Y + accuracyOffset.Y, Direction.Z + accuracyOffset.Z, id);
                    BaseGameProgram.Instance.mainGameScreen.projectileManager.Add(p);
                }
                else if (currentItem == ItemTypes.Rifle) {
                    this.PlayAnimation(AnimationType.ShootRifle);
                    uninteruptableAnimations[(int)AnimationType.ShootRifle].Reset();

                    AudioManager.Play3d(BaseGameProgram.Instance.player.Position, Position, GameAudio.RifleShot, GameAudio.Player, false);
                    p = new Projectile();
                    p.Create(Position.X + EyeOffset.X, Position.Y + EyeOffset.Y, Position.Z + EyeOffset.Z, Direction.X + accuracyOffset.X, Direction.Y + accuracyOffset.Y, Direction.Z + accuracyOffset.Z, id);
                    BaseGameProgram.Instance.mainGameScreen.projectileManager.Add(p);
                }
                else if (currentItem == ItemTypes.Bazooka) {
                    this.PlayAnimation(AnimationType.ShootBazooka);
                    uninteruptableAnimations[(int)AnimationType.ShootBazooka].Reset();

                    AudioManager.Play3d(BaseGameProgram.Instance.player.Position, Position, GameAudio.RocketShot, GameAudio.Player, false);
                    r = new RocketProjectile();
                    // Rockets and grenades fly straight along Direction with no accuracy spread.
                    r.Create(Position.X + EyeOffset.X, Position.Y + EyeOffset.Y, Position.Z + EyeOffset.Z, Direction.X, Direction.Y, Direction.Z, id);
                    BaseGameProgram.Instance.mainGameScreen.projectileManager.Add(r);
                }
                else {
                    // Any item other than the four guns throws a grenade at once, without the 0.25
                    // delay the local Update uses.
                    this.PlayAnimation(AnimationType.ThrowGrenade);
                    uninteruptableAnimations[(int)AnimationType.ThrowGrenade].Reset();
                    g = new GrenadeProjectile();
                    g.Create(Position.X + EyeOffset.X, Position.Y + EyeOffset.Y, Position.Z + EyeOffset.Z, Direction.X, Direction.Y, Direction.Z, id);
                    BaseGameProgram.Instance.mainGameScreen.projectileManager.Add(g);
                }
            }

            // Bounds are moved to the pre-move position, so TryToMoveTo's check against other
            // players sees this player's box from before the move.
            collisionBounds.Min = Position + min;
            collisionBounds.Max = Position + max;

            roaCollisionBounds.Min = Position + roamin;
            roaCollisionBounds.Max = Position + roamax;

            meleeBounds.Min = Position + meleeMin;
            meleeBounds.Max = Position + meleeMax;
            //XZ plane hit detection...

            packetThisFrame = false;

            // If the full move is blocked, Z and then X are tried alone so the player slides along
            // walls. For example, velocity (0.05, 0, 0.05) into a wall facing X can still move
            // 0.05 on Z.
            if (!TryToMoveTo(this.Velocity, gameTime)) {
                TryToMoveTo(new Vector3(0, 0, this.Velocity.Z), gameTime);
                TryToMoveTo(new Vector3(this.Velocity.X, 0, 0), gameTime);
            }

            // lastAnimationType ends up equal to currentAnimationType after every call.
            lastAnimationType = this.currentAnimationType;

            // Yaw only, so a remote player's Direction stays level.
            World = Matrix.CreateScale(1.0f) * Matrix.CreateFromYawPitchRoll(Yaw, 0, 0) * Matrix.CreateTranslation(Position);
            Direction = Vector3.Normalize(World.Forward);
        }

        /// <summary>
        /// Per-frame step for the local player. It advances tweens, finishes item switches and
        /// delayed grenade throws, handles death and respawn, probes movement, applies gravity and
        /// re-centres every box.
        /// </summary>
        public virtual void Update(GameTime gameTime) {
            bool animationsComplete = true;
            //animate the tweens...
            foreach (Tween t in uninteruptableAnimations.Values) {
                // The second check lets a tween that finishes during this update count as complete
                // on the same frame.
                if (!t.IsComplete()) {
                    t.Update(gameTime);
                    if (!t.IsComplete()) {
                        animationsComplete = false;
                    }
                }
            }

            //weapon animations have concluded.
            if (this.currentAnimationType == AnimationType.WeaponDown) {
                // Once the hands are down, the switch is committed. animationsComplete is forced
                // false so the walking animation set below does not replace WeaponUp on the same
                // frame.
                if (handsDownTween.IsComplete()) {
                    this.currentItem = this.targetItem;
                    animationsComplete = false;
                    uninteruptableAnimations[(int)AnimationType.WeaponUp].Reset();
                    if (currentItem == ItemTypes.Grenade) {
                        PlayAnimation(AnimationType.WeaponUp);
                    }
                    else {
                        PlayAnimation(AnimationType.WeaponUp);
                    }
                }
            }

            GrenadeProjectile g;
            // While the throw tween runs the player is frozen. The grenade spawns once, 0.25 into
            // the tween and 0.33 below eye height, and clearing grenadeThrow keeps it from
            // spawning again.
            if (!uninteruptableAnimations[(int)AnimationType.ThrowGrenade].IsComplete()) {
                this.haltMovement();
                if (grenadeThrow && uninteruptableAnimations[(int)AnimationType.ThrowGrenade].Time > 0.25f) {
                    grenadeThrow = false;
                    g = new GrenadeProjectile();
                    g.Create(Position.X + EyeOffset.X, Position.Y + EyeOffset.Y - 0.33f, Position.Z + EyeOffset.Z, Direction.X, Direction.Y, Direction.Z, id);
                    BaseGameProgram.Instance.mainGameScreen.projectileManager.Add(g);
                }
            }

            // Dead players cannot move sideways, and respawn happens only once the faint tween has
            // run out.
            if (isDead) {
                this.Velocity.X = 0;
                this.Velocity.Z = 0;
                if (fragTween.IsComplete()) {
                    spawn();
                }
            }

            // With no action tween running, the walking animation is restored.
            if (animationsComplete) {
                if (currentItem == ItemTypes.Grenade) {
                    PlayAnimation(AnimationType.WeaponWalking);
                }
                else {
                    PlayAnimation(AnimationType.WeaponWalking);
                }
            }

            //in range of whom?! :D
            collisionMeshes.Clear();
            // Both searches use boxes set at the end of the previous update, because the boxes are
            // re-centred further down.
            BaseGameProgram.Instance.SceneInterface.ObjectManager.Find(collisionMeshes, collisionBounds, ObjectFilter.All);

            sceneEntities.Clear();
            BaseGameProgram.Instance.SceneInterface.ObjectManager.Find(sceneEntities, detectionBounds, ObjectFilter.All);
            
            //===== collision stuff =======
            float trackedHeadDifference = firstTopHeadHit.ContactPoint.Y - (Position.Y + HeadCollisionOffset.Y);
            // firstTopHeadHit comes from the previous update's last probe. A hit above the head
            // ends the jump and starts a fall at 0.1 per update.
            isHeadCollidingUpward = false;
            if (trackedHeadDifference > 0) {
                isHeadCollidingUpward = true;
                isJumping = false;
                Velocity.Y = -0.1f;
            }
            

            //XZ plane hit detection...
            if (!TryToMoveTo(this.Velocity, gameTime)) {
                // Same wall-sliding fallback as in UpdateRemote. Each call also refreshes the
                // ground hit used for gravity just below.
                TryToMoveTo(new Vector3(0, 0, this.Velocity.Z), gameTime);
                TryToMoveTo(new Vector3(this.Velocity.X, 0, 0), gameTime);
            }

            // Vertical motion bypasses TryToMoveTo and is applied directly. A jump sets 0.2 and
            // gravity takes off 0.01 per update, so the rise is about 2.3 units over about 20
            // updates.
            Position.Y += this.Velocity.Y;

            //get how much velocity over 0.. larger the number, we want to fall faster...
            // Height above the ground found by the last ground ray. Above 0.15 the player falls,
            // gaining 0.01 of downward speed each frame. At 0.15 or below the player snaps onto
            // the ground.
            float yDifference = Position.Y - firstYHit.ContactPoint.Y;
            // The snap also applies when the player is below the contact point, which lifts them
            // onto raised ground. The small -0.001 keeps Y velocity slightly negative while
            // grounded.
            if (yDifference > 0.15f) {
                Velocity.Y -= 0.01f;
            }
            else {
                isJumping = false;
                Position.Y = firstYHit.ContactPoint.Y;
                Velocity.Y = -0.001f;
            }

            // Footsteps play only when walking on the ground, and GameAudio.canPlay limits how
            // often.
            if (!isJumping && isWalking && BaseGameProgram.Instance.GameAudio.canPlay(RepeatableSounds.WalkingSound)) {
                AudioManager.Play(GameAudio.FootstepsQueue.GetAudio(), GameAudio.Player);
            }


            // Re-centred after moving, so the Find calls at the next update use the current
            // position. World is rebuilt after this with yaw and pitch, which gives Direction its
            // vertical aim on the next input pass.
            collisionBounds.Min = Position + min;
            collisionBounds.Max = Position + max;

            roaCollisionBounds.Min = Position + roamin;
            roaCollisionBounds.Max = Position + roamax;

            meleeBounds.Min = Position + meleeMin;
            meleeBounds.Max = Position + meleeMax;

            attackBounds.Min = Position + minAttack;
            attackBounds.Max = Position + maxAttack;

            //npc's and items bounds are centered around the player's position.
            detectionBounds.Min = Position + minDetect;
            detectionBounds.Max = Position + maxDetect;
            //====== end collision stuff ======

            World = Matrix.CreateScale(1.0f) * Matrix.CreateFromYawPitchRoll(Yaw, Pitch, 0) * Matrix.CreateTranslation(Position);
        }

        /// <summary>
        /// Both draw hooks are empty here and virtual, so a subclass can render.
        /// </summary>
        public virtual void Draw(GameTime gameTime, Matrix view, Matrix projection) {
        }

        public virtual void DrawAfterRendering(GameTime gameTime, Matrix view, Matrix projection) {
            
        }

        /// <summary>
        /// Zeroes all velocity, including Y, and stops footsteps until input sets walking again.
        /// </summary>
        public void haltMovement() {
            MoveDirection = Vector3.Zero;
            Velocity = Vector3.Zero;
            isWalking = false;
        }

        /// <summary>
        /// Local input passes straight to the character controller.
        /// </summary>
        public void HandleInput(GameTime gametime, CompositeInputSource inputSources) {
            HandleCharacterControllerInput(gametime, inputSources);
        }

        /// <summary>
        /// Turns one frame of input into walking velocity, turning, looking, jumping, firing and
        /// item switching. Every action is refused while any gating tween runs. Movement and
        /// looking are not gated.
        /// </summary>
        public void HandleCharacterControllerInput(GameTime gametime, CompositeInputSource inputSources) {
            bool stateChangeable = true; //can't perform any actions when done..
            foreach (Tween t in uninteruptableAnimations.Values) {
                if (!t.IsComplete()) {
                    stateChangeable = false;
                    break;
                }
            }
            isWalking = false;

            // Runs before the gate takes effect, so ammo can be picked up even during an
            // animation.
            TryFindAmmo(inputSources);

            // Direction comes from the previous World, including pitch, so shots follow the look
            // angle.
            Direction = Vector3.Normalize(World.Forward);
            float elapsedTimeSeconds = (float)gametime.ElapsedGameTime.TotalSeconds;
            // Turning is a fixed 0.025 per unit of input per call, while pitch is scaled by
            // elapsed seconds.
            float turnSpeed = 0.025f;
            float verticalSpeed = 1.5f;

            // If Direction came out NaN, movement is skipped and the previous Velocity stays.
            if (!float.IsNaN(Direction.X)) {
                MoveDirection = Vector3.Zero;

                // A 0.1 dead zone on each stick axis. Full forward stick gives a speed of 0.065
                // per update.
                if (Math.Abs(inputSources.MoveAmount.Y) > 0.1f) {
                    MoveDirection = Direction * inputSources.MoveAmount.Y * MOVE_SPEED;
                    isWalking = true;
                }

                if (Math.Abs(inputSources.MoveAmount.X) > 0.1f) {
                    Matrix rotMatrix = Matrix.CreateRotationY(MathHelper.PiOver2);
                    Vector3 strafeVec = Vector3.Transform(Direction, rotMatrix);
                    // Direction rotated 90 degrees about Y, then negated, is the strafe axis. It
                    // uses a literal 0.065 rather than MOVE_SPEED.
                    MoveDirection += -(strafeVec * inputSources.MoveAmount.X) * 0.065f;
                    isWalking = true;
                }

                // Only X and Z come from input, so jumping and gravity own Y.
                Velocity.X = MoveDirection.X;
                Velocity.Z = MoveDirection.Z;
            }

            if (isWalking) {
                walkingHorizontalTween.Update(gametime);
                float horizontalMotion = walkingHorizontalTween.Value;
                // The tween swings between -0.011 and 0.011. Y is |value| - 0.011, which dips to
                // -0.011 at the middle of each sway and returns to 0 at either end.
                cameraWalkMotionOffset.Y = Math.Abs(horizontalMotion) - walkingHorizontalTween.End;
                cameraWalkMotionOffset.X = horizontalMotion;
            }

            Yaw += (-inputSources.TurnAmount) * turnSpeed;

            // The jump lifts the player 0.2 at once so the next ground check sees them airborne.
            // It also sets stateChangeable false, so the same frame cannot fire or switch items,
            // and starts the 0.65-second Jump tween that gates later actions.
            if (inputSources.Jump && (!isJumping) && stateChangeable) {
                Position.Y += 0.2f;
                Velocity.Y = 0.2f;
                isJumping = true;
                stateChangeable = false;
                uninteruptableAnimations[(int)AnimationType.Jump].Reset();
            }

            if (inputSources.UseItem && stateChangeable) {
                Item item = itemTracker.getItem(this.currentItem);
                // Each shot costs one ammo. Resetting the weapon's tween blocks the next action
                // until that tween finishes.
                if (item.ammo > 0) {
                    
                    setRandomWeaponAccuracyOffset(currentItem);
                    
                    // itemMap is indexed by the item's int value, so it needs an entry for every
                    // item that can be current.
                    this.itemRendererMgr.itemMap[(int)currentItem].AttackEvent();
                        
                        
                    item.ammo--;

                    if (currentItem == ItemTypes.Pistol) {
                        //start animation shooting..
                        PlayAnimation(AnimationType.ShootPistol);
                        uninteruptableAnimations[(int)AnimationType.ShootPistol].Reset();

                        AudioManager.Play(GameAudio.PistolShot, GameAudio.Player);
                        Projectile p1 = new Projectile();
                        p1.Create(Position.X + EyeOffset.X, Position.Y + EyeOffset.Y, Position.Z + EyeOffset.Z, Direction.X + accuracyOffset.X, Direction.Y + accuracyOffset.Y, Direction.Z + accuracyOffset.Z, id);
                        BaseGameProgram.Instance.mainGameScreen.projectileManager.Add(p1);
                    }
                    else if (currentItem == ItemTypes.Uzi) {
                        //start animation shooting..
                        PlayAnimation(AnimationType.ShootUzi);
                        uninteruptableAnimations[(int)AnimationType.ShootUzi].Reset();

                        AudioManager.Play(GameAudio.UziShot, GameAudio.Player);
                        Projectile p1 = new Projectile();
                        p1.Create(Position.X + EyeOffset.X, Position.Y + EyeOffset.Y, Position.Z + EyeOffset.Z, Direction.X + accuracyOffset.X, Direction.Y + accuracyOffset.Y, Direction.Z + accuracyOffset.Z, id);
                        BaseGameProgram.Instance.mainGameScreen.projectileManager.Add(p1);
                    }
                    else if (currentItem == ItemTypes.Rifle) {
                        //start animation shooting..
                        PlayAnimation(AnimationType.ShootRifle);
                        uninteruptableAnimations[(int)AnimationType.ShootRifle].Reset();

                        AudioManager.Play(GameAudio.RifleShot, GameAudio.Player);
                        Projectile p1 = new Projectile();
                        p1.Create(Position.X + EyeOffset.X, Position.Y + EyeOffset.Y, Position.Z + EyeOffset.Z, Direction.X + accuracyOffset.X, Direction.Y + accuracyOffset.Y, Direction.Z + accuracyOffset.Z, id);
                        BaseGameProgram.Instance.mainGameScreen.projectileManager.Add(p1);
                    }
                    else if (currentItem == ItemTypes.Bazooka) {
                        //start animation shooting..
                        PlayAnimation(AnimationType.ShootBazooka);
                        uninteruptableAnimations[(int)AnimationType.ShootBazooka].Reset();

                        AudioManager.Play(GameAudio.RocketShot, GameAudio.Player);
                        RocketProjectile p = new RocketProjectile();
                        p.Create(Position.X + EyeOffset.X, Position.Y + EyeOffset.Y, Position.Z + EyeOffset.Z, Direction.X, Direction.Y, Direction.Z, id);
                        BaseGameProgram.Instance.mainGameScreen.projectileManager.Add(p);
                    }
                    else if (currentItem == ItemTypes.Grenade) {
                        //start animation shooting..
                        uninteruptableAnimations[(int)AnimationType.ThrowGrenade].Reset();

                        // The grenade is not created here. Setting grenadeThrow hands it to
                        // Update, which spawns it 0.25 into the throw tween.
                        PlayAnimation(AnimationType.ThrowGrenade);
                        AudioManager.Play(GameAudio.MeleeSwing, GameAudio.Player);
                        grenadeThrow = true;
                    }
                }
                else {
                    // Empty weapon: a click sounds, and resetting the pistol tween throttles
                    // repeat clicks to one per 0.37 seconds.
                    AudioManager.Play(GameAudio.GunClick, GameAudio.Player);
                    uninteruptableAnimations[(int)AnimationType.ShootPistol].Reset();
                }
            }

            if (UI_InputManager.IsGamePadBTriggered()) {
            }

            if (UI_InputManager.IsGamePadXTriggered()) {
            }

            // Switching also waits for both hand tweens. ChangeItem is reached only when no tween
            // is running.
            if ((inputSources.NextItem || inputSources.PreviousItem) && (stateChangeable && handsDownTween.IsComplete() && handsUpTween.IsComplete())) {
                ChangeItem(inputSources, gametime);
            }
            
            // Pitch changes by 1.5 radians per second at full input, about 0.025 a frame at 60
            // updates per second. It is held between -0.45 and 0.45.
            Pitch += (inputSources.LookUpDownAmount * verticalSpeed * elapsedTimeSeconds);
            Pitch = MathHelper.Clamp(Pitch, -0.45f, 0.45f);
        }

        /// <summary>
        /// Builds the first-person view. The eye sits at Position plus eye offset, walk bob and the
        /// yaw-rotated EyeRotationOffset. It looks at cameraReference rotated by yaw and pitch,
        /// which by default is a point 10 units ahead.
        /// </summary>
        public Matrix GetCharacterControllerView() {
            //Rotates Third Person Lag camera properly..
            Matrix yawOnlyMatrix = Matrix.CreateFromYawPitchRoll(Yaw, 0, 0);

            Vector3 playerEyeOffset = Vector3.Transform(EyeRotationOffset, yawOnlyMatrix);

            // This local variable hides the static cameraPosition field, which this method leaves
            // unchanged.
            Vector3 cameraPosition = EyeOffset + cameraWalkMotionOffset + Position + playerEyeOffset;

            Matrix cameraMatrix = Matrix.CreateFromYawPitchRoll(Yaw, Pitch, 0);
            Vector3 cameraOffset = Vector3.Transform(cameraReference, cameraMatrix);
            Vector3 cameraLookAt = cameraOffset + cameraPosition;
            
            // The look-at point is kept in cameraLookatRef for other code to read.
            cameraLookatRef = cameraLookAt;

            return Matrix.CreateLookAt(cameraPosition + cameraExtraOffset, cameraLookAt, Vector3.Up);
        }

        /// <summary>
        /// Reads the last probe from TryToMoveTo. A contact object on either the head ray or the
        /// body ray counts as blocked.
        /// </summary>
        public bool IsCollidingWithObject() {
            if (firstXZHeadHit.ContactObject != null || firstXZBodyHit.ContactObject != null) {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Probes the path before moving. The ground, head, body and upward rays are cast, and the
        /// player box is moved 2 units past the move length. If nothing blocks, only the X and Z
        /// parts of moveVector are applied, then clamped to the world. Returns whether the move
        /// happened, and stores the ray hits other methods read later.
        /// </summary>
        private bool TryToMoveTo(Vector3 moveVector, GameTime gameTime) {
            float magnitude = moveVector.Length();
            Vector3 normVector = moveVector;
            normVector.Normalize();
            // The probe reaches well beyond the step itself. A 0.065 move probes 2.065 ahead. A Y
            // component in moveVector tilts the probe rays even though Y is never applied here.
            normVector *= (magnitude + 2.0f);

            Vector3 ray = Position + normVector;

            testBounds.Min = ray + min;
            testBounds.Max = ray + max;
            collisionMeshes.Clear();

            Vector3 playerHead = Position + this.HeadCollisionOffset;
            Vector3 playerBody = Position + this.BodyCollisionOffset;

            BaseGameProgram.Instance.SceneInterface.ObjectManager.Find(collisionMeshes, testBounds, ObjectFilter.All);

            // The ground ray runs from 1.5 above to 1.5 below Position, and Update reads its hit
            // for gravity and snapping.
            BaseGameProgram.Instance.SceneInterface.CollisionManager.RayCast(Position + gravityRay, Position - gravityRay, ref firstYHit);
            BaseGameProgram.Instance.SceneInterface.CollisionManager.RayCast(playerHead, playerHead + normVector, ref firstXZHeadHit);
            BaseGameProgram.Instance.SceneInterface.CollisionManager.RayCast(playerBody, playerBody + normVector, ref firstXZBodyHit);
            BaseGameProgram.Instance.SceneInterface.CollisionManager.RayCast(playerHead, playerHead + upwardRay, ref firstTopHeadHit);

            // Only players flagged remote, other than this one, can block movement, by their
            // collisionBounds touching the probe box.
            bool playerCollision = false;
            foreach (Player p in BaseGameProgram.Instance.players.Values) {
                if (p.isRemote && p.id != this.id) {
                    if(p.collisionBounds.Intersects(testBounds)){
                        playerCollision = true;
                        break;
                    }
                }
            }

            //are our head or body rays colliding with a mesh..
            if (!IsCollidingWithObject() && !playerCollision) {
                this.Position.X += moveVector.X;
                this.Position.Z += moveVector.Z;

                KeepInWorld();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Draws a fresh spread on each axis independently: within ±0.005 for the rifle and ±0.01
        /// for every other item.
        /// </summary>
        public void setRandomWeaponAccuracyOffset(ItemTypes itemType) {
            float offset = itemType == ItemTypes.Rifle ? rifleOffset : pistolUziOffset;
            accuracyOffset.X = XnaMathUtil.rnd(rnd, -offset, offset);
            accuracyOffset.Y = XnaMathUtil.rnd(rnd, -offset, offset);
            accuracyOffset.Z = XnaMathUtil.rnd(rnd, -offset, offset);
        }

        /// <summary>
        /// Clamps X and Z to ±WORLD_LIMIT. Y is left alone.
        /// </summary>
        private void KeepInWorld() {
            if (Position.X > Player.WORLD_LIMIT) {
                Position.X = Player.WORLD_LIMIT;
            }
            else if (Position.X < -Player.WORLD_LIMIT) {
                Position.X = -Player.WORLD_LIMIT;
            }

            if (Position.Z > Player.WORLD_LIMIT) {
                Position.Z = Player.WORLD_LIMIT;
            }
            else if (Position.Z < -Player.WORLD_LIMIT) {
                Position.Z = -Player.WORLD_LIMIT;
            }
        }

        /// <summary>
        /// Chooses the next or previous owned item as targetItem and starts lowering the hands. The
        /// real switch happens in Update when the down tween ends.
        /// </summary>
        public void ChangeItem(CompositeInputSource inputSources, GameTime gameTime) {
            handsDownTween.Reset();
            if (inputSources.NextItem) {
                do{
                    //switch to next item..
                    targetItem += 1;
                    // Going forward past Grenade wraps to Pistol and stops there without asking
                    // the tracker.
                    if (targetItem > ItemTypes.Grenade) {
                        targetItem = ItemTypes.Pistol;
                        break;
                    }
                }while(!itemTracker.hasItem(targetItem));
            }
            else if (inputSources.PreviousItem) {
                do {
                    //switch to previous item..
                    targetItem -= 1;
                    // Going back below 0 wraps to Grenade. Reaching Pistol stops the loop without
                    // asking the tracker, so the loop ends even if nothing else is owned.
                    if (targetItem < 0) {
                        targetItem = ItemTypes.Grenade;
                    }
                    if (targetItem == ItemTypes.Pistol) {
                        break; //always have a pistol.. so just select it.
                    }
                } while (!itemTracker.hasItem(targetItem));
            }
            // Same tween instance as handsDownTween, which was already reset above.
            uninteruptableAnimations[(int)AnimationType.WeaponDown].Reset();
            PlayAnimation(AnimationType.WeaponDown);
        }

        /// <summary>
        /// Rebuilds the ammo hints from the entities found by the last Update. Each ammo box gets a
        /// hint marked in range when its acquire box touches the player's box. Pressing acquire in
        /// range of a full box adds ammo through the tracker and empties the box.
        /// </summary>
        private void TryFindAmmo(CompositeInputSource inputSources) {
            //only need to run this for local player..
            itemHints.Clear();
            for (int i = 0; i < sceneEntities.Count; i++) {
                AmmoComponent ammo = sceneEntities[i].Components.GetComponent<AmmoComponent>(false);
                if (ammo != null) {
                    ItemHint it = new ItemHint();
                    // The hint is filled before any pickup below, so a box taken on this call
                    // still shows as full until the next call.
                    it.name = ammo.isEmpty ? emptyName : fullName;
                    it.position = sceneEntities[i].World.Translation;
                    it.hasAmmo = !ammo.isEmpty;
                    if (ammo.AquireBounds.Intersects(collisionBounds)) {
                        it.isInAcquireRange = true;
                        if (!ammo.isEmpty) {
                            if (inputSources.Aquire) {
                                itemTracker.AmmoAcquired();
                                ammo.isEmpty = true;
                                AudioManager.Play(GameAudio.GunClick, GameAudio.Player);
                            }
                        }
                    }
                    else {
                        it.isInAcquireRange = false;
                    }
                    itemHints.Add(it);
                }
            }
        }

        /// <summary>
        /// Only the local player draws hints. Remote players leave itemHints unused here.
        /// </summary>
        public virtual void DrawItemHints(GameTime gameTime, Matrix view, Matrix projection) {
            if (!isRemote) {
                HUD.DrawItemHints(gameTime, view, projection, Position, Direction, Yaw, itemHints);
            }
        }

        private static String emptyName = "Empty Ammo Box";
        private static String fullName = "Ammo Box";

        /// <summary>
        /// Animation playback is left to subclasses. Here it does nothing, so currentAnimationType
        /// changes only in overrides.
        /// </summary>
        public virtual void PlayAnimation(AnimationType animation) {
        }

        /// <summary>
        /// Empty virtual hook, left to subclasses to override.
        /// </summary>
        public virtual void EndGetProfile(IAsyncResult result) {
        }
    }
}
