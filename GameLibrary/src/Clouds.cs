/*
 * Draws a cloud skybox model as the scene background, slowly turning it about the X axis on every
 * render call. LoadContent must run first to load the model; RenderSky then rebuilds the world
 * matrix each frame, clears depth and stencil and draws each mesh part with depth disabled and the
 * camera translation removed, so the sky stays centered on the viewer behind everything drawn
 * later.
 */
using System;
using BraveTo.SunBurn.Framework.Models;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;
using BraveTo.SunBurn.Framework.Graphics.Effects;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Engine.Core;

namespace GameLibrary
{
    public class Clouds : Skybox
    {
        /// <summary>
        /// Starts at -π/2, the same X angle LoadContent uses, and grows by a fixed step per
        /// RenderSky call, so the drift speed follows the frame rate rather than elapsed time.
        /// </summary>
        private float rotationX = -(float)Math.PI * .5f;

        public override void LoadContent()
        {
            skybox = BaseGameProgram.Instance.ContentDatabase.Load<Model>("Skybox/Clouds/clouds");
            // Only a starting value: RenderSky overwrites this on every call and also adds a 0.9
            // scale.
            skyboxWorld =
                Matrix.CreateTranslation(new Vector3(0, 0, -5)) *
                Matrix.CreateRotationX(-(float)Math.PI * .5f) *
                Matrix.CreateRotationY((float)(-Math.PI * .85f));
        }

        public override void RenderSky(ISceneState scenestate)
        {
            GraphicsDevice device = Platform.Instance.GraphicsDevice;
            rotationX += 0.00005f;
            skyboxWorld =
                Matrix.CreateScale(0.9f) *
                Matrix.CreateTranslation(new Vector3(0, 0, -5)) *
                Matrix.CreateRotationX(rotationX) *
                Matrix.CreateRotationY((float)(-Math.PI * .85f));
            // Without a model the color target is cleared to black as well; with one, only depth
            // and stencil are cleared and the sky paints over the color buffer.
            if (skybox == null)
                device.Clear(ClearOptions.Stencil | ClearOptions.DepthBuffer | ClearOptions.Target,
                             Color.Black, 1, 0);
            else
            {
                device.Clear(ClearOptions.Stencil | ClearOptions.DepthBuffer, Color.Black, 1, 0);
                
                device.BlendState = BlendState.AlphaBlend;
                // No depth test or write, so the sky never hides later geometry.
                device.DepthStencilState = DepthStencilState.None;
                device.RasterizerState = RasterizerState.CullCounterClockwise;

                device.SetSamplerState(SamplerState.AnisotropicClamp, 0);
                // Slots 1 to 7 get the same sampler as slot 0, covering texture stages 0 through
                // 7.
                for (int i = 1; i < 8; i++)
                    device.SetSamplerState(SamplerState.AnisotropicClamp, i);

                Matrix view = scenestate.View;
                // Dropping the view translation keeps only camera rotation, so the sky never gets
                // closer as the camera moves.
                view.Translation = Vector3.Zero;

                foreach (ModelMesh mesh in skybox.Meshes)
                {
                    foreach (ModelMeshPart part in mesh.MeshParts)
                    {
                        DefaultEffect effect = part.Effect as DefaultEffect;
                        // Parts using any other effect type are skipped, not drawn.
                        if (effect == null)
                            continue;

                        effect.DirectionalLightEnabled = false;
                        effect.DiffuseColor = new Vector3(1, 1, 1);
                        effect.View = view;
                        effect.World = skyboxWorld;
                        effect.Projection = scenestate.Projection;

                        effect.Apply();

                        device.SetBuffers(part.IndexBuffer,part.VertexBuffer,part.VertexOffset);
                        device.DrawIndexedPrimitives(
                            PrimitiveType.TriangleList, 
                            0, 
                            part.NumVertices, 
                            part.StartIndex, 
                            part.PrimitiveCount);
                    }
                }

                // Only the depth state is restored; the blend and rasterizer states set above stay
                // in effect for later drawing.
                device.DepthStencilState = DepthStencilState.Default;
            }
        }
    }
}
