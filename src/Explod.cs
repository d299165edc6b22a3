/*
 * Growing explosion sprite. Each Draw call adds 0.01 to scale, starting from zero, then draws
 * centred on pos, so growth follows the number of draws.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ValvaRio
{
    class Explod
    {
        public float scale;
        public Vector2 pos;

        public Explod(Vector2 p)
        {
            scale = 0.0f;
            pos = p;
        }
        public void Draw(SpriteBatch sb, Texture2D tex)
        {
            scale += .01f;
            sb.Draw(tex, pos, null, Color.White, 0, new Vector2(tex.Width/2, tex.Height/2), scale, SpriteEffects.None, 1);
        }
    }
}
