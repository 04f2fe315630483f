namespace Rainbow_Runner
{
    /// <summary>
    /// We'll use this effect for a more dramatic dust,
    /// as when the player jumps off the wire
    /// </summary>
    public class PixelExplosion : ParticleSystem
    {
        /// <param name="game">The current game.</param>
        /// <param name="howManyEffects">The default number of PixelExplosion effects.</param>
        public PixelExplosion(Microsoft.Xna.Framework.Game game,
            int howManyEffects)
            : base(game, howManyEffects)
        {
        }

        /// <summary>
        /// Set the properties that control the Particle System. 
        /// You can change these values to modify the 
        /// behavior of the Particle System.
        /// </summary>
        protected override void InitializeConstants()
        {
            textureFilename = "pixel";

            // how fast can the particle go?
            minInitialSpeed = 20;
            maxInitialSpeed = 80;

            // how quickly do particles speed up or slow down?
            minAcceleration = 0.0f;
            // Zero acceleration at both ends keeps each particle at its launch speed, between 20
            // and 80, for its whole 0.3 to 0.5 lifetime.
            maxAcceleration = 0.0f;

            // how long can they last?
            minLifetime = 0.3f;
            maxLifetime = 0.5f;

            // how big are the effects?
            minScale = 0.5f;
            maxScale = 0.8f;

            // how many particles in one effect?
            minNumParticles = 1;
            // Only one to three particles per effect.
            maxNumParticles = 3;

            // do they spin around?
            minRotationSpeed = 0.0f;
            maxRotationSpeed = 0.0f;

            transparency = 0.9f;
            fadeIn = true;
            growParticle = false;
            // Additive blending adds particle color onto what is already drawn, so overlapping
            // pixels brighten instead of covering each other.
            blendState = Microsoft.Xna.Framework.Graphics.BlendState.Additive;

            DrawOrder = 200;
        }

        /// <summary>
        /// Initialize the Particle.  A Particle populates the Vertex array
        /// to be drawn by the GPU. This method may be overriden to initialize
        /// additional Particle information.
        /// </summary>
        /// <param name="p">The Particle to initialize</param>
        /// <param name="where">The position on the screen
        /// where the Particle is drawn</param>
        protected override void InitializeParticle(Particle p, Microsoft.Xna.Framework.Vector2 where)
        {
            base.InitializeParticle(p, where);
            // Set after the base call so it overrides any rotation the base assigned; with zero
            // rotation speed the pixel then stays unrotated.
            p.Rotation = 0.0f;
        }

        /// <summary>
        /// Draw. The system may be overridden to provide additional drawing
        /// (such as specifying sampling behavior or scaling).
        /// </summary>
        public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch, Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);
        }
    }
}
