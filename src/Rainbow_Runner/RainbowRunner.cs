/*
 * Sets up the game's entry type with a full-screen back buffer sized from
 * ToolSet.displayResolution. Before the base Initialize runs, it registers a DrawManager and the
 * gamer-services component and initializes SoundManager. Update and Draw add nothing of their own
 * and defer entirely to the base Game, which runs the registered components each frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Rainbow_Runner
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class GameMain : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        DrawManager drawManager;
        GamerServicesComponent gamerServices; //GamerServicesを有効にする
        int viewWidth;
        int viewHeight;

        public GameMain()
        {
            //GamerServicesを有効にする
            this.gamerServices = new GamerServicesComponent(this);

            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            viewWidth = ToolSet.displayResolution.X;
            viewHeight = ToolSet.displayResolution.Y;
            // The full-screen back buffer is requested at exactly the display resolution read
            // above.
            graphics.IsFullScreen = true;
            graphics.PreferredBackBufferHeight = viewHeight;
            graphics.PreferredBackBufferWidth = viewWidth;
        }

        protected override void Initialize()
        {
            drawManager = new DrawManager(this);
            Components.Add(drawManager);

            // Both components are added before base.Initialize, so the base call initializes them
            // as well.
            Components.Add(gamerServices);

            SoundManager.Initialize();

            base.Initialize();
        }

        protected override void LoadContent()
        {
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            // Only the base update runs here, and it updates every registered component, including
            // drawManager and gamerServices.
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
