using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rainbow_Runner
{
    /// <summary>
    /// Manages and generates a custom Particle
    /// </summary>
    public class Particle
    {
        public Vector2 Position;
        public Vector2 Velocity;
        public Vector2 Acceleration;

        // lifetime
        float lifetime;
        public float Lifetime
        {
            get { return lifetime; }
            set { lifetime = value; }
        }

        // time since begin
        float timeSinceStart;
        public float TimeSinceStart
        {
            get { return timeSinceStart; }
            set { timeSinceStart = value; }
        }

        // scale
        float scale;
        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }
        // rotation
        float rotation;
        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
        // rotateSpeed
        float rotationSpeed;
        public float RotationSpeed
        {
            get { return rotationSpeed; }
            set { rotationSpeed = value; }
        }
        
        /// <summary>
        /// When is it infected, killed?
        /// </summary>
        public bool Active
        {
            // Expires once TimeSinceStart reaches Lifetime. A Lifetime of 0 or less is inactive
            // from the start.
            get { return TimeSinceStart < Lifetime; }
        }

        // Init is called while we add the particle-blast to our system
        public void Initialize(Vector2 position, Vector2 velocity, Vector2 acceleration,
                               float lifetime, float scale, float rotationSpeed)
        {
            Position = position;
            Velocity = velocity;
            Acceleration = acceleration;
            Lifetime = lifetime;

            Scale = scale;
            RotationSpeed = rotationSpeed;

            // The age restarts at 0 so a reused particle becomes active again.
            TimeSinceStart = 0.0f;

            // in the first loop the computer super fast
            // sets all the random angles with the same seed
            // by calling this here random will be there
            Rotation = ToolSet.RandomBetween(0, MathHelper.TwoPi);
        }

        // Particle was initialized so it Updates
        // every physical calculation we want to say ...
        public void Update(float dt)
        {
            // Velocity is updated before position, so this step's acceleration already moves the
            // particle. Lifetime must use the same units as dt.
            Velocity += Acceleration * dt;
            Position += Velocity * dt;
            Rotation += RotationSpeed * dt;

            TimeSinceStart += dt;
        }
    }
}
