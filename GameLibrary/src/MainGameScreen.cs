/*
 * Sets up a SunBurn scene in the constructor, loads the overworld content once, then runs the
 * per-frame update and draw for the in-game world. The expected order is the constructor, then
 * OnPlayerInitialized to create input, then LoadContent, then repeated Update and Draw calls.
 * Update works out the view matrix and steps the network, audio, projectiles, enemies and players.
 * Draw then uses that view, plus the projection and environment set in LoadContent, to render the
 * scene and its overlays. The pause flag on the program instance is shared between the two: Update
 * toggles it and both read it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BraveTo.SunBurn.Engine.Collision;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Engine.Editor;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Framework.Primitives;
using BraveTo.SunBurn.Framework.Content;
using GameLibrary.Input;
using Microsoft.Xna.Framework.Input;
using SkinnedModel;
using Enchilada.Particles;

namespace GameLibrary
{   
    /// <summary>
    /// This is the our main game while the player is in game.
    /// It takes care of all of the actual visual and physical
    /// elements of the world, including drawing the world to the screen.
    /// It derives from GameScreen to give more control over the state
    /// of this screen, and to allow for various transitions.
    /// </summary>
    public class MainGameScreen : GameScreen
    {

        #region Fields

        /// <summary>
        /// Assigned only on the first LoadContent, from the content database.
        /// </summary>
        private ContentRepository contentRepository;

        /// <summary>
        /// Created in the constructor with default managers; LoadContent submits the overworld
        /// scene and the particle manager to it.
        /// </summary>
        public SceneInterface sceneInterface;
        /// <summary>
        /// Passed to sceneState at the start of every frame in Draw; the scene's resource manager
        /// is given ownership of it.
        /// </summary>
        public FrameBuffers frameBuffers;
        /// <summary>
        /// Begun and ended once per Draw call, around all scene rendering.
        /// </summary>
        public SceneState sceneState;
        /// <summary>
        /// Loaded in LoadContent; its VisibleDistance sets the projection's far plane, and Draw
        /// passes it to the scene state each frame.
        /// </summary>
        public SceneEnvironment environment;
        

        /// <summary>
        /// While false, Draw puts the loading screen over the rendered frame; nothing in this
        /// screen sets it to true.
        /// </summary>
        public bool render = false;

        private Skybox skybox = new Skybox();
        /// <summary>
        /// A Clouds object held as a Skybox, so it is loaded and rendered through the same calls as
        /// the sky.
        /// </summary>
        private Skybox clouds = new Clouds();

        /// <summary>
        /// The view is recomputed every Update, and the projection is built once in LoadContent;
        /// both stay identity until then.
        /// </summary>
        public Matrix view = Matrix.Identity,
                              projection = Matrix.Identity;

        /// <summary>
        /// Stays null until OnPlayerInitialized, so Update skips local player input and the editor
        /// free camera until a player exists.
        /// </summary>
        public InputHelper inputHelper = null;

        public ParticleSystemManager particleSystemManager;

        public NotifyQueue notifications = new NotifyQueue();

        /// <summary>
        /// Set once the heavy loading finishes, so a later LoadContent call reuses the loaded scene
        /// and only resets the player.
        /// </summary>
        public bool contentLoaded = false;

        public ProjectileManager projectileManager = new ProjectileManager();
        public ProjectileHitHelper projectileHitHelper = new ProjectileHitHelper();
        public EnemyManager enemyManager = new EnemyManager();
        

        private AmmoManager ammoManager = new AmmoManager();
        private PauseMenu pauseMenu = new PauseMenu();
                
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public MainGameScreen()
        {
            sceneState = new SceneState();
            // Tick count at start, so the debug line can log elapsed milliseconds.
            var startTime = (float)Environment.TickCount;

            Debug.WriteLine("Initializing Scene");
            BaseGameProgram.Instance.loadingScreen.loadingStatus = "Initializing Scene";

            sceneInterface = new SceneInterface();
            // Forward rendering with the physics collision system, using the scene interface's
            // default managers.
            sceneInterface.CreateDefaultManagers(RenderingSystemType.Forward, CollisionSystemType.Physics, true);
            
            // Lets the program hook into the new scene interface before the frame buffers are
            // created.
            BaseGameProgram.Instance.OnInitializeSceneInterface(sceneInterface);

            frameBuffers = new FrameBuffers(DetailPreference.Max, DetailPreference.Max);
            // Hands the frame buffers to the scene's resource manager rather than managing them
            // here.
            sceneInterface.ResourceManager.AssignOwnership(frameBuffers);

            // These preferences are only written here; LoadContent applies them to the scene
            // through ApplyPreferences.
            BaseGameProgram.Instance.GetSystemPreferences().EffectDetail = DetailPreference.Max;
            BaseGameProgram.Instance.GetSystemPreferences().ShadowDetail = DetailPreference.Max;
            BaseGameProgram.Instance.GetSystemPreferences().ShadowQuality = 0.5f;
            BaseGameProgram.Instance.GetSystemPreferences().PostProcessingDetail = DetailPreference.Max;
            BaseGameProgram.Instance.GetSystemPreferences().LightingDetail = DetailPreference.Max;

            Debug.WriteLine("Scene Initialized in: " + (Environment.TickCount - startTime));

        }

        /// <summary>
        /// Unpauses and respawns the local player, then rebuilds enemies; Initialize must get the
        /// scene interface before GeneratePacks creates packs.
        /// </summary>
        public void Reset()
        {
            BaseGameProgram.Instance.Paused = false;
            BaseGameProgram.Instance.player.spawn();
            enemyManager.Initialize(sceneInterface);
            enemyManager.GeneratePacks();
        }

        private List<CollidableEntity> enemyPackEntities = new List<CollidableEntity>(); 
        public void OnPlayerInitialized(int playerNumber)
        {
            // Combines a gamepad for the given player number with keyboard, mouse and touch
            // sources; Update passes its input sources to the player.
            inputHelper = new InputHelper(10f, Vector3.Zero, Vector3.Zero,
                new GamepadInputSource(playerNumber), new KeyboardInputSource(), new MouseInputSource(), new TouchInputSource());
        }

        /// <summary>
        /// Load your graphics content.
        /// </summary>
        public override void LoadContent()
        {
            //draw the loading screen
            var spriteBatch = new SpriteBatch();
            // The loading image is drawn and presented straight away, so it shows while the
            // blocking loads below run.
            spriteBatch.Begin(SpriteSortMode.Deferred);
            spriteBatch.Draw(LoadingScreen.loadingScreenBackground, Vector2.Zero, Color.White);
            spriteBatch.Draw(LoadingScreen.loadingText, GameProperties.ScreenCenterPoint, Vector2.One, 0,
                LoadingScreen.loadingTextOrigin, Color.White, 1,
                false, false,false); 
            spriteBatch.End();
            Platform.Instance.GraphicsDevice.Present();

            // Only the first call does the loading; later calls skip straight to the player reset.
            if (!contentLoaded)
            {
                var startTime = (float)Environment.TickCount;
                Debug.WriteLine("MainGameScreen load content");

                Debug.WriteLine("Loading ContentRepository");
                BaseGameProgram.Instance.loadingScreen.loadingStatus = "Loading Content";
                //load all of the models and scene stuff. scenes contain all the static world data
                //that will be drawn
                contentRepository = BaseGameProgram.Instance.ContentDatabase.Load<ContentRepository>("ContentRepository");
                Debug.WriteLine("Done loading content repo: " + (Environment.TickCount - startTime));
                startTime = (float)System.Environment.TickCount;

                Debug.WriteLine("Loading Scene");
                Scene scene = BaseGameProgram.Instance.ContentDatabase.Load<Scene>("Overworld");
                Debug.WriteLine("Done loading Scene: " + (Environment.TickCount - startTime));
                
                BaseGameProgram.Instance.loadingScreen.loadingStatus = "Building scene objects";
                startTime = (float)System.Environment.TickCount;

                Debug.WriteLine("Submitting Scene");
                // The loaded Overworld scene holds the static world data and is drawn only after
                // being submitted here.
                sceneInterface.Submit(scene);
                Debug.WriteLine("Done Submitting Scene: " + (Environment.TickCount - startTime));

                BaseGameProgram.Instance.loadingScreen.loadingStatus = "Submitting scene objects";

                startTime = (float)System.Environment.TickCount;
                Debug.WriteLine("Loading environment");
                BaseGameProgram.Instance.loadingScreen.loadingStatus = "Loading environment";
                environment = BaseGameProgram.Instance.ContentDatabase.Load<SceneEnvironment>("SceneEnvironment");
                Debug.WriteLine("Done loading Environment: " + (Environment.TickCount - startTime));

                startTime = (float)System.Environment.TickCount;
                Debug.WriteLine("Initializing Audio System");

                Debug.WriteLine("Audio System Loaded in: " + (Environment.TickCount - startTime));

                startTime = (float)System.Environment.TickCount;
                Debug.WriteLine("Initializing Particle System");
                BaseGameProgram.Instance.loadingScreen.loadingStatus = "Initializing Particle Systems";
                // create the particle system manager
                particleSystemManager = new ParticleSystemManager(sceneInterface, true);
                // The particle manager is registered with the scene interface like the other scene
                // managers.
                sceneInterface.AddManager(particleSystemManager);
                ParticleUtil.Init();
                Debug.WriteLine("Done loading Particle System: " + (Environment.TickCount - startTime));
                startTime = (float)System.Environment.TickCount;
                Debug.WriteLine("Loading Skyboxes");

                // skybox and clouds
                skybox.LoadContent();
                clouds.LoadContent();
                Debug.WriteLine("Done loading Skyboxes: " + (Environment.TickCount - startTime));
                // Pushes the constructor's maximum-detail settings into the scene once everything
                // is loaded.
                sceneInterface.ApplyPreferences(BaseGameProgram.Instance.GetSystemPreferences());

                // A 70 degree field of view with a near plane of 0.08 and a far plane at the
                // environment's visible distance. The aspect ratio is read once here, so a later
                // viewport change does not update it.
                projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(70),
                    Platform.Instance.GraphicsDevice.Viewport.AspectRatio, 0.08f, environment.VisibleDistance);

                contentLoaded = true;
            }

            // Runs on every LoadContent call, even when the content is already cached.
            BaseGameProgram.Instance.player.reset();

        }

        /// <summary>
        /// Unload your graphics content.
        /// </summary>
        public override void UnloadContent()
        {
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the entire game world. This should check for player
        /// input, animate players and items, check collisions, etc.
        /// This is called every frame.
        /// </summary>
        /// <param name="gameTime">time of the last update</param>
        public override void Update(GameTime gameTime)
        {
            // The network is stepped first, so remote state is current before anything below reads
            // it.
            BaseGameProgram.Instance.UpdateNetwork(gameTime);

            UI_InputManager.Update(gameTime);

            var inEditor = SunBurnEditorClient.Instance.EditorOpen;

            // Start or Escape flips the pause flag in either direction.
            if (UI_InputManager.IsGamePadStartTriggered() || UI_InputManager.IsKeyTriggered(Keys.Escape))
            {
                if (BaseGameProgram.Instance.Paused)
                {
                    BaseGameProgram.Instance.Paused = false;
                }
                else
                {
                    BaseGameProgram.Instance.Paused = true;
                }
            }

            // While paused, the player is stopped and only the pause menu gets input. Audio,
            // projectiles, enemies and players still update below.
            if (BaseGameProgram.Instance.Paused)
            {
                BaseGameProgram.Instance.player.haltMovement();
                pauseMenu.Update(gameTime);
            }
            else
            {
                // helps select inputs
                if (inputHelper != null)
                {
                    inputHelper.Update();
                    // used to block out inputs if player is dead or in the editor
                    if (!BaseGameProgram.Instance.player.isDead && !inEditor)
                    {
                        // Live input goes to the player only when they are alive and the editor is
                        // closed; in the editor, input goes to the free camera instead.
                        BaseGameProgram.Instance.player.HandleInput(gameTime, inputHelper._InputSources);
                    }
                    else if (BaseGameProgram.Instance.player.isDead)
                    {
                        // On death the camera sinks 0.5 per frame and its extra offset rises 0.02
                        // per frame until the reference passes -15. Starting from 0, that is 30
                        // frames, ending at -15 with 0.6 added to the offset.
                        if (BaseGameProgram.Instance.player.cameraReference.Y > -15)
                        {
                            BaseGameProgram.Instance.player.cameraReference.Y -= .5f;
                            BaseGameProgram.Instance.player.cameraExtraOffset.Y += .02f;
                        }
                    }
                }
            }

            notifications.Update(gameTime);
            BaseGameProgram.Instance.GameAudio.Update(gameTime);
            BaseGameProgram.Instance.MusicManager.Update();
            BaseGameProgram.Instance.AudioManager.Update(gameTime);

            projectileManager.Update(gameTime);
            
            ammoManager.Update(gameTime);
            enemyManager.Update(gameTime, view);

            // Remote players are driven by network state through UpdateRemote, and local ones by
            // Update.
            foreach (var player in BaseGameProgram.Instance.players.Values)
            {
                if (player.isRemote)
                {
                    player.UpdateRemote(gameTime);
                }
                else
                {
                    player.Update(gameTime);
                }
            }


            // the camera in the editor and the player camera are separate. The free camera needs
            // inputHelper, so before OnPlayerInitialized the editor sees through the player's.
            if (!inEditor || inputHelper == null)
            {
                view = BaseGameProgram.Instance.player.GetCharacterControllerView();
            }
            else
            {
                view = inputHelper.GetFreeCameraView(gameTime);
            }
        }

        /// <summary>
        /// Draws the entire game world. This should draw the players,
        /// items, and other miscellaneous objects that are in the area.
        /// This is called every play, after Update is called.
        /// </summary>
        /// <param name="gameTime">the time of the last update</param>
        public override void Draw(GameTime gameTime)
        {
            // update scene stuff and render the scene
            sceneInterface.Update(gameTime);

            // Uses the view from the latest Update and the projection and environment from
            // LoadContent.
            sceneState.BeginFrameRendering(view, projection, gameTime, environment, frameBuffers,true);
            sceneInterface.BeginFrameRendering(sceneState);
            // The sky is drawn before the clouds, so the clouds layer over it, and both come
            // before the scene geometry.
            skybox.RenderSky(sceneState);
            clouds.RenderSky(sceneState);

            sceneInterface.RenderManager.Render();

            // Players, enemies and projectiles are drawn inside the frame, between Begin and
            // EndFrameRendering, so they are part of the rendered scene.
            foreach (var player in BaseGameProgram.Instance.players.Values)
            {
                player.Draw(gameTime, view, projection);
            }

            enemyManager.Draw(gameTime, view, projection);

            var localPlayer = BaseGameProgram.Instance.player;   

            projectileManager.Draw(gameTime, view, projection);
            localPlayer.DrawAfterRendering(gameTime, view, projection);

            // The frame ends in the reverse order of BeginFrameRendering: scene interface first,
            // then scene state.
            sceneInterface.EndFrameRendering();
            sceneState.EndFrameRendering();

            // The HUD and item hints are drawn after the frame ends, so they sit on top of the
            // finished scene.
            localPlayer.HUD.Draw(gameTime);
            localPlayer.DrawItemHints(gameTime,view,projection);

            // draw the objects directly to the screen
            if (!render) BaseGameProgram.Instance.loadingScreen.Draw(gameTime);

            // Projectile and hit overlays come after the loading-screen check, so they still show
            // over it.
            projectileManager.DrawAfterRendering(gameTime,view,projection);
            projectileHitHelper.DrawAfterRendering(gameTime);
            // The pause menu is drawn only while paused, and notifications are drawn last every
            // frame so they stay on top.
            if (BaseGameProgram.Instance.Paused) pauseMenu.Draw(gameTime);
            notifications.Draw(gameTime);
        }
        #endregion
    }
}
