using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary.Input
{
    /// <summary>
    /// One device's view of the player controls. Update reads the device and sets the values
    /// for this frame.
    /// </summary>
    public abstract class InputSource
    {
        /// <summary>
        /// X strafes (positive is right), Y walks (positive is forward), each in [-1, 1].
        /// </summary>
        public Vector2 MoveAmount { get; set; }

        /// <summary>
        /// Positive turns right.
        /// </summary>
        public float TurnAmount { get; set; }

        /// <summary>
        /// Positive looks up.
        /// </summary>
        public float LookUpDownAmount { get; set; }

        public bool Jump { get; set; }
        public bool UseItem { get; set; }
        public bool NextItem { get; set; }
        public bool PreviousItem { get; set; }
        public bool Aquire { get; set; }

        public abstract void Update();
    }
}
