/*
 * Configures a particle effect that emits one non-rotating particle per trigger with a fixed short
 * lifetime, alpha-blended and drawn with a high DrawOrder. Everything beyond these settings comes
 * from ParticleSystem, since the particle and draw overrides only call the base.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Rainbow_Runner
{
    public class BulletTrail : ParticleSystem
    {
        public BulletTrail(Game game, int howManyEffects)
            : base(game, howManyEffects)
        {   }

   

        protected override void InitializeConstants()
        {
            textureFilename = "bulletOrb_1";

            // Only the initial speed is given a real range here; the equal minimum and maximum
            // pairs below fix lifetime, scale, particle count and rotation speed to single values.
            minInitialSpeed = 0;
            maxInitialSpeed = 1;


            minAcceleration = 0.0f;
            maxAcceleration = 0.0f;

            minLifetime = 0.24f;
            maxLifetime = 0.24f;


            minScale = 1f;
            maxScale = 1f;


            // Both bounds are 1, so each effect spawns exactly one particle.
            minNumParticles = 1;
            maxNumParticles = 1;

            minRotationSpeed = 0.0f;
            maxRotationSpeed = 0.0f;

            transparency = 0.4f;
            fadeIn = false;
           
            blendState = BlendState.AlphaBlend;
            

            // The BulletTrail class uses the DrawOrder property
            // to render on top of other objects.
            DrawOrder = 200;
        }


        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);
        }

  

      
        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            // no need for a custom draw routine.
            base.Draw(spriteBatch, gameTime);
        }
    }
}
