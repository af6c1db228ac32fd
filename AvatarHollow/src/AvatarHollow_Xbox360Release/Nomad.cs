namespace AvatarHollow_Xbox360Release
{
	using System;
	using System.Collections.Generic;
	using BraveTo.SunBurn.Framework.Core;
	using BraveTo.SunBurn.Framework.Primitives;
	using GameLibrary;
	using GameLibrary.Axe;
	using GameLibrary.Axe.Audio;
	using Microsoft.Xna.Framework.GamerServices;

	/// <summary>
	/// A nomad of an enemy pack. It roams its pack's detect area; when the local player comes
	/// within its aware box it turns on them, closes in and fires; led out of the pack's retreat
	/// area it goes back to the pack. At zero health it plays its death for deathTween, after which
	/// the pack removes it.
	/// </summary>
	public class Nomad : Enemy
	{
		private static Random rnd = new Random();
		private static Vector3 bodyMin = new Vector3(-0.25f, 0f, -0.25f);
		private static Vector3 bodyMax = new Vector3(0.25f, 1.2f, 0.25f);
		private static Vector3 eyeOffset = new Vector3(0, 1.1f, 0);

		/// <summary>
		/// Units moved per update, a little slower than the player.
		/// </summary>
		private const float WALK_SPEED = 0.04f;
		/// <summary>
		/// A nomad closes in no nearer than this, and stops roaming this near its target.
		/// </summary>
		private const float FIRING_DISTANCE = 6f;
		/// <summary>
		/// A shot starts this far out from the eye, so that after its first step its box no longer
		/// meets the nomad's own body at any bearing.
		/// </summary>
		private const float MUZZLE_DISTANCE = 0.5f;

		private EnemyPackAreaComponent packArea;
		private Vector3 awareMin;
		private Vector3 awareMax;
		private Vector3 roamTarget;
		private bool returning = false;
		private Tween fireTween = new Tween(0f, 1f, 1.5f);

		private AvatarRenderer avatarRenderer;
		private Dictionary<int, IAvatarAnimation> animations;
		private Microsoft.Xna.Framework.Matrix worldXNA, viewXNA, projectionXNA;

		public Nomad(EnemyPackAreaComponent enemyPackArea) : base(enemyPackArea)
		{
			packArea = enemyPackArea;
			// The aware box starts centred on the origin; it is kept centred on the nomad.
			awareMin = awareBox.Min;
			awareMax = awareBox.Max;
			roamTarget = packArea.CenterPosition;
			avatarRenderer = new AvatarRenderer(new AvatarDescription(new byte[Constants.AVATAR_DESCRIPTION_LENGTH]));
			animations = AvatarUtil.CreateEnemyAnimationData();
		}

		public override void hit(int damage)
		{
			if (isDead)
				return;
			health -= damage;
			if (health <= 0)
			{
				health = 0;
				isDead = true;
				deathTween.Reset();
				PlayAnimation(AnimationType.Faint);
			}
		}

		public override void Update(GameTime gameTime)
		{
			animations[(int)currentAnimationType].Update(gameTime.ElapsedGameTime, !isDead);
			if (isDead)
			{
				deathTween.Update(gameTime);
				return;
			}

			Player player = BaseGameProgram.Instance.player;
			fireTween.Update(gameTime);
			PlaceBounds();

			if (!packArea.retreatArea.Intersects(collisionBounds))
			{
				returning = true;
			}

			if (returning)
			{
				returning = !packArea.detectArea.Intersects(collisionBounds);
				MoveTowards(packArea.CenterPosition, 0);
			}
			else if (!player.isDead && awareBox.Intersects(player.collisionBounds))
			{
				if (!MoveTowards(player.Position, FIRING_DISTANCE) && fireTween.IsComplete())
				{
					FireAt(player);
				}
			}
			else if (!MoveTowards(roamTarget, 1f))
			{
				roamTarget = new Vector3(
					XnaMathUtil.rnd(rnd, packArea.detectArea.Min.X, packArea.detectArea.Max.X), Position.Y,
					XnaMathUtil.rnd(rnd, packArea.detectArea.Min.Z, packArea.detectArea.Max.Z));
			}
			PlaceBounds();
		}

		/// <summary>
		/// Centres the body and aware boxes on the nomad; the pack calls it once the nomad is placed.
		/// </summary>
		public void PlaceBounds()
		{
			collisionBounds.Min = Position + bodyMin;
			collisionBounds.Max = Position + bodyMax;
			awareBox.Min = Position + awareMin;
			awareBox.Max = Position + awareMax;
		}

		/// <summary>
		/// Turns to the target and walks on level ground until within the given distance; returns
		/// whether it walked.
		/// </summary>
		private bool MoveTowards(Vector3 target, float distance)
		{
			Vector3 toTarget = new Vector3(target.X - Position.X, 0, target.Z - Position.Z);
			if (toTarget.Length() > 0)
			{
				Yaw = (float)Math.Atan2(-toTarget.X, -toTarget.Z);
			}
			if (toTarget.Length() <= distance)
			{
				if (currentAnimationType == AnimationType.RunningGeneric)
					PlayAnimation(AnimationType.Idle);
				return false;
			}
			Position += Vector3.Normalize(toTarget) * Math.Min(WALK_SPEED, toTarget.Length());
			if (currentAnimationType != AnimationType.RunningGeneric)
				PlayAnimation(AnimationType.RunningGeneric);
			return true;
		}

		/// <summary>
		/// Fires an enemy shot from in front of the nomad's eye at the player's eye.
		/// </summary>
		private void FireAt(Player player)
		{
			fireTween.Reset();
			PlayAnimation(AnimationType.ShootPistol);
			Vector3 eye = Position + eyeOffset;
			Vector3 direction = Vector3.Normalize(player.Position + player.EyeOffset - eye);
			Vector3 muzzle = eye + direction * MUZZLE_DISTANCE;
			Projectile projectile = new Projectile();
			projectile.isPlayerProjectile = false;
			projectile.Create(muzzle.X, muzzle.Y, muzzle.Z, direction.X, direction.Y, direction.Z, 0);
			BaseGameProgram.Instance.mainGameScreen.projectileManager.Add(projectile);
			AudioManager.Play3d(player.Position, Position, GameAudio.PistolShot, GameAudio.Zombie, false);
		}

		private void PlayAnimation(AnimationType animation)
		{
			currentAnimationType = animation;
			animations[(int)animation].CurrentPosition = TimeSpan.Zero;
		}

		public override void Draw(GameTime gameTime, Matrix view, Matrix projection)
		{
			Matrix world = Matrix.CreateFromYawPitchRoll(Yaw, 0, 0) * Matrix.CreateTranslation(Position);
			XnaMathUtil.toXnaMatrix(world, ref worldXNA);
			XnaMathUtil.toXnaMatrix(view, ref viewXNA);
			XnaMathUtil.toXnaMatrix(projection, ref projectionXNA);
			avatarRenderer.World = worldXNA;
			avatarRenderer.View = viewXNA;
			avatarRenderer.Projection = projectionXNA;
			avatarRenderer.Draw(animations[(int)currentAnimationType]);
		}
	}
}
