/*
 * Defines two particle effects, a light smoke trail and a larger smoke burst, by overriding
 * ParticleSystem's setup hook with their own texture, speed, acceleration, lifetime, scale,
 * particle-count, rotation and blending constants. Per-particle setup and drawing are passed
 * straight to the base class, so the two types differ only in these values.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;


#region Particle スモーク系のクラス

namespace Rainbow_Runner
{
    /// <summary>
    /// Short-lived puffs, with particle-count bounds of 1 to 4, a transparency value of 0.55 and no
    /// fade-in.
    /// </summary>
    public class SmokeTrail
        : ParticleSystem
    {
        public SmokeTrail(Game game, int howManyEffects)
            : base(game, howManyEffects) 
		{ 
		}

        protected override void InitializeConstants()
        {
            textureFilename = "smoke";

            minInitialSpeed = 30;
            maxInitialSpeed = 100;

            minAcceleration = 10;
            maxAcceleration = 20;

            // Equal bounds leave no spread in lifetime, fixing it at 0.45.
            minLifetime = 0.45f;
            maxLifetime = 0.45f;

            minScale = 1.0f;
            maxScale = 2.0f;

            minNumParticles = 1;
            maxNumParticles = 4;

            // A symmetric range of ±π/2 lets spin go either way.
            minRotationSpeed = -MathHelper.PiOver2;
            maxRotationSpeed = MathHelper.PiOver2;

            transparency = 0.55f;
            fadeIn = false;
            growParticle = true;

            // Additive blending brightens where particles overlap instead of covering what lies
            // beneath.
            blendState = BlendState.Additive;

            // Both smoke types share draw order 200, relative to other drawable components.
            DrawOrder = 200;
        }

        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            // Passes through unchanged to the base setup.
            base.InitializeParticle(p, where);
        }

        public override void Draw(SpriteBatch spriteBatch,
            GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);
        }
    }

    /// <summary>
    /// A heavier burst than SmokeTrail, with 5 to 20 particles, a longer 0.65 lifetime, a
    /// transparency value of 0.75 and fade-in enabled.
    /// </summary>
    public class SmokeExplosion
        : ParticleSystem
    {
        public SmokeExplosion(Game game, int howManyEffects)
            : base(game, howManyEffects)
        { 
		}

        protected override void InitializeConstants()
        {
            textureFilename = "smokeLarge";

            minInitialSpeed = 30;
            maxInitialSpeed = 100;

            minAcceleration = 10;
            maxAcceleration = 20;

            minLifetime = 0.65f;
            maxLifetime = 0.65f;

            minScale = 1.0f;
            maxScale = 2.0f;

            minNumParticles = 5;
            maxNumParticles = 20;

            minRotationSpeed = -MathHelper.PiOver2;
            maxRotationSpeed = MathHelper.PiOver2;

            transparency = 0.75f;
            fadeIn = true;
            growParticle = true;

            blendState = BlendState.Additive;

            DrawOrder = 200;
        }

        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);
        }
    }
}
#endregion
