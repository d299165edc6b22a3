/*
 * Holds a position and draws the texture there, untinted, with its top-left corner at pos. The
 * constructor and Update do nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ValvaRio
{
    class Missile
    {
        public Vector2 pos;

        public Missile()
        {
            
        }

        public void Update()
        {
            
        }

        public void Draw(SpriteBatch sb, Texture2D tex)
        {
            sb.Draw(tex, pos, Color.White);
        }
    }
}
