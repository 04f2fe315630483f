/*
 * Defines a particle effect of short bursts, with 15 to 30 pixel-texture particles per burst that
 * live 0.3 to 0.5 seconds. The overridden constants set the ranges the base class works from, and
 * each particle is then adjusted after the base class has set it up.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Rainbow_Runner
{
    public class BulletExplosion : ParticleSystem
    {
        public BulletExplosion(Game game, int howManyEffects)
            : base(game, howManyEffects)
        {

        }


        protected override void InitializeConstants()
        {
            textureFilename = "pixel";


            minInitialSpeed = 30;
            maxInitialSpeed = 120;

            minAcceleration = 0;
            maxAcceleration = 0;

            minLifetime = 0.3f;
            maxLifetime = 0.5f;

            minScale = 0.5f;
            maxScale = 0.8f;

            minNumParticles = 15;
            maxNumParticles = 30;

            minRotationSpeed = 0;
            maxRotationSpeed = 0;

            transparency = 0.8f;

            fadeIn = true;
            growParticle = false;

            // Additive blending brightens where particles overlap.
            blendState = BlendState.Additive;
            DrawOrder = 200;
        }


        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);

            // Runs after the base setup, so it shifts whatever acceleration the base gave, adding
            // a constant leftward pull of 10.
            p.Acceleration.X -= 10;
            // Holds every particle unrotated, in keeping with the zero rotation speed range.
            p.Rotation = 0;

        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);
        }
    }
}
