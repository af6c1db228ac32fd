namespace GameLibrary {
	using BraveTo.SunBurn.Framework.Core;
	using BraveTo.SunBurn.Framework.Models;
	using BraveTo.SunBurn.Framework.Primitives;
	using BraveTo.SunBurn.Engine.Core;
	using BraveTo.SunBurn.Framework.Graphics;
	using BraveTo.SunBurn.Framework.Graphics.Effects;

	/// <summary>
	/// A replacement skybox vs the sunburn one
	/// </summary>
	public class Skybox{
		protected Model skybox;
		protected Matrix skyboxWorld = Matrix.Identity;

		public virtual void LoadContent(){
			skybox			= BaseGameProgram.Instance.ContentDatabase.Load<Model>("Skybox/skybox");
			// Translation is applied before the rotations, so the -5 Z offset is rotated too;
			// the first rotation is -90 degrees about X.
			skyboxWorld		= Matrix.CreateTranslation(new Vector3(0, 0, -5)) * Matrix.CreateRotationX(-MathHelper.PiOver2) * Matrix.CreateRotationY(-2.670354f);
		}


		public virtual void RenderSky(ISceneState scenestate){
			GraphicsDevice device	= Platform.Instance.GraphicsDevice;

			//clear to black if no skybox is present
			if(skybox == null){
				// Without a skybox, colour, depth and stencil are all cleared so the frame still
				// begins empty.
				device.Clear(ClearOptions.Target | ClearOptions.Stencil | ClearOptions.DepthBuffer, Color.Black, 1, 0);
				return;
			}

			//clear z to max depth for empty render targets
			device.Clear(ClearOptions.DepthBuffer | ClearOptions.Stencil, Color.Black, 1, 0);

			device.BlendState        = BlendState.Opaque;

			// Depth is neither tested nor written, so the sky draws behind everything rendered
			// afterwards.
			device.DepthStencilState = DepthStencilState.None;

			device.RasterizerState   = RasterizerState.CullCounterClockwise;

			device.SetSamplerState(SamplerState.AnisotropicClamp, 0);

			// Samplers 1 to 7 get the same state as sampler 0.
			for(int i = 1; i < 8; i++)
				device.SetSamplerState(SamplerState.AnisotropicClamp, i);

			Matrix view				= scenestate.View;
			// The view translation is removed so the sky moves with the camera's rotation but
			// never its position.
			view.Translation		= Vector3.Zero;

			foreach(ModelMesh mesh in skybox.Meshes) 
				foreach(ModelMeshPart meshPart in mesh.MeshParts){
					var effect = meshPart.Effect as DefaultEffect;
					// Mesh parts without a DefaultEffect are skipped and not drawn.
					if(effect == null)
						continue;

					effect.DirectionalLightEnabled	= false;
					effect.DiffuseColor				= new Vector3(1, 1, 1);//Set Skybox Color

					effect.View						= view;

					effect.World					= skyboxWorld;

					effect.Projection				= scenestate.Projection;

					effect.Apply();

					device.SetBuffers(meshPart.IndexBuffer, meshPart.VertexBuffer, meshPart.VertexOffset);

					device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, meshPart.NumVertices, meshPart.StartIndex, meshPart.PrimitiveCount);

				}

			// Restores default depth testing for the scene drawn after the sky.
			device.DepthStencilState = DepthStencilState.Default;
		}
	}
}
