/*
 * Holds an enemy's state and draws its texture centred on viewPos at its current scale, which
 * starts at 0.5. The pos field is not used for drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ValvaRio
{
    class Enemy
    {
        public int type;
        public Vector2 pos;
        public Vector2 viewPos;
        public bool shooting;
        public bool matchedU = false, matchedD = false, matchedL = false, matchedR = false;
        public int numMatched = 0;
        public float scale;
        public int movingUp;

        public Enemy()
        {
            type = 0;
            scale = 0.5f;
        }

        public void Update()
        {
        }

        public void Draw(SpriteBatch sb, Texture2D tex)
        {
            sb.Draw(tex, viewPos, null, Color.White, 0, new Vector2(tex.Width / 2, tex.Height / 2), scale, SpriteEffects.None, 1);
        }
    }
}
