using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Rainbow_Runner
{
    /// <summary>
    /// Differs from PixelExplosion3 only in a longer lifetime, a higher transparency value,
    /// fade-in, and extra Y acceleration on each particle.
    /// </summary>
    public class PixelExplosion2 : ParticleSystem
    {
        public PixelExplosion2(Game game, int howManyEffects)
            : base(game, howManyEffects)
        { }

        /// <summary>
        /// Set the values for our particle engine.
        /// </summary>
        protected override void InitializeConstants()
        {
            textureFilename = "pixel";
           

            minInitialSpeed = 40;
            maxInitialSpeed = 110;


            minAcceleration = 0.0f;
            maxAcceleration = 0.0f;

            minLifetime = 0.7f;
            maxLifetime = 0.9f;


            minScale = 0.5f;
            maxScale = 0.8f;


            minNumParticles = 30;
            maxNumParticles = 50;

            minRotationSpeed = 0.0f;
            maxRotationSpeed = 0.0f;

            transparency = 0.9f;
            fadeIn = true;
            growParticle = false;


            // Additive blending brightens the areas where pixels overlap.
            blendState = BlendState.Additive;


            // The PixelExplosion2 class uses the DrawOrder property
            // to render on top of other objects.
            DrawOrder = 200;
        }


        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);

            // Resets any rotation the base assigned. With zero rotation speed bounds, the pixels
            // stay axis-aligned.
            p.Rotation = 0;

            // Adds 0.5 on top of the base acceleration, whose bounds are both zero. Positive Y
            // points down on screen, so the pixels drift downward.
            p.Acceleration.Y += 0.5f;
        }
 
        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // no need for a custom draw routine.
            base.Draw(spriteBatch, gameTime);
        }
    }
}
