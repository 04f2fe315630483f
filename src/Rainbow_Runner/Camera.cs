/*
 * A 2D camera that keeps a world point, builds a translation matrix that centres that point in the
 * viewport, and moves toward a target by a fixed step per call on each axis; getTrans rebuilds the
 * matrix, so a move shows only after it is called again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Rainbow_Runner
{
    class Camera
    {
        public Matrix camTransformer ;
        public Vector2 camPosition ;

        public Camera(Vector2 camPosition)
        {
            this.camPosition = camPosition;   
        }
  
        public Vector2 pos
        {
            get { return camPosition; }  
            set {camPosition = value; }
         }

        public Matrix getTrans(GraphicsDevice graphicsDevice)
        {
             // For a 1280x720 viewport and camPosition (1000, 400) the translation is (-360, -40),
             // which maps the camera point to the screen centre (640, 360).
             camTransformer = Matrix.CreateTranslation(new Vector3(-camPosition.X + graphicsDevice.Viewport.Width * .5f, -camPosition.Y + graphicsDevice.Viewport.Height * .5f, 0));
             return camTransformer;
        }

       public void Update(GraphicsDevice graphicsDevice)
        {
        }

       /// <summary>
       /// Each axis is handled on its own: farther than 2 * speed it steps by speed, within that
       /// band it snaps to the target. With speed 4, X at 100 heading for 50 goes 96, 92 … 60, 56,
       /// then snaps to 50 because 56 lies within 8.
       /// </summary>
       public void MoveCameraTo(Vector2 pos, int speed)
       {
           if (camPosition.X > pos.X + 2 * speed)
           {
               camPosition.X -= speed;
           }
           
           else if (camPosition.X > pos.X && camPosition.X <= pos.X + 2 * speed)
           {
               camPosition.X = pos.X;
           }
           if (camPosition.X < pos.X - 2 * speed)
           {
               camPosition.X += speed;
           }
           
           else if (camPosition.X < pos.X && camPosition.X >= pos.X - 2 * speed)
           {
               camPosition.X = pos.X;
           }
           if (camPosition.Y > pos.Y + 2 * speed)
           {
               camPosition.Y -= speed;
           }
           
           else if (camPosition.Y > pos.Y && camPosition.Y <= pos.Y + 2 * speed)
           {
               camPosition.Y = pos.Y;
           }
           if (camPosition.Y < pos.Y - 2 * speed)
           {
               camPosition.Y += speed;
           }
           
           else if (camPosition.Y < pos.Y && camPosition.Y >= pos.Y - 2 * speed)
           {
               camPosition.Y = pos.Y;
           }
       }
    }
}
