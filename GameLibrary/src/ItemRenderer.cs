/*
 * Base renderer for a held item model. Draw builds a per-mesh world matrix from the model's bone
 * transform, the item's scale, rotation and offset, then multiplies by WorldBoneSpace, which
 * subclasses fill from the player's skeleton before calling it. AttackEvent and DrawAfterRendering
 * are empty hooks that subclasses override for effects drawn after the main pass.
 */
using System;
using BraveTo.SunBurn.Framework.Models;
using Microsoft.Xna.Framework.GamerServices;
using BraveTo.SunBurn.Framework.Primitives;
using BraveTo.SunBurn.Engine.Effects;
using BraveTo.SunBurn.Engine.Effects.Forward;
using BraveTo.SunBurn.Engine.Lights;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Framework.Core;


namespace GameLibrary
{
    public class ItemRenderer
    {
        /// <summary>
        /// Attaching transform, applied last; it must be updated before each Draw for the item to
        /// follow its bone.
        /// </summary>
        public Matrix WorldBoneSpace = Matrix.Identity;
        public Matrix WorldOffset = new Matrix();
        public Vector3 Position = new Vector3();
        public Vector3 Offset = new Vector3();
        public Vector3 DefaultRotation = new Vector3();
        /// <summary>
        /// Zero by default, which collapses the mesh, so a subclass has to set a real scale.
        /// </summary>
        public float Scale = 0;
        public Model model = null;
        public AvatarBone BoneBinding;

        public virtual void Draw(
            GameTime gameTime,
            CompositeLighting lighting,
            Player player,
            Matrix view,
            Matrix projection)
        {
            if (model == null)
                return;

            Matrix[] modelTransforms = new Matrix[model.Bones.Count];

            model.CopyAbsoluteBoneTransformsTo(modelTransforms);

            GraphicsDevice device = Platform.Instance.GraphicsDevice;

            foreach (ModelMesh mesh in model.Meshes)
            {
                // Order is bone transform, scale, rotations about X, Y and Z, then the offset
                // translation; this field is overwritten for each mesh.
                WorldOffset = modelTransforms[mesh.ParentBone.Index]
                     * Matrix.CreateScale(Scale)
                     * Matrix.CreateRotationX(DefaultRotation.X)
                     * Matrix.CreateRotationY(DefaultRotation.Y)
                     * Matrix.CreateRotationZ(DefaultRotation.Z)
                     * Matrix.CreateTranslation(Offset.X, Offset.Y, Offset.Z);

                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    // Every part's effect must be a LightingEffect; otherwise effect is null and
                    // the next line throws.
                    LightingEffect effect = part.Effect as LightingEffect;

                    effect.World = WorldOffset * WorldBoneSpace;
                    effect.View = view;
                    effect.Projection = projection;

                    // Lighting is passed by reference as the frame's static lighting for this
                    // effect.
                    effect.SetStaticLighting(
                        StaticLightingEffectMode.Frame, null, ref lighting);

                    effect.Apply();

                    device.SetBuffers(
                        part.IndexBuffer, part.VertexBuffer, part.VertexOffset);
                    device.DrawIndexedPrimitives(
                        PrimitiveType.TriangleList, 0,
                        part.NumVertices, part.StartIndex, part.PrimitiveCount);
                }
            }
        }

        public virtual void AttackEvent()
        {
        }

        public virtual void DrawAfterRendering( GameTime gameTime, Matrix view, Matrix projection, Player player )
        {
        }
    }
}
