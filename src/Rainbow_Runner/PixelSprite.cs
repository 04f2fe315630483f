/*
 * Loads a numbered series of map textures for one action and turns each frame into a grid of Pixel
 * objects, one cell per texel. The constructor only stores names and the frame count, and Load
 * must run before pixelArrayList or mapDimensions are read. Load reads the textures, sizes the
 * grid from frame 0 and calls SetPixelArray, which picks a Pixel type from each texel's colour and
 * then drops the texture references.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rainbow_Runner
{
    class PixelSprite
    {
        string textureMapName;
        string textureActionName;

        public Point mapDimensions;
        int frameCount;
        /// <summary>
        /// Indexed [frame, x, y]; a null cell means no Pixel at that spot.
        /// </summary>
        public Pixel[,,] pixelArrayList;
        Texture2D[] textureMapList;

        public PixelSprite(int frameCount, string textureMapName, string textureActionName)
        {
            this.frameCount = frameCount;
            this.textureMapName = textureMapName;
            this.textureActionName = textureActionName;
        }

        public void Load(DrawManager drawManager)
        {
            textureMapList = new Texture2D[frameCount];

            for(int i = 0; i < frameCount; i++)
            {
                // Asset names run action_0 to action_(frameCount-1) under the map folder named by
                // textureMapName.
                textureMapList[i] = drawManager.Game.Content.Load<Texture2D>("Textures\\map\\" + textureMapName + "\\" + textureActionName + "_" + i);
            }

            // The grid size comes from frame 0 alone, so every frame is read with these
            // dimensions.
            mapDimensions = new Point(textureMapList[0].Width, textureMapList[0].Height);
            
            pixelArrayList = new Pixel[frameCount, textureMapList[0].Width, textureMapList[0].Height];

            SetPixelArray();
        }

        void SetPixelArray()
        {
            

            for (int i = 0; i < frameCount; i++)
            {

                for (int x = 0; x < mapDimensions.X; x++)
                {
                    for (int y = 0; y < mapDimensions.Y; y++)
                    {

                        Rectangle pixelInfo = new Rectangle(x, y, 1, 1);

                        Color[] pixelColor = new Color[1];

                        // Reads a single texel through a 1x1 source rectangle into a one-element
                        // buffer.
                        textureMapList[i].GetData<Color>(0, pixelInfo, pixelColor, 0, 1);


                        // Lime, and any colour not listed below, leaves the cell at its default
                        // null.
                        if (pixelColor[0] != Color.Lime)
                        {
                            if (pixelColor[0] == Color.Red)
                            {
                                // World position is the texel coordinate scaled by
                                // ToolSet.pixelSize, e.g. texel (3, 5) becomes (3*pixelSize,
                                // 5*pixelSize); red gives type 0, blue 1, black 2.
                                pixelArrayList[i, x, y] = new Pixel(new Vector2(x * ToolSet.pixelSize, y * ToolSet.pixelSize), Vector2.Zero, 0);
                            }
                            else if (pixelColor[0] == Color.Blue)
                            {
                                pixelArrayList[i, x, y] = new Pixel(new Vector2(x * ToolSet.pixelSize, y * ToolSet.pixelSize), Vector2.Zero, 1);
                            }
                            else if (pixelColor[0] == Color.Black)
                            {
                                pixelArrayList[i, x, y] = new Pixel(new Vector2(x * ToolSet.pixelSize, y * ToolSet.pixelSize), Vector2.Zero, 2);
                            }
                            else if (pixelColor[0] == Color.White)
                            {
                                pixelArrayList[i, x, y] = null;
                            }
                        }

                        pixelColor = null;
                    }
                }

            }

            // Only the Pixel grid is kept after conversion; the textures are no longer referenced
            // here.
            textureMapList = null;
            
        }

    }
}
