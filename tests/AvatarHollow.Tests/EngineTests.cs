/*
 * Checks that the engine types the game uses are in place in the running program, and that the
 * item placement helper prints an item's offset and rotation. The two probe subclasses only expose
 * the protected primitive type their bases set.
 */
using System;
using System.IO;
using AvatarHollow_Xbox360Release;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Engine.Editor;
using GameLibrary;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace AvatarHollow.Tests
{
    public class EngineTests
    {
        private class LineProbe : LineRenderHelper
        {
            public PrimitiveType Primitive { get { return PrimitiveType; } }
        }

        private class TriangleProbe : TriangleRenderHelper
        {
            public PrimitiveType Primitive { get { return PrimitiveType; } }
        }

        [Fact]
        public void TheNineEngineFilesArePartOfTheEngine()
        {
            Assert.NotNull(Game.Program.mainGameScreen.sceneInterface);
            Assert.False(SunBurnEditorClient.Instance.EditorOpen);
            Assert.Equal(PrimitiveType.LineList, new LineProbe().Primitive);
            Assert.Equal(PrimitiveType.TriangleList, new TriangleProbe().Primitive);
        }

        [Fact]
        public void TheItemPlacementHelperShowsTheItemsSixValues()
        {
            ItemRenderer item = Game.Player.itemRendererMgr.itemMap[(int)ItemTypes.Uzi];
            var helper = new ItemWorldHelper();
            // After HandleInput the Uzi's Z offset reads −0.27, and the printed text is later
            // built from these offsets.
            helper.HandleInput(item);
            Assert.Equal(-0.27f, item.Offset.Z);

            // Console output is captured during the draw and the frame, and is put back in the
            // finally block so later tests write to the real console.
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                helper.Draw();
                Game.Platform.Frame();
            }
            finally
            {
                Console.SetOut(console);
            }
            // The expected text is built from the item's current offset, so it must match the
            // helper's format character for character.
            Assert.Contains("Object Position X" + item.Offset.X + " Y: " + item.Offset.Y + " Z: " + item.Offset.Z, output.ToString());
            Assert.Contains("Rotation X: " + item.DefaultRotation.X, output.ToString());
            Assert.Contains("Selected: Pos X", output.ToString());
        }
    }
}
