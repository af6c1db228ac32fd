/*
 * Keeps a pickup box centred on the owning scene entity and refreshes it from the entity's world
 * translation on every update. It also carries an isEmpty flag that AmmoManager clears.
 */
using BraveTo.SunBurn;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Engine.Components;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;

using Microsoft.Xna.Framework.Input;
#region using Brivenor.Axe
using GameLibrary.Axe;
#endregion

namespace GameLibrary
{
	public class AmmoComponent : BaseComponent<ISceneEntity>
	{
		/// <summary>
		/// AmmoManager only ever clears this flag, on its periodic refill pass.
		/// </summary>
		public bool isEmpty = false;

		/// <summary>
		/// These are offsets from the entity centre. The box is 4 wide and deep but lopsided
		/// vertically, reaching 5 below and 10 above.
		/// </summary>
		private static Vector3 minAquire = new Vector3(-2f, -5f, -2f);
		private static Vector3 maxAquire = new Vector3(2f,  10f, 2f);
		private BoundingBox aquireBounds = new BoundingBox();
		public BoundingBox AquireBounds
		{
			get 
			{
				return aquireBounds;
			}
		}

		public override void OnUpdate(GameTime gametime)
		{
			// The cast requires a movable parent. Example: translation (10,0,4) gives Min (8,-5,2)
			// and Max (12,10,6).
			Vector3 objCenter = ((IMovableObject)ParentObject).World.Translation;
			aquireBounds.Min = (objCenter + minAquire);
			aquireBounds.Max = (objCenter + maxAquire);
			base.OnUpdate(gametime);
		}

	}
}
