// Stand-in for the BraveTo.SunBurn engine's models; a placeholder model has no meshes or bones.
using System.Collections.Generic;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Framework.Graphics.Effects;
using BraveTo.SunBurn.Framework.Primitives;

namespace BraveTo.SunBurn.Framework.Models
{
    public class ModelBone
    {
        public int Index { get; }
    }

    public class ModelMeshPart
    {
        public Effect Effect { get; }
        public IndexBuffer IndexBuffer { get; }
        public VertexBuffer VertexBuffer { get; }
        public int VertexOffset { get; }
        public int NumVertices { get; }
        public int StartIndex { get; }
        public int PrimitiveCount { get; }
    }

    public class ModelMesh
    {
        public List<ModelMeshPart> MeshParts { get; } = new List<ModelMeshPart>();
        public ModelBone ParentBone { get; } = new ModelBone();
    }

    public class Model
    {
        public List<ModelMesh> Meshes { get; } = new List<ModelMesh>();
        public List<ModelBone> Bones { get; } = new List<ModelBone>();

        /// <summary>
        /// Every slot is set to identity whatever the bones are. An XNA model multiplies each
        /// bone's transform by its parents' transforms.
        /// </summary>
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            for (int i = 0; i < destinationBoneTransforms.Length; i++)
                destinationBoneTransforms[i] = Matrix.Identity;
        }
    }
}
