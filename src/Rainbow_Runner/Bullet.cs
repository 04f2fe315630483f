/*
 * A pooled player shot that carries its own hit effects and reads and writes shared game state in
 * ToolSet. The constructor parks it at ToolSet.holdPosition with isActive false. Fire activates
 * and places it, and Update moves it by velocity on each call and parks it again once it leaves
 * ToolSet.viewBounds. HitEnemy, and HitBoss once the boss has been introduced, spend the shot:
 * each spawns particles, subtracts DMG from the target's HP, adds vibration time, plays sound 9
 * and, outside boss rush, adds experience, then parks and deactivates the shot. Draw renders the
 * shot whether it is active or not, offset by the shared shake vector.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Rainbow_Runner
{
    /// <summary>
    /// Custom Bullet Class
    /// </summary>
    class Bullet
    {
        public Vector2 position;
        /// <summary>
        /// Added to position once per Update call and not scaled by elapsed time, so speed is in
        /// pixels per frame.
        /// </summary>
        Vector2 velocity;

        /// <summary>
        /// Recomputed from velocity in Update as Atan2(-X, Y): a shot moving straight down, (0, 5),
        /// gets 0, and one moving right, (5, 0), gets -π/2.
        /// </summary>
        float rotation;
        public bool isActive;
        Texture2D texture;
        /// <summary>
        /// Serves both as the draw origin the sprite rotates about and as the amount Fire subtracts
        /// from the launch point.
        /// </summary>
        Vector2 textureOffset;

        /// <summary>
        /// Fixed at 100 and subtracted in full from enemy or boss HP on each hit.
        /// </summary>
        public int DMG;
        public int level;

        /// <summary>
        /// One emitter per shot, fed the hit point before the shot is moved away, so the burst
        /// appears where the hit happened.
        /// </summary>
        BulletExplosion particle_pixelExplosion;

        public Bullet(int Level, Game game)
        {
            position = ToolSet.holdPosition;
            level = Level;
            DMG = 100;
            
            texture = ToolSet.shotTexture_Orb;
            textureOffset.X = 12;
            textureOffset.Y = 12;

            particle_pixelExplosion = new BulletExplosion(game, 1);
        }

        /// <summary>
        /// Reuses a parked shot; nothing here checks whether it is already active before
        /// overwriting its position and velocity.
        /// </summary>
        public void Fire(Vector2 position, Vector2 velocity)
        {
            isActive = true;
            this.position = position - textureOffset;
            this.velocity = velocity;
        }

        public void HitEnemy(Enemy e)
        {
            // Particles must be added before position is reset to holdPosition, or the burst would
            // spawn at the parking spot.
            particle_pixelExplosion.AddParticles(position);
            position = ToolSet.holdPosition;
            ToolSet.vibrationTimer += 4;

             e.HP -= DMG;
            e.Hit();
             SoundManager.Play(9);

            // Beginner or easy below 900 gains 100 (850 becomes 950). Every other case gains 50
            // below 950 (920 becomes 970) and otherwise jumps to 1000, so a value starting at or
            // below 1000 stays at or below it.
            if (ToolSet.GAMETYPE != ToolSet.GameType.BOSSRUSH)
            {
                if ((ToolSet.DIFFICULTY == ToolSet.Difficulty.BEGINNER || ToolSet.DIFFICULTY == ToolSet.Difficulty.EASY) && ToolSet.PARAM_EXP < 900)
                {
                    ToolSet.PARAM_EXP += 100;
                }
                else
                {
                    if (ToolSet.PARAM_EXP < 950)
                    { ToolSet.PARAM_EXP += 50; }
                    else { ToolSet.PARAM_EXP = 1000; }
                }
            }
            isActive = false;
        }

        public void HitBoss(Boss b)
        {
            // Until the boss is introduced the hit is ignored entirely, so the shot stays active
            // and keeps flying.
            if (b.beenIntroduced)
            {
                particle_pixelExplosion.AddParticles(position);
                position = ToolSet.holdPosition;
                if (ToolSet.GAMETYPE != ToolSet.GameType.BOSSRUSH)
                {
                    // Score grows with level: at PARAM_LEVEL 2 a hit adds 1281 * 3 = 3843.
                    ToolSet.SCORE_ACTUAL += 1281 * (ulong)(ToolSet.PARAM_LEVEL + 1);
                
                    if (ToolSet.GAMETYPE != ToolSet.GameType.BOSSRUSH)
                    {
                        if ((ToolSet.DIFFICULTY == ToolSet.Difficulty.BEGINNER || ToolSet.DIFFICULTY == ToolSet.Difficulty.EASY) && ToolSet.PARAM_EXP < 900)
                        {
                            ToolSet.PARAM_EXP += 100;
                        }
                        else
                        {
                            if (ToolSet.PARAM_EXP < 950)
                            { ToolSet.PARAM_EXP += 50; }
                            else { ToolSet.PARAM_EXP = 1000; }
                        }
                    }
                }
                // Unlike HitEnemy, no Hit() reaction is called on the boss.
                b.HP -= DMG;
                ToolSet.vibrationTimer += 4;
                SoundManager.Play(9);
                isActive = false;
            }
        }

        public void Update(GameTime gameTime)
        {
            if (isActive)
            {
                position += velocity;
                rotation = (float)Math.Atan2(-velocity.X, velocity.Y);

                // Bounds are tested against the shifted position, not the sprite's edges; leaving
                // the view parks and deactivates the shot with no effect or sound.
                if (position.X > ToolSet.viewBounds.Right || position.X < ToolSet.viewBounds.Left || 
                    position.Y > ToolSet.viewBounds.Bottom || position.Y < ToolSet.viewBounds.Top)
                {
                    position = ToolSet.holdPosition;
                    isActive = false;
                }
            }
        }

        //Texture, position, *Source rectangle, color overlay, rotation, Origin: , scale, SpriteEffect Flip:, Draw order: 
        public void Draw(SpriteBatch spriteBatch)
        {
                // No isActive check: parked shots are drawn too, at holdPosition plus the shake
                // vector.
                spriteBatch.Draw(texture, position + ToolSet.shakeVector, null, Color.White, rotation, textureOffset, 1f, SpriteEffects.None, 0);
        }
    }
}
