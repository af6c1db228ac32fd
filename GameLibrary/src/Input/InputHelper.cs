using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary.Input
{
    /// <summary>
    /// Owns the player's combined input, and flies the free camera used while the scene editor
    /// is open.
    /// </summary>
    public class InputHelper
    {
        /// <summary>
        /// Radians per second at full turn or look, the same rate the player turns at 60 frames
        /// per second.
        /// </summary>
        private const float TurnSpeed = 1.5f;

        private float speed;
        private Vector3 position;
        private float yaw;
        private float pitch;

        public CompositeInputSource _InputSources { get; private set; }

        /// <summary>
        /// The free camera starts at startPosition, with startRotation.X as its pitch and
        /// startRotation.Y as its yaw, and flies at speed units per second.
        /// </summary>
        public InputHelper(float speed, Vector3 startPosition, Vector3 startRotation, params InputSource[] sources)
        {
            this.speed = speed;
            position = startPosition;
            pitch = startRotation.X;
            yaw = startRotation.Y;
            _InputSources = new CompositeInputSource(sources);
        }

        public void Update()
        {
            _InputSources.Update();
        }

        /// <summary>
        /// Turns, looks and moves the free camera by this frame's input, and returns its view.
        /// </summary>
        public Matrix GetFreeCameraView(GameTime gameTime)
        {
            float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;

            yaw += -_InputSources.TurnAmount * TurnSpeed * seconds;
            pitch += _InputSources.LookUpDownAmount * TurnSpeed * seconds;

            Matrix rotation = Matrix.CreateFromYawPitchRoll(yaw, pitch, 0);
            Vector3 forward = Vector3.Transform(new Vector3(0, 0, -1), rotation);
            Vector3 right = Vector3.Transform(new Vector3(1, 0, 0), rotation);

            Vector2 move = _InputSources.MoveAmount;
            position += (forward * move.Y + right * move.X) * speed * seconds;

            return Matrix.CreateLookAt(position, position + forward, Vector3.Up);
        }
    }
}
