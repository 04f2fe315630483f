/*
 * Plays a frame animation from a sprite sheet laid out in a grid of sheetSize columns by rows.
 * Load fetches the texture and derives the frame size, Update advances a millisecond timer and
 * moves currentFrame across columns and then down rows, and Draw blits the matching source
 * rectangle. frameCount can stop the sequence before the sheet's last cell, and non-looping
 * sprites halt through stopPlaying, which resets to the first frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Rainbow_Runner
{
    class Sprite
    {
        public Vector2 position;
        public Point currentFrame;
        public Point sheetSize;
        public Point frameSize;

        /// <summary>
        /// Number of frames actually played; frameIndex counts up to it.
        /// </summary>
        public int frameCount; 
        public int frameIndex; 
        public int frameTimer { get; set; }

        public bool isPlaying { get; set; }
        public bool isLooping { get; set; }

        Texture2D texture;
        string textureName;
        public Rectangle frame;


        public Sprite(string textureName, int frameCount, Point sheetSize, bool isLooping)
        {
            this.frameCount = frameCount;
            this.textureName = textureName;

            isPlaying = true;
            this.isLooping = isLooping;
            
            

            this.sheetSize = sheetSize;
        }

        public void Load(DrawManager drawManager)
        {
            texture = drawManager.Game.Content.Load<Texture2D>("Textures\\sprite\\" + textureName);

            // Integer division gives the cell size, e.g. a 256x64 texture with sheetSize (4, 1)
            // yields 64x64 frames.
            frameSize.X = texture.Width / sheetSize.X;
            frameSize.Y = texture.Height / sheetSize.Y;

            frame = new Rectangle(currentFrame.X * frameSize.X, currentFrame.Y * frameSize.Y, frameSize.X, frameSize.Y);
        }

        public void stopPlaying()
        {
            frameTimer = 0;
            frameIndex = 0;

            currentFrame = Point.Zero;

            isPlaying = false;
        }

        /// <summary>
        /// Only sets the flag, so after stopPlaying playback resumes from the first frame.
        /// </summary>
        public void startPlaying()
        {
            isPlaying = true;
        }

        /// <summary>
        /// Draws at the position argument, not at the position field.
        /// </summary>
        public void Draw(Vector2 position, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, frame, Color.White);
        }

        public void Update(GameTime gameTime)
        {
            // The source rectangle is set from currentFrame before it advances, so a frame change
            // is drawn one Update later.
            frame.X = currentFrame.X * frameSize.X;
            frame.Y = currentFrame.Y * frameSize.Y;

            if (isPlaying)
            {
                frameTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (frameTimer > ToolSet.defaultFrameSpeed)
                {
                    // Subtracting rather than zeroing keeps leftover milliseconds for the next
                    // frame.
                    frameTimer -= ToolSet.defaultFrameSpeed;

                    frameIndex++;
                    
                    currentFrame.X += 1;
                    // Example with sheetSize (4, 2) and frameCount 6: the sixth advance makes
                    // frameIndex 6, returning to cell (0, 0) before the last two cells are
                    // reached.
                    if (frameIndex == frameCount)
                    {
           
                        frameIndex = 0;
                        currentFrame.X = 0;
                        currentFrame.Y = 0;
                        if (!isLooping)
                            stopPlaying();
                    }
                    // Past the last column, the frame wraps to the next row; past the last row it
                    // restarts or stops, depending on isLooping.
                    if(currentFrame.X >= sheetSize.X)
                    {
                        currentFrame.X = 0;
                        if (sheetSize.Y > 1)
                            currentFrame.Y += 1;

                        if(currentFrame.Y >= sheetSize.Y)
                        {
                            if (isLooping)
                                currentFrame.Y = 0;
                            if (!isLooping)
                                stopPlaying();
                        }
                    }
  
                    
                }
            }
        }

    }
}
