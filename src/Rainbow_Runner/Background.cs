/*
 * Scrolls one background texture leftward in an endless loop by drawing two copies side by side,
 * the second one texture width after the first. Load must run before Update or Draw, since both
 * use the texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Rainbow_Runner
{
    class Background
    {
        Texture2D texture;
        Vector2 position;
        
        //scrolling
        Vector2 position2;
        float scrollSpeed;
        float scrollCurrent;

        string name;

        public Background(string name, float scrollSpeed)
        {
            this.name = name;
            this.scrollSpeed = scrollSpeed;
        }

        public void Load(DrawManager drawManager)
        {
            texture = drawManager.Game.Content.Load<Texture2D>("Backgrounds\\bg_" + name);
        }

        public void Update(GameTime gameTime)
        {
            position.X = scrollCurrent;
            position2.X = position.X + texture.Width;

            scrollCurrent -= scrollSpeed;

            // Wrapping by one width once the first copy is fully off screen keeps the pair
            // seamless: with width 800 and speed 3, -801 becomes -1.
            if (scrollCurrent < -texture.Width)
            {
                scrollCurrent += texture.Width;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Both copies get the same shake and fixed offset, so they stay joined.
            spriteBatch.Draw(texture, position + ToolSet.shakeVector + new Vector2(-30, -30), Color.White);
            spriteBatch.Draw(texture, position2 + ToolSet.shakeVector + new Vector2(-30, -30), Color.White);
        }
    }
}
