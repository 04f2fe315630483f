/*
 * Pixel holds a position truncated to whole numbers and a shade index. The two particle systems
 * are configurations of ParticleSystem that each emit one particle per call, with no acceleration
 * or spin and a fixed lifetime. MenuPointer leaves a stationary, unrotated pointer image with 0.3
 * transparency on layer 2. RainbowTrail leaves fainter orbs that may drift slightly. Both use
 * alpha blending and draw order 200.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rainbow_Runner
{
    class Pixel
    {
        public Vector2 position;
        public int shadeIndex;

        public Pixel(Vector2 position, Vector2 velocity, int shadeIndex)
        {
            // Casting truncates toward zero, e.g. (3.7, -1.2) becomes (3, -1).
            this.position = new Vector2((int)position.X, (int)position.Y);
            this.shadeIndex = shadeIndex;
        }
    }
    
    //pointer
    public class MenuPointer : ParticleSystem
    {
        public MenuPointer(Game game, int howManyEffects) : base(game, howManyEffects) { }

        protected override void InitializeConstants()
        {
            textureFilename = "pointer2";

            // Only the pointer sets a layer here.
            layer = 2;

            minInitialSpeed = 0;
            maxInitialSpeed = 0;

            minAcceleration = 0;
            maxAcceleration = 0;

            // Zero speed and one particle per burst mean each emission leaves a single still copy
            // that fades after 0.3 units of particle time.
            minLifetime = 0.3f;
            maxLifetime = 0.3f;

            minScale = 1;
            maxScale = 1;

            minNumParticles = 1;
            maxNumParticles = 1;

            minRotationSpeed = 0;
            maxRotationSpeed = 0;

            transparency = 0.3f;

            fadeIn = false;

            blendState = BlendState.AlphaBlend;

            DrawOrder = 200;
        }

        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            base.InitializeParticle(p, where);
            // Overrides whatever base initialization assigned, so the pointer never drifts or
            // takes Particle's random starting angle.
            p.Acceleration = Vector2.Zero;
            p.Rotation = 0;
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);
        }
    }

    //trails
    public class RainbowTrail : ParticleSystem
    {
        public RainbowTrail(Game game, int howManyEffects) : base(game, howManyEffects) { }

        protected override void InitializeConstants()
        {
            textureFilename = "bulletOrb_2";

            minInitialSpeed = 0;
            // A speed of up to 1 lets each orb drift slightly from where it was emitted.
            maxInitialSpeed = 1;

            minAcceleration = 0;
            maxAcceleration = 0;

            minLifetime = 0.45f;
            maxLifetime = 0.45f;

            minScale = 1;
            maxScale = 1;

            minNumParticles = 1;
            maxNumParticles = 1;

            minRotationSpeed = 0;
            maxRotationSpeed = 0;

            // Fainter than the pointer's 0.3.
            transparency = 0.1f;

            fadeIn = false;

            blendState = BlendState.AlphaBlend;

            DrawOrder = 200;
        }

        protected override void InitializeParticle(Particle p, Vector2 where)
        {
            // Keeps base behaviour, including the random starting rotation.
            base.InitializeParticle(p, where);
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            base.Draw(spriteBatch, gameTime);
        }
    }
}
