/*
 * On-screen tuning aid for the position offset and default rotation of a held item, driven by the
 * first gamepad. HandleInput copies the item's six values into an array, changes the selected one
 * according to the buttons, and writes all six back to the item. Draw prints the array and the
 * selected value's name with the sprite batch, so it shows what the last HandleInput call left.
 */
namespace AvatarHollow_Xbox360Release
{
	using BraveTo.SunBurn.Framework.Graphics.Buffers.Formats;
	using BraveTo.SunBurn.Framework.Graphics.Sprites;
	using GameLibrary;
	using Microsoft.Xna.Framework.Input;
	using BraveTo.SunBurn.Framework.Primitives;
	
	public class ItemWorldHelper
	{
		private Vector2 offsetPos = new Vector2(10,10);
		private Vector2 rotationPos = new Vector2(10,40);
		private Vector2 selectedPos = new Vector2(10,100);

		
	    /// <summary>
	    /// Working copy of the item's three position and three rotation values, indexed by
	    /// selectedOffset and labelled by offsetNames.
	    /// </summary>
	    private float[] offsets = new float[6];
		
		private string[] offsetNames =
			new string[] {"Pos X", "Pos Y", "Pos Z", "Rotation X", "Rotation Y", "Rotation Z"};
		
		private int selectedOffset = 0;
		
		private GamePadState currentGamePadState;
		private GamePadState lastGamePadState;
		private GameLibrary.SpriteBatch spriteBatch = new GameLibrary.SpriteBatch();
		
		public void HandleInput(ItemRenderer item)
		{
			offsets[0] = item.Offset.X;
			offsets[1] = item.Offset.Y;
			offsets[2] = item.Offset.Z;
			offsets[3] = item.DefaultRotation.X;
			offsets[4] = item.DefaultRotation.Y;
			offsets[5] = item.DefaultRotation.Z;
			
			// Keeping the previous state lets a DPad press act once per press instead of every
			// frame.
			lastGamePadState = currentGamePadState;
	        currentGamePadState = GamePad.GetState(Microsoft.Xna.Framework.PlayerIndex.One);
			
			
			
			// The shoulders change the selected value by 0.01 on every frame they are held, so
			// holding for 30 frames moves it by 0.3; left shoulder wins if both are held.
			if (currentGamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
			{
				//change offset of item
				offsets[selectedOffset] += .01f;
			}
			else if(currentGamePadState.Buttons.RightShoulder == ButtonState.Pressed)
			{
				if(selectedOffset == 6)
				{
					if(offsets[selectedOffset] < .2)
						offsets[selectedOffset] -= .001f;
					else
						offsets[selectedOffset] -= .01f;
				}
				else
					offsets[selectedOffset] -= .01f;
								
			}else if(currentGamePadState.DPad.Up == ButtonState.Pressed && lastGamePadState.DPad.Up != ButtonState.Pressed)
			{
				selectedOffset++;
				// Selection wraps from the sixth value, index 5, back to 0.
				if(selectedOffset == offsets.Length)
					selectedOffset = 0;
			}
			
			// Values are written back on every call, even when no button changed them.
			item.Offset.X = offsets[0];
			item.Offset.Y = offsets[1];
			item.Offset.Z = offsets[2];
			
			item.DefaultRotation.X = offsets[3];
			item.DefaultRotation.Y = offsets[4];
			item.DefaultRotation.Z = offsets[5];
	            
		}
		
		public void Draw()
		{
		
			// Before any HandleInput call the printed values are all zero and the selection is Pos
			// X.
			spriteBatch.Begin(SpriteSortMode.Deferred);
				
			spriteBatch.DrawText(Fonts.Orion24, "Object Position X" + offsets[0] + " Y: " + offsets[1] + " Z: " + offsets[2], offsetPos, Color.White);
			spriteBatch.DrawText(Fonts.Orion24, "Rotation X: " + offsets[3] + " Y: " + offsets[4] + " Z: " + offsets[5], rotationPos, Color.White);
			
			spriteBatch.DrawText(Fonts.Orion24, "Selected: " + offsetNames[selectedOffset],selectedPos, Color.White);
		
			spriteBatch.End();
		}
		
	}
}
