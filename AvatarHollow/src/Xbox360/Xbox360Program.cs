/*
 * Xbox 360 entry point and program class that runs the game on an XNA platform and adds
 * avatar-specific setup to the shared BaseGameProgram. It picks low-detail rendering settings and
 * a 1280 by 720 back buffer, loads content on a second thread, fills the avatar clip cache before
 * creating the local AvatarPlayer, and attaches the signed-in gamer who pressed Start to that
 * player.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Driver.Xna;
using BraveTo.SunBurn.Framework.Graphics;
using GameLibrary;
using AvatarHollow_Xbox360Release;

namespace Xbox360
{
	public class Xbox360Program : BaseGameProgram
	{
		private IServiceProvider Services = null;
		private int[] cores = new int[] { 3, 5 };
		
		public Xbox360Program()
		{
		}
		
		static void Main()
		{
			using (Platform platform = new XNAPlatform(GraphicsProfile.Any))
			{
				// Runs the game loop with this program type; the using block disposes the platform
				// when the loop returns.
				platform.RunAsGameLoop.Run<Xbox360Program>();
			}
		}
		
		public override SystemPreferences GetSystemPreferences()
		{
			SystemPreferences preferences = new SystemPreferences();
			preferences.EffectDetail = DetailPreference.Low;
			preferences.LightingDetail = DetailPreference.Low;
			preferences.ShadowDetail = DetailPreference.Low;
			preferences.ShadowQuality = 0.5f;
			preferences.PostProcessingDetail = DetailPreference.Low;
			preferences.TextureSampling = SamplingPreference.Trilinear;
			preferences.MaxAnisotropy = 4;
			return preferences;
		}
		
		public override void OnInitializeSceneInterface(SceneInterface sceneInterface)
		{
			base.SceneInterface = sceneInterface;
		}
		
		public override void LoadingThreadEnded()
		{
			mainGameScreen.enemyManager = new AvatarEnemyManager();
		}
		
		public override void StartLoadingThread()
		{
			base.StartLoadingThread();
			// Content loading runs on a separate thread started after the base setup.
			Thread loadingThread = new Thread(new ThreadStart(this.LoadContent));
			loadingThread.Start();
		}
		
		public override void threadSleep()
		{
			// Blocks the calling thread for 11 seconds.
			Thread.Sleep(11000);
		}
		
		protected override void LoadContent()
		{
			// The loading thread is pinned to hardware thread 3 before loading starts.
			Thread.CurrentThread.SetProcessorAffinity(3);
			base.LoadContent();
		}
		
		public override void OnPreparePresentationParameters(PresentationParameters parameters)
		{
			parameters.BackBufferWidth = 1280;
			parameters.BackBufferHeight = 720;
		}
		
		public override void OnPlatformInitializationComplete()
		{
			base.OnPlatformInitializationComplete();
			// The clip cache must be filled before the player loads content, since
			// AvatarPlayer.LoadContent builds its animations from it.
			AvatarUtil.LoadContent();
			player = new AvatarPlayer();
			player.LoadContent(true);
		}
		
		public override void OnPlayerStartPressComplete(PlayerIndex playerIndex)
		{
			// Only the signed-in gamer on the controller that pressed Start is attached to the
			// single local player, which then starts its avatar and profile requests.
			foreach (SignedInGamer gamer in gamers.Values)
			{
				if (gamer.PlayerIndex == playerIndex)
				{
					AvatarPlayer avatarPlayer = (AvatarPlayer)player;
					avatarPlayer.gamer = gamer;
					avatarPlayer.LoadAvatar(gamer);
				}
			}
			// The player is then registered under its gamertag, replacing any entry with the same
			// tag.
			players[player.gamer.Gamertag] = player;
			base.OnPlayerStartPressComplete(playerIndex);
		}
		
		public override Player CreatePlayer()
		{
			return new AvatarPlayer();
		}
	}
}
