/*
 * Draws a gamer's avatar as a player in the SunBurn scene by driving an XNA AvatarRenderer,
 * converting SunBurn matrices, vectors and lighting into XNA types every Draw. Each player owns a
 * dictionary of animation objects keyed by the AnimationType value as int; Update or UpdateRemote
 * advances the current one, and PlayAnimation rewinds and switches it. After each avatar draw, the
 * skeleton is rebuilt in world space and EyeOffset is taken from one bone. LoadContent must run
 * before Update or Draw, and LoadAvatar starts the asynchronous requests that create the renderer
 * and the profile picture texture.
 */
namespace AvatarHollow_Xbox360Release
{
	using System;
	using System.Collections.Generic;
	using Microsoft.Xna.Framework.GamerServices;
    using BraveTo.SunBurn.Framework.Core;
    using BraveTo.SunBurn.Framework.Graphics;
    using BraveTo.SunBurn.Engine.Lights;
    using BraveTo.SunBurn.Framework.Primitives;
	using GameLibrary;
	using Matrix = Microsoft.Xna.Framework.Matrix;
	using Vector3 = Microsoft.Xna.Framework.Vector3;
	using BraveTo.SunBurn.Engine.Core;

	public class AvatarPlayer : Player
	{
		private static Microsoft.Xna.Framework.Vector3 UP = new Microsoft.Xna.Framework.Vector3(0,1,0);

		/// <summary>
		/// XNA copies of the world, view and projection matrices, refreshed at the start of each
		/// Draw; projectionXNA also seeds a renderer created later in LoadAvatarDescription.
		/// </summary>
		Matrix worldXNA, viewXNA, projectionXNA;
		
		private Microsoft.Xna.Framework.Vector3 xnaAmbientColor;
		private Microsoft.Xna.Framework.Vector3 xnaDiffuseColor;
		private Microsoft.Xna.Framework.Vector3 xnaLightDirection;
		private Microsoft.Xna.Framework.Vector3 xnaPosition;
		
		/** 
		 * Animations
		 */
		private Dictionary<int, IAvatarAnimation> animations;

		public AvatarPlayer()
		{
			// The base-class flag calculateEyePosition is cleared here; this class sets EyeOffset
			// itself in BonesToWorldSpace.
			calculateEyePosition = false;
			xnaAmbientColor = new Vector3();
			xnaDiffuseColor = new Vector3();
			xnaLightDirection = new Vector3();
			xnaPosition = new Vector3();
		}

		 
		public override void LoadContent(bool loadGrenade)
		{
			base.LoadContent(true);
			// BonesToWorldSpace writes indices 0 to 70, so 71 slots are seeded with identity and
			// hold defined values before the first Draw.
			bonesWorldSpace = new List<Matrix>(71);
			
			for (int i = 0; i < 71; i++)
				bonesWorldSpace.Add(Matrix.Identity);
			
			worldXNA = Matrix.Identity;
			
			// Each player gets its own animation objects, so playback positions are not shared;
			// AvatarUtil.LoadContent must already have filled the clip cache.
			animations = AvatarUtil.CreateAnimationData();
		}

		public override void UpdateRemote(GameTime gameTime)
		{
			base.UpdateRemote(gameTime);
			// Remote players, and local players in Update, loop only walking and idle; every other
			// clip, the death included, holds its last pose.
			bool loop = currentAnimationType == AnimationType.RunningGeneric || currentAnimationType == AnimationType.Idle;
			// Only keys present in the dictionary from AvatarUtil.CreateAnimationData can be
			// current; any other AnimationType makes this lookup throw.
			animations[(int)currentAnimationType].Update(gameTime.ElapsedGameTime, loop);
		}	
		

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			// Local players loop the melee walk where remote players loop the run.
			bool loop = currentAnimationType == AnimationType.WeaponWalking || currentAnimationType == AnimationType.Idle;
			animations[(int)currentAnimationType].Update(gameTime.ElapsedGameTime, loop);
		}	
    	
