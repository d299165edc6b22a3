/*
 * Draws a rectangular block of the same texture in one colour, anchored at (posX, posY) with a
 * cell spacing derived from the scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ValvaRio
{
    class Grid
    {
        public float posX;
        public float posY;
        public int height;
        public int width;
        public float scale;
        
        public Grid(int w, float s)
        {
            height = 0;
            width = w;
            // The scale is given as a percentage: s = 50 stores 0.5, so cells are 50 pixels apart
            // and drawn at half size.
            scale = s/100;
        }

        public void Update(Enemy[] en)
        {
        }

        public void Draw(SpriteBatch sb, Texture2D tex, Color col)
        {
            // The bound is inclusive, so height 0 still draws one row and height n draws n + 1
            // rows.
            for (int i = 0; i <= height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    sb.Draw(tex, new Vector2(posX + (j * scale * 100), posY + (i * scale * 100)), null, col, 0f, new Vector2(tex.Width / 2, tex.Height / 2), scale, SpriteEffects.None, 1);
                }
            }
        }
    }
}
