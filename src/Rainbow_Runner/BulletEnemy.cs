/*
 * Models one reusable enemy bullet. Fire places it at a spawn point and sets its velocity, color
 * and optional per-update gravity. Update moves it and parks it at ToolSet.holdPosition once it
 * leaves the view. HitPlayer settles a collision by color: a mismatch kills the player, and a
 * match only shakes the screen, bursts particles and plays a sound. The same instances are fired
 * again and again, so each Fire overload resets every per-shot field, including the accumulated
 * gravity.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Rainbow_Runner
{
    class BulletEnemy
    {
        public Vector2 position, velocity;
        public bool isActive;
        Texture2D texture;
        /// <summary>
        /// Set to (12, 12). Fire subtracts it from the spawn point, and Draw uses it as the sprite
        /// origin.
        /// </summary>
        Vector2 textureOffset;
        public int colorIndex;
        /// <summary>
        /// gravity is the extra downward speed built up so far, added on top of velocity.
        /// gravityMod is how much it grows per Update, and both 0 and 666 turn that extra fall off.
        /// </summary>
        float gravity;
        float gravityMod;

        public BulletEnemy()
        {
            position = ToolSet.holdPosition; 
            texture = ToolSet.shotTexture_Orb; 
            textureOffset.X = 12f;
            textureOffset.Y = 12f;
        }

        public void Fire(Vector2 position, Vector2 velocity, int colorIndex)
        {
            isActive = true;
            gravity = 0f;
            gravityMod = 0f;

            this.position = position - textureOffset;
            this.velocity = velocity;
            this.colorIndex = colorIndex;
        }

        public void Fire(Vector2 position, Vector2 velocity, float gravityMod, int colorIndex)
        {
            isActive = true;
            this.gravity = 0f;
            this.gravityMod = gravityMod;
            this.position = position - textureOffset;
            this.velocity = velocity;
            this.colorIndex = colorIndex;
        }

        public void HitPlayer(Player player)
        {
            if (player.colorIndex != colorIndex)
            {
                player.Die(false);
            }
            else
            {
                ToolSet.ShakeScreen();
                ToolSet.playerCollisionParticles.AddParticles(position);
                SoundManager.Play(9); // PORTALON
            }
            // Either outcome uses up the bullet: it returns to the hold position and stops
            // updating.
            position = ToolSet.holdPosition;
            isActive = false;
        }

        public void Reset()
        {
            position = ToolSet.holdPosition; 
            isActive = false;
        }

        public void Update(GameTime gameTime)
        {
            if (isActive)
            {
                position += velocity;

                // Which edges retire the bullet depends on gravityMod. With 0, all four edges
                // count. A positive value skips the top, so an arcing shot can rise out of view
                // and fall back. A negative value skips the bottom. With 666, only the bottom edge
                // counts.
                if ((gravityMod != 666f && position.X > ToolSet.viewBounds.Right) || (gravityMod != 666f && position.X < ToolSet.viewBounds.Left) ||
                    (gravityMod >= 0 && position.Y > ToolSet.viewBounds.Bottom) ||
                    (gravityMod <= 0 && position.Y < ToolSet.viewBounds.Top)) 
                {
                    position = ToolSet.holdPosition;
                    isActive = false;
                }

                if (gravityMod != 0f && gravityMod != 666f)
                {
                    gravity += gravityMod;
                    position.Y += gravity;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position + ToolSet.shakeVector, null, Color.White, 0f, textureOffset, 1f, SpriteEffects.None, 0f);
        }
    }
}
