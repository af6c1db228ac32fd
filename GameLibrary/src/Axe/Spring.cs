/*
 * Steps a one-dimensional damped spring. Each Update adds stiffness times the offset from Rest,
 * less damping times velocity, to velocity, then moves position by the new velocity; both steps
 * are scaled by elapsed seconds.
 */
using BraveTo.SunBurn.Framework.Core;

namespace GameLibrary.Axe
{
    public class Spring
    {
        private float stiffness = -10;
        private float damping = 1.2f;
        private float rest = 0;

        private float velocity = 0;
        private float position = 0;

        public Spring() { }

        public Spring(float stiffness, float damping)
        {
            this.stiffness = stiffness;
            this.damping = damping;
        }
        
        public void Update(GameTime gameTime)
        {
            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // With the defaults, position 1 and velocity 0, a 0.1 s frame gives velocity -1 and
            // position 0.9; stiffness must be negative to pull back toward Rest.
            this.velocity += (stiffness * (position - rest) - damping * velocity) * time;
            position += velocity * time;
        }

        public float Stiffness
        {
            get { return stiffness; }
            set { stiffness = value; }
        }

        public float Damping
        {
            get { return damping; }
            set { damping = value; }
        }

        public float Rest
        {
            get { return rest; }
            set { rest = value; }
        }

        public float Position
        {
            get { return position; }
            set { position = value; }
        }

        public float Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }
    }
}
