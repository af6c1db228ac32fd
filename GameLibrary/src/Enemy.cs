/*
 * Defines the animation states and a base enemy holding position, velocity, yaw, health, a death
 * tween, and awareness and collision boxes. Its hit, update and draw hooks are virtual and empty
 * here, for subclasses to fill. EnemyPackAreaComponent drives Update and Draw, and removes an
 * enemy once isDead is set and deathTween reports complete.
 */
using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Engine.Components;

using Microsoft.Xna.Framework.Graphics;
using BraveTo.SunBurn.Framework.Graphics.Effects;

using BoundingBox = BraveTo.SunBurn.Framework.Primitives.BoundingBox;

#region using Brivenor.Axe
using GameLibrary.Axe;
#endregion

namespace GameLibrary
{
	public enum AnimationType
	{
		Idle,
		Faint,
		WeaponUp,
		WeaponDown,
		WeaponWalking,
		ThrowGrenade,
		ShootPistol,
		ShootUzi,
		ShootRifle,
		ShootBazooka,
		RunningGeneric,
		AnyDown,
		AnyUp,
		Jump,
	}

	public class Enemy
	{
		private static Vector3 awareMin = new Vector3(-20f, -10f, -20f);
		private static Vector3 awareMax = new Vector3(20f, 10f, 20f);

		public AnimationType currentAnimationType = AnimationType.RunningGeneric;
		/// <summary>
		/// Both boxes start as the same 40x20x40 box about the origin, and nothing here moves them
		/// with Position.
		/// </summary>
		public BoundingBox awareBox = new BoundingBox(awareMin, awareMax);
		public BoundingBox collisionBounds = new BoundingBox(awareMin, awareMax);

		public Vector3 Position = new Vector3();
		public Vector3 Velocity = new Vector3();
		public float Yaw = 0f;
		public bool isDead = false;
		public bool isActive = true;
		public Tween deathTween = new Tween(0f, 1f, 8f);
		public int health = 100;

		public Enemy(EnemyPackAreaComponent enemyPackArea)
		{
		}

		public virtual void hit(int damage)
		{
		}

		public virtual void Update(GameTime gameTime)
		{
		}

		public virtual void Draw(GameTime gameTime, Matrix view, 
			Matrix projection)
		{

		}
	}
}
