/*
 * Positioned sprite with two draw modes chosen by RT. When RT is false, the texture is drawn
 * tinted, rotated and scaled around its centre. When RT is true, it is drawn untinted at natural
 * size with its top-left corner at the position, ignoring col, rot and scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ValvaRio
{
    class Shapes
    {
        public float posX;
        public float posY;
        public float rot;
        public float scale;

        public Texture2D tex;
        public Color col;
        private bool RT;

        public Shapes(float pX, float pY, float ro, float sc, Texture2D tx, bool RT2, Color co)
        {
            posX = pX;
            posY = pY;
            rot = ro;
            scale = sc;
            tex = tx;
            col = co;
            RT = RT2;


        }
        public void Draw(SpriteBatch sb)
        {
            if (RT == false)
            {
                sb.Draw(tex, new Vector2(posX, posY), null, col, rot, new Vector2(tex.Width / 2, tex.Height / 2), scale, SpriteEffects.None, 0);
            }
            else
            {
                sb.Draw(tex, new Vector2(posX, posY), null, Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);                
            }
        }

    }
}
