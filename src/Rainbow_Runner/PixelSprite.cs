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
                textureMapList[i] = drawManager.Game.Content.Load<Texture2D>("Textures\\map\\" + textureMapName + "\\" + textureActionName + "_" + i);
            }

            mapDimensions = new Point(textureMapList[0].Width, textureMapList[0].Height);
            
            pixelArrayList = new Pixel[frameCount, textureMapList[0].Width, textureMapList[0].Height];

            SetPixelArray();
        }

        void SetPixelArray()
        {
            

            for (int i = 0; i < frameCount; i++)
            {

                for (int y = 0; y < mapDimensions.X; y++)
                {
                    for (int x = 0; x < mapDimensions.Y; x++)
                    {

                        Rectangle pixelInfo = new Rectangle(y, x, 1, 1);

                        Color[] pixelColor = new Color[1];

                        textureMapList[i].GetData<Color>(0, pixelInfo, pixelColor, 0, 1);


                        if (pixelColor[0] != Color.Lime)
                        {
                            if (pixelColor[0] == Color.Red)
                            {
                                pixelArrayList[i, y, x] = new Pixel(new Vector2(y * ToolSet.pixelSize, x * ToolSet.pixelSize), Vector2.Zero, 0);
                            }
                            else if (pixelColor[0] == Color.Blue)
                            {
                                pixelArrayList[i, y, x] = new Pixel(new Vector2(y * ToolSet.pixelSize, x * ToolSet.pixelSize), Vector2.Zero, 1);
                            }
                            else if (pixelColor[0] == Color.Black)
                            {
                                pixelArrayList[i, y, x] = new Pixel(new Vector2(y * ToolSet.pixelSize, x * ToolSet.pixelSize), Vector2.Zero, 2);
                            }
                            else if (pixelColor[0] == Color.White)
                            {
                                pixelArrayList[i, y, x] = null;
                            }
                        }

                        pixelColor = null;
                    }
                }

            }

            textureMapList = null;
            
        }

    }
}
