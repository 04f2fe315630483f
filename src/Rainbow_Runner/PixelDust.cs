namespace Rainbow_Runner
{
    /// <summary>
    /// A pretty ordinary effect.  
    /// Used to add wisps of smoke to the player's speeder
    /// </summary>
    public class PixelDust : ParticleSystem
    {
        /// <param name="game">The current Game.</param>
        /// <param name="howManyEffects">The default number of PixelDust effects.</param>
        /// <param name="layer">The layer to draw particles.</param>
        public PixelDust(Microsoft.Xna.Framework.Game game,
            int howManyEffects,
            int layer)
            : base(game, howManyEffects)
        {
            this.layer = layer;
        }


        /// <summary>
        /// Set the properties that control the Particle System. You can change these values to 
        /// modify the behavior of the Particle System.
        /// </summary>
        protected override void InitializeConstants()
        {
            textureFilename = "pixel";

            minInitialSpeed = 50;
            maxInitialSpeed = 160;

            // With no acceleration the speed stays constant, so a particle travels between 25 (50
            // × 0.5) and 128 (160 × 0.8) units over its lifetime.
            minAcceleration = 0.0f;
            maxAcceleration = 0.0f;

            minLifetime = 0.5f;
            maxLifetime = 0.8f;

            minScale = 0.5f;
            maxScale = 0.8f;

            // Only one or two particles per effect keeps the trail thin.
            minNumParticles = 1;
            maxNumParticles = 2;

            minRotationSpeed = 0.0f;
            maxRotationSpeed = 0.0f;

            transparency = 0.4f;
            fadeIn = true;
            growParticle = false;
            // Additive blending adds colour to whatever lies beneath, so overlapping wisps
            // brighten rather than hide each other.
            blendState = Microsoft.Xna.Framework.Graphics.BlendState.Additive;

            DrawOrder = 200;
        }


        /// <summary>
        /// Initialize the Particle.  A Particle populates the Vertex array to be drawn by 
        /// the GPU. This may be overridden to initialize additional Particle information.
        /// </summary>
        /// <param name="p">The Particle to initialize</param>
        /// <param name="where">The position on the screen where the Particle is drawn</param>
        protected override void InitializeParticle(Particle p, Microsoft.Xna.Framework.Vector2 where)
        {
            base.InitializeParticle(p, where);
            // Overwrites any rotation the base assigned, so every particle starts upright; with
            // both rotation speeds at zero it also stays upright.
            p.Rotation = 0.0f;
        }

        /// <summary>
        /// Draw. The system may be overridden to provide additional drawing (such as specifying 
        /// sampling behavior or scaling).
        /// </summary>
        /// <param name="gameTime">Timing information.</param>
        public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch,
            Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);
        }

    }
}