		public override void DrawAfterRendering(GameTime gameTime, BraveTo.SunBurn.Framework.Primitives.Matrix view, BraveTo.SunBurn.Framework.Primitives.Matrix projection)
		{
			// The item renderer is picked by using currentItem, cast to int, as the key into
			// itemMap.
			ItemRenderer itemRenderer = itemRendererMgr.itemMap[(int) currentItem];
			itemRenderer.DrawAfterRendering(gameTime, view, projection, this);
		}
			
		public override void Draw(GameTime gameTime, BraveTo.SunBurn.Framework.Primitives.Matrix cameraView, BraveTo.SunBurn.Framework.Primitives.Matrix cameraProjection)
		{
			XnaMathUtil.toXnaMatrix(cameraView, ref viewXNA);
			XnaMathUtil.toXnaMatrix(cameraProjection, ref projectionXNA);
			XnaMathUtil.toXnaMatrix(World, ref worldXNA);
			
			CompositeLighting lighting;
			
			// For remote players the world matrix converted above is replaced by one rebuilt from
			// Position and Yaw alone, with unit scale and no pitch or roll.
			if(isRemote){
				XnaMathUtil.toXnaVector3(Position, ref xnaPosition);
				worldXNA = Matrix.CreateScale(1) *
					Matrix.CreateFromYawPitchRoll(Yaw, 0, 0 )*
						Matrix.CreateTranslation(xnaPosition);
			}
			// Lighting is sampled at the collision bounds and is needed even without an avatar
			// renderer, because the held item is drawn with it below.
			lighting = ((ILightQuery)GameLibrary.BaseGameProgram.Instance.SceneInterface.LightManager).
				GetCompositeLighting(collisionBounds, 0.0f, (LightingType)1); 
			
			// avatarRenderer stays null until the asynchronous avatar description arrives and is
			// valid; until then only the item is drawn.
			if(avatarRenderer != null)
			{
				
				XnaMathUtil.toXnaVector3(lighting.AmbientColor, ref xnaAmbientColor);
				XnaMathUtil.toXnaVector3(lighting.DiffuseColor, ref xnaDiffuseColor);
				XnaMathUtil.toXnaVector3(lighting.Direction, ref xnaLightDirection);
				avatarRenderer.World = worldXNA;
				avatarRenderer.Projection = projectionXNA;
				avatarRenderer.View = viewXNA;
				avatarRenderer.AmbientLightColor = xnaAmbientColor;
				avatarRenderer.LightColor = xnaDiffuseColor;
				avatarRenderer.LightDirection = xnaLightDirection;
				avatarRenderer.Draw(animations[(int)currentAnimationType]);
				// Bone matrices are recomputed after the avatar draw, using the animation's
				// current transforms and the World just set on the renderer.
				BonesToWorldSpace();
			}
			itemRendererMgr.Draw(gameTime, lighting, this, cameraView, cameraProjection);
		}

		public override void PlayAnimation(AnimationType animation)
		{
			// Rewinding before switching makes a clip restart from zero each time it is played,
			// even if it ran before.
			getAnimations()[(int)animation].CurrentPosition = new TimeSpan();
			currentAnimationType = animation;
		}

		public Dictionary<int, IAvatarAnimation> getAnimations()
		{
			// Built lazily so PlayAnimation and getCurrentAnimation work even if LoadContent has
			// not run yet.
			if(animations == null){
				animations = AvatarUtil.CreateAnimationData();
			}
			return animations;
		}

		public IAvatarAnimation getCurrentAnimation()
		{
			return getAnimations()[(int)currentAnimationType];
		}

		public void BonesToWorldSpace()
		{
			if(avatarRenderer != null)
			{
				// Bind pose and parent data are read only once the renderer reports Ready; before
				// that EyeOffset keeps its previous value.
				if(avatarRenderer.State == AvatarRendererState.Ready)
				{
					BonesToWorldSpace(avatarRenderer, getCurrentAnimation(), this.bonesWorldSpace);

					// Index 14 is read as the eye bone; EyeOffset is its world position minus
					// Position, so a bone at (1, 1.6, 2) with Position (1, 0, 2) gives (0, 1.6,
					// 0).
					Vector3 eyeBonePosition = bonesWorldSpace[14].Translation;
					EyeOffset.X = eyeBonePosition.X - Position.X;
					EyeOffset.Y = eyeBonePosition.Y - Position.Y;
					EyeOffset.Z = eyeBonePosition.Z - Position.Z;
				}
			}
		}
		
