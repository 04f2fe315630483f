/*
 * Configures an additive burst of 30 to 50 pixel particles per effect, with speeds of 40 to 110,
 * no acceleration and lifetimes of 0.6 to 0.8. Particle setup defers to ParticleSystem and then
 * zeroes each particle's rotation, while drawing uses the base routine unchanged.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Rainbow_Runner
{
    public class PixelExplosion3 : ParticleSystem
    {
        public PixelExplosion3(Game game, int howManyEffects)
            : base(game, howManyEffects)
        {   }

   

        protected override void InitializeConstants()
        {
            textureFilename = "pixel";

            minInitialSpeed = 40;
            maxInitialSpeed = 110;


            minAcceleration = 0.0f;
            maxAcceleration = 0.0f;

            minLifetime = 0.6f;
            maxLifetime = 0.8f;


            minScale = 0.5f;
            maxScale = 0.8f;


            minNumParticles = 30;
            maxNumParticles = 50;

            minRotationSpeed = 0.0f;
            maxRotationSpeed = 0.0f;

            // This class differs from PixelExplosion2 in this value, in fadeIn, in a shorter
            // lifetime range, and in not adding to acceleration.
            transparency = 0.3f;
            fadeIn = false;
            growParticle = false;


            
            blendState = BlendState.Additive;
            

            // The PixelExplosion3 class uses the DrawOrder property
            // to render on top of other objects.
            DrawOrder = 200;
        }


        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle (p, where);
            // Runs after the base setup, so whatever rotation the base assigned is replaced with
            // zero.
            p.Rotation = 0;
        }

  

      
        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // no need for a custom draw routine.
            base.Draw(spriteBatch, gameTime);
        }
    }
}
