// Stand-in for the BraveTo.SunBurn engine's XNA driver: XNAPlatform runs the program on a
// MonoGame Game (window, loop, keyboard and pads); drawing itself is not rebuilt.
using System;
using System.Threading;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Driver.Xna.Graphics;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Framework.Primitives;
using Microsoft.Xna.Framework.GamerServices;

namespace BraveTo.SunBurn.Framework.Driver.Xna
{
    public class XNAPlatform : Platform
    {
        private XnaGame game;

        public XNAPlatform(GraphicsProfile profile) : base(new XNAGraphicsDevice())
        {
        }

        protected internal override void Run(Func<Program> createProgram)
        {
            using (game = new XnaGame(this, createProgram))
            {
                game.Run();
            }
        }

        protected internal override void Exit()
        {
            if (game != null)
                game.Exit();
        }

        /// <summary>
        /// Window size from the program, then OnPlatformInitializationComplete; each frame the
        /// Xbox LIVE dispatcher, then the current screen.
        /// </summary>
        private class XnaGame : Microsoft.Xna.Framework.Game
        {
            private readonly XNAPlatform platform;
            private readonly Func<Program> createProgram;
            private readonly Microsoft.Xna.Framework.GraphicsDeviceManager graphics;

            public XnaGame(XNAPlatform platform, Func<Program> createProgram)
            {
                this.platform = platform;
                this.createProgram = createProgram;
                graphics = new Microsoft.Xna.Framework.GraphicsDeviceManager(this);
            }

            protected override void Initialize()
            {
                base.Initialize();
                Program program = createProgram();
                platform.program = program;

                var parameters = new PresentationParameters();
                program.OnPreparePresentationParameters(parameters);
                graphics.PreferredBackBufferWidth = parameters.BackBufferWidth;
                graphics.PreferredBackBufferHeight = parameters.BackBufferHeight;
                graphics.ApplyChanges();

                var device = (XNAGraphicsDevice)platform.GraphicsDevice;
                device.SetBackBufferSize(parameters.BackBufferWidth, parameters.BackBufferHeight);
                device.Attach(GraphicsDevice);
                program.OnPlatformInitializationComplete();
            }

            protected override void Update(Microsoft.Xna.Framework.GameTime gameTime)
            {
                GamerServicesDispatcher.Update();
                platform.UpdateScreen(new Core.GameTime(gameTime.ElapsedGameTime));
                base.Update(gameTime);
            }

            protected override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
            {
                platform.DrawScreen(new Core.GameTime(gameTime.ElapsedGameTime));
                base.Draw(gameTime);
            }
        }
    }
}

namespace BraveTo.SunBurn.Framework.Driver.Xna.Graphics
{
    /// <summary>
    /// NativeObject is MonoGame's device once a window exists, null before (as in tests).
    /// </summary>
    public class XNAGraphicsDevice : GraphicsDevice
    {
        private int ownerThread;

        public Microsoft.Xna.Framework.Graphics.GraphicsDevice NativeObject { get; private set; }

        internal void Attach(Microsoft.Xna.Framework.Graphics.GraphicsDevice device)
        {
            NativeObject = device;
            ownerThread = Thread.CurrentThread.ManagedThreadId;
        }

        public override void Clear(Color color)
        {
            if (NativeObject != null && Thread.CurrentThread.ManagedThreadId == ownerThread)
                NativeObject.Clear(color.ToXna());
        }
    }
}