		/// <summary>
		/// Writes world matrices into boneToUpdate for indices 0 to 70; the list must already hold
		/// 71 entries.
		/// </summary>
		private void BonesToWorldSpace(AvatarRenderer renderer, IAvatarAnimation animation, List< Matrix > boneToUpdate) {
	
	        IList< Matrix > bindPose = renderer.BindPose;
	        IList< Matrix > animationTransforms = animation.BoneTransforms;
			// Each bone's world matrix is animation transform times bind pose times its parent's
			// world matrix, and root bones (parent -1) use the renderer's World. Bones are visited
			// in index order, so a parent's entry holds this frame's value only when its index is
			// below the child's.
			IList<int> parentBones = renderer.ParentBones;

	        // For each bone
	        for (int i = 0; i < 71; i++) {

	            // Get the bone's parent world matrix
	            Matrix parentWorld = (parentBones[i] != -1) ?
								 boneToUpdate[parentBones[i]]:renderer.World;

 	            // Transform the bone matrix to world space
				boneToUpdate[i] = Matrix.Multiply(Matrix.Multiply(animationTransforms[i],bindPose[i]), parentWorld);	        
			}
	    }

		#region AvatarRetrieval
		/// <summary>
		/// Callback for BeginGetFromGamer; it runs when the description request completes, and an
		/// invalid description leaves avatarRenderer null so no avatar is drawn.
		/// </summary>
		void LoadAvatarDescription(IAsyncResult result)
		{
			avatarDescription = AvatarDescription.EndGetFromGamer(result);
			
			if (avatarDescription.IsValid) {
				// Create a renderer and set its projection matrix.
				avatarRenderer  = new AvatarRenderer(avatarDescription);
				// projectionXNA holds the value from the most recent Draw, or the default if none
				// has run; Draw overwrites it every frame anyway.
				avatarRenderer.Projection = projectionXNA;
			}
		}
		
		public void LoadAvatar(Gamer gamer)
		{
			// Kick off an asynchronous load of the avatar description.
			AvatarDescription.BeginGetFromGamer(gamer, LoadAvatarDescription, null);
			// The gamer is passed as async state so EndGetProfile can recover it to finish the
			// request; the two requests run independently and may complete in either order.
			gamer.BeginGetProfile(this.EndGetProfile ,gamer);
		}


		public override void EndGetProfile(IAsyncResult result)
		{
			try
			{
				// The native XNA device is needed to decode the picture stream with
				// Texture2D.FromStream.
				Microsoft.Xna.Framework.Graphics.GraphicsDevice device = ((BraveTo.SunBurn.Framework.Driver.Xna.Graphics.XNAGraphicsDevice)Platform.Instance.GraphicsDevice).NativeObject;
				profile = (result.AsyncState as Gamer).EndGetProfile(result);
				using System.IO.Stream picture = profile.GetGamerPicture();
				using Microsoft.Xna.Framework.Graphics.Texture2D texture = Microsoft.Xna.Framework.Graphics.Texture2D.FromStream( device, picture );
				// The SunBurn texture matches the picture's size; pixels are then copied one by
				// one, passing only the R, G and B channels.
				profileImage = Platform.Instance.GraphicsDevice.CreateTexture2D(texture.Width, texture.Height, false, false, BraveTo.SunBurn.Framework.Graphics.Textures.SurfaceFormat.Color, true);
				int numPixels = texture.Width * texture.Height;
				Microsoft.Xna.Framework.Color[] colors = new Microsoft.Xna.Framework.Color[numPixels];
				texture.GetData<Microsoft.Xna.Framework.Color>(colors);
				Color[] sColors = new Color[numPixels];
				for(int i = 0; i < colors.Length; ++i )
					sColors[i] = new Color(colors[i].R, colors[i].G, colors[i].B);
				
				profileImage.SetData<Color>( sColors );
			}
			catch(Exception e)
			{
				// Any failure in fetching or converting the picture is logged and sends the game
				// back to the start screen.
				Console.WriteLine(e);
				GameLibrary.BaseGameProgram.Instance.ResetToStartScreen();
			}
			
		}
		#endregion
	}
}
