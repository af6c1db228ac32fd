namespace GameLibrary {
	using System;
	using System.Collections.Generic;
	using BraveTo.SunBurn.Framework.Core;
	using BraveTo.SunBurn.Framework.Primitives;
	using BraveTo.SunBurn.Framework.Graphics.Sprites;
	using BraveTo.SunBurn.Framework.Graphics.Textures;
	using BraveTo.SunBurn.Framework.Content;
	using System.Diagnostics;

	/// <summary>
	/// The screen manager is a component which manages one or more GameScreen
	/// instances. It maintains a stack of screens, calls their update and draw
	/// methods at the appropriate times, and automatically routes input to the
	/// topmost active screen.
	/// </summary>
	public class ScreenManager : GameScreen{
		/*----------------- fields -----------------*/
		/// <summary>
		/// A default SpriteBatch shared by all the screens. This saves
		/// each screen having to bother creating their own local instance.
		/// </summary>
		SpriteBatch spriteBatch;

		//Title Logo shared by all levels.
		public static Texture2D		gameLogo;
		/// <summary>
		/// Set in LoadContent to half the logo size, so the logo is drawn centred on logoPostion.
		/// </summary>
		public static Vector2		logoOrigin;

		public static Vector2 logoScale = new Vector2(0.85f, 0.85f);
		/// <summary>
		/// Horizontally centred on the screen, 150 pixels from the top.
		/// </summary>
		public static Vector2 logoPostion = new Vector2(GameProperties.ScreenCenterPoint.X, 150);


		//BG image
		public static Texture2D		menuBG;
		public static Vector2		screenBGOrigin;

		public static Vector2 screenBGPosition = new Vector2(GameProperties.ScreenCenterPoint.X, 440);


		/// <summary>
		/// A flag indicating whether the Initialize method has been called.
		/// </summary>
		bool isInitialized;

		//Flag for tracing screens
		bool traceEnabled;
		/*------------------------------------------*/

		#region Properties

		/// <summary>
		/// Gets the SpriteBatch.
		/// </summary>
		public SpriteBatch SpriteBatch{
			get { 
				return spriteBatch; 
			}
		}

		/// <summary>
		/// If TraceEnabled is true, records screen names over time.
		/// </summary>
		public bool TraceEnabled
		{
		    get { return traceEnabled; }
		    set { traceEnabled = value; }
		}


		#endregion

		//A list of screens (render files)
		List<UIScreen> screens				= new List<UIScreen>();

		//A list of screens to update (order is determined)
		List<UIScreen> screensToUpdate		= new List<UIScreen>();


		/// <summary>
		/// Constructs a new screen manager component.
		/// </summary>
		public ScreenManager(){
		}


		/// <summary>
		/// Initializes the screen manager component.
		/// </summary>
		public void Initialize(){
			isInitialized = true;
		}


		/// <summary>
		/// Load your graphics content.
		/// </summary>
		public override void LoadContent(){
			ContentDatabase database	= BaseGameProgram.Instance.ContentDatabase;

			// Create a new instance of the default SpriteBatch
			spriteBatch		= new SpriteBatch();

			//Load up main menu log
			gameLogo		= database.Load<Texture2D>("UI\\Logo");
			// Integer division, so an odd width such as 301 gives an origin X of 150.
			logoOrigin		= new Vector2(ScreenManager.gameLogo.Width / 2, ScreenManager.gameLogo.Height / 2);

			//Load up main menu bg
			menuBG			= database.Load<Texture2D>("UI\\Menu\\MenuBG");

			//Load up any game screens
			foreach(UIScreen screen in screens){
				// Screens added before LoadContent are loaded here; screens added afterwards load
				// in AddScreen once isInitialized is set.
				screen.LoadContent();
			}
		}


		/// <summary>
		/// Unload your graphics content.
		/// </summary>
		public override void UnloadContent(){
			//Unload all loaded screens
			foreach(UIScreen screen in screens){
				screen.UnloadContent();
			}
		}

		/// <summary>
		/// Allows each screen to run logic.
		/// </summary>
		public override void Update(GameTime gameTime){
			//Update UI input device last state
			UI_InputManager.Update(gameTime);

			//Update network (out side of the screens)
			BaseGameProgram.Instance.UpdateNetwork(gameTime);

			// Make a copy of the master screen list, to avoid confusion if
			// the process of updating one screen adds or removes others.
			screensToUpdate.Clear();
			// The snapshot lets a screen add or remove screens during its own update without
			// disturbing this pass.
			foreach(UIScreen screen in screens){
				screensToUpdate.Add(screen);
			}


			// Input is only offered while the game is active, and then only to the first active
			// screen found; after it, another screen has the focus.
			bool	otherScreenHasFocus	= !BaseGameProgram.Instance.GameIsActive;
			bool	coveredByOtherScreen	= false;

			// Loop as long as there are screens waiting to be updated.
			while(screensToUpdate.Count > 0){
				// Pop the topmost screen off the waiting list.
				UIScreen screen = screensToUpdate[screensToUpdate.Count - 1];

				// Screens are taken from the end of the list, so the last added, topmost screen
				// updates first.
				screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

				// Update the screen.
				screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

				//Update order depends on how the screen stacks
				if(screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active){
					// If this is the first active screen we came across,
					// give it a chance to handle input.
					if(!otherScreenHasFocus){
						// Setting otherScreenHasFocus after handling input keeps lower screens from
						// also reading input this frame.
						screen.HandleInput();
						otherScreenHasFocus = true;
					}

					// If this is an active non-popup, inform any subsequent
					// screens that they are covered by it.
					if (!screen.IsPopup){
						// Popups leave coveredByOtherScreen unchanged, so screens beneath a popup
						// still update as uncovered.
						coveredByOtherScreen = true;
					}
				}
			}

			// Trace screens (for debugging)
			if(traceEnabled)
				TraceScreens();
		}

		/// <summary>
		/// Helper collects the names of the current screens, for debugging.
		/// </summary>
		void TraceScreens(){
			// The names are collected but not used further here.
			List<string> screenNames = new List<string>();

			foreach(UIScreen screen in screens)
				screenNames.Add(screen.GetType().Name);

		}


		/// <summary>
		/// Tells each screen to draw itself.
		/// </summary>
		public override void Draw(GameTime gameTime){
			// Clear the black backbuffer for a new frame
			Platform.Instance.GraphicsDevice.Clear(Color.TransparentBlack);
			//Draw bg first
			spriteBatch.Begin(SpriteSortMode.Deferred);

			//Draw screen background
			spriteBatch.Draw(ScreenManager.menuBG, Vector2.Zero, Color.White);

			// The background batch is ended before screens draw, so each screen can open its own
			// batch.
			spriteBatch.End();

			// Stores whether the logo should be drawn (the last visible screen decides).
			bool drawLogo = true;

			// Screens draw in list order, bottom first, so later screens appear on top.
			foreach(UIScreen screen in screens){
				if(screen.ScreenState == ScreenState.Hidden)
					continue;
				// Draw the screen
				screen.Draw(gameTime);

				//Set draw logo flag (last screen determines action)
				drawLogo = screen.DrawGameLogo;
			}

			//Draw screens logo
			spriteBatch.Begin(SpriteSortMode.Deferred);
			// The logo goes in a separate batch after all screens so it sits above them.
			if(drawLogo){
				 // Draw game logo
				spriteBatch.Draw(ScreenManager.gameLogo, ScreenManager.logoPostion, ScreenManager.logoScale, 0f, ScreenManager.logoOrigin, Color.White);
				 
			}


			spriteBatch.End();
		}



		/*------------------------------ Screen Management Code ------------------------------*/

		/// <summary>
		/// Adds a new screen to the screen manager.
		/// </summary>
		public void AddScreen(UIScreen screen){
			// The screen is wired to this manager before LoadContent, in case loading needs it.
			screen.ScreenManager = this;
			screen.IsExiting = false;

			// Load content only if the manager has already been initialized
			if(isInitialized){
				screen.LoadContent();
			}
			// The Contains check lets a screen be re-added without a duplicate entry, though its
			// content is still loaded again.
			if (!screens.Contains(screen))
			{
				screens.Add(screen);
			}
		}
		/// <summary>
		/// Just sets up the render file (Does not add it to the list)
		/// </summary>
		/// <param name="screen">The screen to set up.</param>
		public void InitializeScreen(UIScreen screen){
			screen.ScreenManager = this;
			screen.IsExiting = false;

			// Load content only if the manager has already been initialized
			if(isInitialized){
				screen.LoadContent();
			}
		}

		/// <summary>
		/// Adds a new screen to the screen manager. Renders this screen immediately
		/// </summary>
		public void AddScreenImmediate(UIScreen screen){
			// Only appends the screen: no owner is set, no content is loaded, and duplicates are
			// not checked.
			screens.Add(screen);
		}


		/// <summary>
		/// Removes a screen from the screen manager. You should normally
		/// use GameScreen.ExitScreen instead of calling this directly, so
		/// the screen can gradually transition off rather than just being
		/// instantly removed.
		/// </summary>
		public void RemoveScreen(UIScreen screen){
			// If we have a graphics device, tell the screen to unload content.
			if(isInitialized)
				screen.UnloadContent();

			screens.Remove(screen);
			// Also removed from the update snapshot so a screen removed mid-update is not updated
			// later in the same pass.
			screensToUpdate.Remove(screen);
		}

		/// <summary>
		/// Removes all current screens
		/// </summary>
		public void RemoveAllScreens(){
			// Unlike RemoveScreen, this does not unload the screens' content.
			screens.Clear();
			screensToUpdate.Clear();
		}


		/// <summary>
		/// Expose an array holding all the screens. We return a copy rather
		/// than the real master list, because screens should only ever be added
		/// or removed using the AddScreen and RemoveScreen methods.
		/// </summary>
		public UIScreen[] GetScreens(){
			// A copy, so changes to the returned array do not alter the screen list.
			return screens.ToArray();
		}

		/*------------------------------------------------------------------------------------*/
	}
}
