// Stand-in for the BraveTo.SunBurn engine's core: game time, screens, the platform and the
// program base class. A renderer and engine are not rebuilt; XNAPlatform runs the loop on MonoGame.
using System;
using System.Collections.Generic;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Framework.Graphics.Sprites;

namespace BraveTo.SunBurn.Framework.Core
{
    public class GameTime
    {
        public GameTime(TimeSpan elapsedGameTime)
        {
            ElapsedGameTime = elapsedGameTime;
        }

        public TimeSpan ElapsedGameTime { get; private set; }
    }

    public class GameScreen
    {
        public virtual void LoadContent() { }
        public virtual void UnloadContent() { }
        public virtual void Update(GameTime gameTime) { }
        public virtual void Draw(GameTime gameTime) { }
    }

    public class Program
    {
        public virtual void OnPreparePresentationParameters(PresentationParameters parameters) { }
        public virtual void OnPlatformInitializationComplete() { }
        public virtual void Dispose() { }
    }

    /// <summary>
    /// Runs a program on the platform, and ends that run.
    /// </summary>
    public class GameLoop
    {
        private readonly Platform platform;

        internal GameLoop(Platform platform)
        {
            this.platform = platform;
        }

        public void Run<TProgram>() where TProgram : Program, new()
        {
            platform.Run(() => new TProgram());
        }

        public void Exit()
        {
            platform.Exit();
        }
    }

    /// <summary>
    /// The last platform made is Instance. Each frame the screen last given to SetGameScreen is
    /// updated and drawn, its LoadContent called once before its first frame.
    /// </summary>
    public abstract class Platform : IDisposable
    {
        public static Platform Instance { get; private set; }

        private volatile GameScreen screen;
        private readonly HashSet<GameScreen> loadedScreens = new HashSet<GameScreen>();
        protected Program program;

        protected Platform(GraphicsDevice graphicsDevice)
        {
            GraphicsDevice = graphicsDevice;
            RunAsGameLoop = new GameLoop(this);
            Instance = this;
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        public GameLoop RunAsGameLoop { get; private set; }

        public void SetGameScreen(GameScreen gameScreen)
        {
            screen = gameScreen;
        }

        protected internal abstract void Run(Func<Program> createProgram);

        protected internal abstract void Exit();

        protected void UpdateScreen(GameTime gameTime)
        {
            GameScreen current = CurrentScreen();
            if (current != null)
                current.Update(gameTime);
        }

        protected void DrawScreen(GameTime gameTime)
        {
            GameScreen current = CurrentScreen();
            if (current != null)
                current.Draw(gameTime);
            SpriteTextLog.EndFrame();
        }

        private GameScreen CurrentScreen()
        {
            GameScreen current = screen;
            if (current != null && loadedScreens.Add(current))
                current.LoadContent();
            return current;
        }

        public void Dispose()
        {
            if (program != null)
                program.Dispose();
            program = null;
        }
    }
}
