/*
 * Base class for pooled particle emitters. A subclass supplies its ranges in InitializeConstants,
 * and Initialize sizes a fixed pool from them. LoadContent picks a shared texture and registers
 * the emitter in ToolSet.ParticleEmitterArray. AddParticles takes free particles from a queue and
 * randomizes them, Update advances the active ones and returns expired ones to the queue, and Draw
 * renders active ones with fading and growth based on age. Nothing is allocated after Initialize,
 * so a burst that finds the queue empty is cut short, and AddParticles or Draw before Initialize
 * and LoadContent would meet a null pool or texture.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Rainbow_Runner
{
    public abstract class ParticleSystem : DrawableGameComponent
    {
        public const int AlphaBlendDrawOrder = 100; // Use these to determine when your particles
        public const int AdditiveDrawOrder = 200;   // should be drawn in your main game loop

        Game game;
        Texture2D texture;
        Vector2 origin;

        /// <summary>
        /// The number of simultaneous bursts the pool is sized for: the pool holds howManyEffects
        /// times maxNumParticles particles.
        /// </summary>
        int howManyEffects;
        Particle[] particles;
        Queue<Particle> freeParticles; 
        protected int minNumParticles;
        protected int maxNumParticles;
        protected float transparency;
        protected bool fadeIn;
        protected bool growParticle;
        protected string textureFilename; 
        protected float minInitialSpeed;    
        protected float maxInitialSpeed;
        protected float minAcceleration;
        protected float maxAcceleration;
        protected float minRotationSpeed;
        protected float maxRotationSpeed;
        protected float minLifetime;   
        protected float maxLifetime;
        protected float minScale;   
        protected float maxScale;
        
        protected BlendState blendState;    

        /// <summary>
        /// SetColor sets this to 6 for the default texture and 5 for the colored orbs.
        /// </summary>
        public int layer = 6;
        protected abstract void InitializeConstants();

        public int FreeParticleCount
        {
            get { return freeParticles.Count; }
        }

        /// <summary>
        /// Starts at 0, so SetColor(0) before any other color does nothing and keeps the texture
        /// chosen in LoadContent. Draw also uses it to choose a red or white tint.
        /// </summary>
        int colorIndex;

        protected ParticleSystem(Game game, int howManyEffects) : base(game)
        {
            this.game = game;
            this.howManyEffects = howManyEffects;
            // Adding itself to the game's components makes the framework call Initialize,
            // LoadContent, Update and Draw(GameTime) without the owner doing so.
            game.Components.Add(this);
        }

        public override void Initialize()
        {
            // This must run first, because the pool size below depends on maxNumParticles from the
            // subclass. Example: howManyEffects 3 and maxNumParticles 20 give 60 particles, all
            // queued as free at the start.
            InitializeConstants();

            particles = new Particle[howManyEffects * maxNumParticles];
            freeParticles = new Queue<Particle>(howManyEffects * maxNumParticles);

            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();
                // Add all particles to the freeParticles queue
                freeParticles.Enqueue(particles[i]);
            }
            base.Initialize();
        }

        protected override void LoadContent()
        {
            if (string.IsNullOrEmpty(textureFilename))
            {
                string message = "textureFilename wasn't set properly," +
                " so the particle system doesn't know what texture to load. " +
                "Make sure your particle system's InitializeConstants function properly sets " +
                "textureFilename.";

                throw new InvalidOperationException(message);
            }

            // The textures are static fields in ToolSet, so only the first emitter to load pays
            // for them, and later emitters reuse them through the flag.
            if(ToolSet.particleTexturesSet == false)
            {
                ToolSet.particleTexture_Orb_1 = game.Content.Load<Texture2D>("Textures\\particles\\particle_bulletOrb_1");
                ToolSet.particleTexture_Orb_2 = game.Content.Load<Texture2D>("Textures\\particles\\particle_bulletOrb_2");
                ToolSet.particleTexture_Pixel = game.Content.Load<Texture2D>("Textures\\particles\\particle_pixel");
                ToolSet.particleTexture_Pointer = game.Content.Load<Texture2D>("Textures\\particles\\particle_pointer2");
                ToolSet.particleTexture_Smoke = game.Content.Load<Texture2D>("Textures\\particles\\particle_smoke");
                ToolSet.particleTexture_SmokeLarge = game.Content.Load<Texture2D>("Textures\\particles\\particle_smoke");

                ToolSet.particleTexture_Orb_B = game.Content.Load<Texture2D>("Textures\\particles\\particle_bulletOrb_B");
                ToolSet.particleTexture_Orb_Y = game.Content.Load<Texture2D>("Textures\\particles\\particle_bulletOrb_Y");
                ToolSet.particleTexture_Orb_R = game.Content.Load<Texture2D>("Textures\\particles\\particle_bulletOrb_R");
                ToolSet.particleTexture_Orb_G = game.Content.Load<Texture2D>("Textures\\particles\\particle_bulletOrb_G");
                ToolSet.particleTexturesSet = true;
            }

            // An unknown textureFilename falls back to the first orb texture instead of failing;
            // only a null or empty name throws above.
            switch (textureFilename)
            {
                case "bulletOrb_1": texture = ToolSet.particleTexture_Orb_1; break;
                case "bulletOrb_2": texture = ToolSet.particleTexture_Orb_2; break;
                case "smoke": texture = ToolSet.particleTexture_Smoke; break;
                case "smokeLarge": texture = ToolSet.particleTexture_SmokeLarge; break;
                case "pixel": texture = ToolSet.particleTexture_Pixel; break;
                case "pointer2": texture = ToolSet.particleTexture_Pointer; break;
                default: texture = ToolSet.particleTexture_Orb_1; break;
            }
            
            // Integer division puts the origin at the center for rotation and scaling, so a
            // 25-pixel-wide texture gets origin X 12.
            origin.X = texture.Width / 2;
            origin.Y = texture.Height / 2;

            // Each LoadContent call takes the next free slot of the shared emitter array.
            ToolSet.ParticleEmitterArray[ToolSet.ParticleEmitterCount] = this;
            ToolSet.ParticleEmitterCount++;

            base.LoadContent();
        }

        public void AddParticles(Vector2 where)
        {
            // Burst size is random between the subclass limits. The loop stops early once the free
            // queue is empty, so bursts under heavy load come out smaller rather than growing the
            // pool.
            int numParticles = ToolSet.rnd.Next(minNumParticles, maxNumParticles);
            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                Particle p = freeParticles.Dequeue();
                InitializeParticle(p, where);
            }
        }

        public void SetColor(int colorIndex)
        {
            // Texture and layer change only when the color changes, which matters because
            // SpecialAttack calls this every update for each live bullet.
            if (this.colorIndex != colorIndex)
            {
                this.colorIndex = colorIndex;

                texture = null;
                switch (colorIndex)
                {
                    default: texture = ToolSet.particleTexture_Orb_1; layer = 6; break;
                    case 1: texture = ToolSet.particleTexture_Orb_B; layer = 5; break;
                    case 2: texture = ToolSet.particleTexture_Orb_Y; layer = 5; break;
                    case 3: texture = ToolSet.particleTexture_Orb_R; layer = 5; break;
                    case 4: texture = ToolSet.particleTexture_Orb_G; layer = 5; break;
                }
            }
        }

        protected virtual void InitializeParticle(Particle p, Vector2 where)
        {
            // Speed and acceleration are both scaled along the same random unit direction.
            Vector2 direction = PickRandomDirection();
            float velocity = ToolSet.RandomBetween(minInitialSpeed, maxInitialSpeed);
            float acceleration = ToolSet.RandomBetween(minAcceleration, maxAcceleration);
            float lifetime = ToolSet.RandomBetween(minLifetime, maxLifetime);
            float scale = ToolSet.RandomBetween(minScale, maxScale);
            float rotationSpeed = ToolSet.RandomBetween(minRotationSpeed, maxRotationSpeed);
            
            p.Initialize(where, velocity * direction, acceleration * direction, lifetime, scale,
                rotationSpeed);
        }

        protected virtual Vector2 PickRandomDirection()
        {
            // A uniform angle on the full circle becomes a unit vector. Subclasses can override
            // this to narrow the spread.
            float angle = ToolSet.RandomBetween(0.0f, MathHelper.TwoPi);
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }


        public override void Update(GameTime gameTime)
        {
            // Only update the particles if the game is not paused
            if (ToolSet.gameState != ToolSet.GameState.Paused)
            {
                float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

                foreach (Particle p in particles)
                {
                    if (p.Active)
                    {
                        p.Update(elapsedTime);

                        if (!p.Active)
                        {
                            // A particle is queued again only on the step it turns inactive, so
                            // each expired particle goes back into the queue once.
                            freeParticles.Enqueue(p);
                        }
                    }
                }
            }
            base.Update(gameTime);
        }

        public virtual void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            foreach (Particle p in particles)
            {
                if (p.Active)
                {
                    Vector2 position = p.Position;
                    // Example with transparency 1: at age 0.5 the fade-in curve gives 0.25, its
                    // peak, while the plain fade gives 0.5. Both reach 0 at age 1.
                    float age = p.TimeSinceStart / p.Lifetime; // age goes from 0 to 1
                    float alpha = transparency * age * (1 - age); // "flip the parabola upside down"
                    if (!fadeIn)
                        alpha = transparency * (1 - age);

                    // Color 0 tints the texture red. Any other color draws white, so the colored
                    // orb textures chosen by SetColor show their own colors.
                    Color color = Color.Red * alpha;
                    if (colorIndex != 0)
                        color = Color.White * alpha;

                    // When growing, a particle starts at three quarters of its scale and reaches
                    // full scale at the end of its life.
                    float scale = p.Scale * (.75f + .25f * age);
                    if (!growParticle)
                        scale = p.Scale;

                    // The shared shake offset moves particles along with the rest of the shaken
                    // scene.
                    spriteBatch.Draw(texture, position + ToolSet.shakeVector, null,
                        color, p.Rotation, origin, scale, SpriteEffects.None, 0.0f);
                }
            }
            base.Draw(gameTime);
        }
    }
}
