/*
 * Periodically scans the scene's entities and marks any AmmoComponent flagged empty as full again,
 * so ammo boxes refill each time the tween period completes.
 */
using System.Collections.Generic;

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
	public class AmmoManager
	{
		/// <summary>
		/// This list is reused as the output of FindFast on every refill pass.
		/// </summary>
		List<SceneEntity> sceneObjects = new List<SceneEntity>();
		private Tween addAmmoBoxTween = new Tween(0f, 1f, 240f);
		public void Update(GameTime gameTime)
		{
			addAmmoBoxTween.Update(gameTime);
			if (addAmmoBoxTween.IsComplete())
			{
				// The tween is reset before the scan, so the next period starts counting right
				// away.
				addAmmoBoxTween.Reset();
				BaseGameProgram.Instance.SceneInterface.ObjectManager.
					FindFast(sceneObjects);
				if (sceneObjects != null)
				{
					AmmoComponent ammoComponent;
					foreach (SceneEntity objEnt in sceneObjects)
					{
						ammoComponent = objEnt.Components.GetComponent<AmmoComponent>(false);
						// Entities without an AmmoComponent give null and are skipped.
						if (ammoComponent != null)
						{
							if (ammoComponent.isEmpty)
							{
								ammoComponent.isEmpty = false;
							}
						}
					}
				}
			}
		}
	}
}
