/*
 * Shows a floating score popup that slowly grows and fades. The scale and alpha change inside
 * Draw, so each Draw call advances the animation by one step. The popup text is drawn twice at the
 * same spot, first with font2 in col and then with font in col2 on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ValvaRio
{
    class showScore
    {
        public float scale;
        public int score;
        public Vector2  pos;
        public Color col;
        public Color col2;

        public showScore(Vector2 p, int s)
        {
            col = Color.IndianRed;
            col2 = Color.DarkKhaki;
            scale = 0.2f;
            // The shown value is s × 1000: s = 3 displays 3000.
            score = s * 1000;
            pos.X = p.X - 20;
            pos.Y = p.Y - 10;
        }

        public void Draw(SpriteBatch sb, SpriteFont font, SpriteFont font2)
        {
            scale = scale + 0.001f;
            // Alpha drops by 2 per draw: from 255 it reaches 3 after 126 draws, after which col is
            // made fully transparent.
            if (col.A > 3)
            {
                col.A = (byte)(col.A - 2);
                col2.A = (byte)(col2.A - 2);
            }
            else
                col.A = 0;
            sb.DrawString(font2, score.ToString(), pos ,  col, 0, new Vector2(0, 0), scale, SpriteEffects.None, 1);
            sb.DrawString(font, score.ToString(), pos, col2, 0, new Vector2(0, 0), scale, SpriteEffects.None, 1);
        }

    }
}
