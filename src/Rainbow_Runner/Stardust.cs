using Microsoft.Xna.Framework;

namespace Rainbow_Runner
{
    /// <summary>
    /// A piece of stardust that can be placed as a parallax background.
    /// </summary>
    class Stardust
    {
        // is this active in the game
        public bool isActive = false;
        // what layer is this drawn on
        public int layer;
        // velocity and position - floats for smoother motion
        public Vector2 velocity, position;
        // which star is this, 0-99
        public int index;

        /// <param name="index">int which star is this, 0-99</param>
        /// <param name="layer">int layer this is drawn on</param>
        public Stardust(int index, int layer)
        {
            this.index = index;
            this.layer = layer;
        }

        /// <summary>
        /// Launch a star
        /// </summary>
        public void Launch()
        {
            // start just off the screen
            position.X = 1300;
            // random Y
            position.Y = ToolSet.rnd.Next(ToolSet.viewBounds.Top, ToolSet.viewBounds.Bottom);
            // random horizontal motion
            velocity.X = -ToolSet.rnd.Next(12, 30);
            // and no vertical motion
            velocity.Y = 0;
            // tell the Stardust to update
            isActive = true;
        }

        /// <summary>
        /// Update stardust
        /// </summary>
        public void Update()
        {
            // Position moves on every call, active or not; only the deactivation check depends on
            // isActive.
            position += velocity;

            // is it active?
            if (isActive)
            {
                // if off the sides
                if (position.X < (ToolSet.screenBoundaries.Left - 100)
                    || position.Y > (ToolSet.screenBoundaries.Bottom + 100))
                {
                    // Launch starts at X 1300 moving left 12 to 29 per call, so with Left at 0 a
                    // star passes -100 after roughly 49 to 117 updates.
                    isActive = false;
                }
            }
        }
    }
}
