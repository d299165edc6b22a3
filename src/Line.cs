/*
 * Draws a fading dotted line as a series of sprites along the angle direction from (posX, posY).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ValvaRio
{
    class Line
    {
        public int length;
        public float posX;
        public float posY;
        public float posX2;
        public float posY2;

        public Vector2 angle;

        public float rot;
        public Color col;
        public bool started;

        public Line()
        {

        }

        public void Create(float pX, float pY, float r)
        {
             posX2 = 50;
             posY2 = 50;
        }

        public void Update()
        {
        }

        public void Draw(SpriteBatch sb, Texture2D tex, bool bounce, float counter)
        {
            // Alpha drops by 0.03 before each dot, so the first dot is drawn at 0.77.
            float alpha = 0.8f;

            // One dot is drawn for every 20 units of length: with length 100, dots sit at
            // distances 0, 20, 40, 60 and 80 plus counter, with alphas 0.77 down to 0.65.
            for (int i = 0; i < length; i += 20)
            {
                alpha -= 0.03f;
                col = new Color(1f, 1f, 1f, alpha);
                // Adding counter to every distance shifts all dots along the line together, which
                // animates the dots when counter changes between frames.
                sb.Draw(tex, new Vector2(posX + angle.X * (i + counter), posY + angle.Y * (i + counter)), null, col, rot, new Vector2(tex.Width / 2, tex.Height / 2), 1f, SpriteEffects.None, 1);
            }
        }
    }
}
