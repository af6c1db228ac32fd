// Stand-in for the BraveTo.SunBurn engine's graphics device, states, effects and textures.
// A renderer is not rebuilt: drawing does nothing, except that Clear is handed on to MonoGame
// when a window exists.
using System;
using BraveTo.SunBurn.Framework.Graphics.Effects;
using BraveTo.SunBurn.Framework.Graphics.Textures;
using BraveTo.SunBurn.Framework.Primitives;

namespace BraveTo.SunBurn.Framework.Graphics
{
    public enum GraphicsProfile
    {
        Any,
    }

    [Flags]
    public enum ClearOptions
    {
        Target = 1,
        DepthBuffer = 2,
        Stencil = 4,
    }

    public enum PrimitiveType
    {
        TriangleList,
    }

    public class PresentationParameters
    {
        public int BackBufferWidth = 1280;
        public int BackBufferHeight = 720;
    }

    public class BlendState
    {
        public static readonly BlendState NonPremultiplied = new BlendState();
        public static readonly BlendState AlphaBlend = new BlendState();
        public static readonly BlendState Opaque = new BlendState();
        public static readonly BlendState Additive = new BlendState();
    }

    public class DepthStencilState
    {
        public static readonly DepthStencilState Default = new DepthStencilState();
        public static readonly DepthStencilState DepthRead = new DepthStencilState();
        public static readonly DepthStencilState None = new DepthStencilState();
    }

    public class RasterizerState
    {
        public static readonly RasterizerState CullNone = new RasterizerState();
        public static readonly RasterizerState CullCounterClockwise = new RasterizerState();

        public bool ScissorTestEnable { get; set; }
    }

    public class SamplerState
    {
        public static readonly SamplerState AnisotropicClamp = new SamplerState();
    }

    public class IndexBuffer
    {
    }

    public class VertexBuffer
    {
    }

    public struct Viewport
    {
        public int Width, Height;

        /// <summary>
        /// A Height of 0 gives Infinity, and 0/0 gives NaN. XNA's Viewport.AspectRatio returns 0
        /// when either side is 0.
        /// </summary>
        public float AspectRatio { get { return (float)Width / Height; } }
    }

    public class GraphicsDevice
    {
        private Viewport viewport = new Viewport { Width = 1280, Height = 720 };

        public BlendState BlendState { get; set; }
        public DepthStencilState DepthStencilState { get; set; }
        public RasterizerState RasterizerState { get; set; }

        public Viewport Viewport { get { return viewport; } }

        internal void SetBackBufferSize(int width, int height)
        {
            viewport.Width = width;
            viewport.Height = height;
        }

        public virtual void Clear(Color color) { }

        /// <summary>
        /// Only the Target flag has an effect in this stub: the depth and stencil buffers are left
        /// as they are and the depth and stencil values are ignored. An XNA device's Clear also
        /// resets those buffers.
        /// </summary>
        public void Clear(ClearOptions options, Color color, float depth, int stencil)
        {
            if ((options & ClearOptions.Target) != 0)
                Clear(color);
        }

        public void SetSamplerState(SamplerState state, int index) { }
        public void SetBuffers(IndexBuffer indexBuffer, VertexBuffer vertexBuffer, int vertexOffset) { }
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int numVertices, int startIndex, int primitiveCount) { }
        public void Present() { }

        public RasterizerState CreateRasterizerState()
        {
            return new RasterizerState();
        }

        public Texture2D CreateTexture2D(int width, int height, bool mipMap, bool renderTarget, SurfaceFormat format, bool shared)
        {
            return new Texture2D(width, height);
        }
    }
}

namespace BraveTo.SunBurn.Framework.Graphics.Effects
{
    public class Effect
    {
        public virtual void Apply() { }
    }

    public class DefaultEffect : Effect
    {
        public bool DirectionalLightEnabled { get; set; }
        public Vector3 DiffuseColor { get; set; }
        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
    }

    public class SpriteEffect : Effect
    {
    }
}

namespace BraveTo.SunBurn.Framework.Graphics.Textures
{
    public enum SurfaceFormat
    {
        Color,
    }

    public class Texture2D
    {
        private readonly SpriteEffect effect = new SpriteEffect();

        public Texture2D(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        public T GetEffect<T>() where T : Effect
        {
            return effect as T;
        }

        public void SetData<T>(T[] data) { }
    }
}

namespace BraveTo.SunBurn.Framework.Graphics.Buffers.Formats
{
    public struct VertexPositionColorTexture
    {
    }
}
