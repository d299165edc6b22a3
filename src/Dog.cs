/*
 * Bouncing dog with simple gravity. Update sometimes launches a jump while the dog is below y 600,
 * adds gravity while it is above, and moves it by half its velocity. It then clamps the dog to the
 * screen: horizontal speed reverses at the walls and downward speed is damped on the floor at 640.
 * newJump is true only on the frame a jump starts.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ValvaRio
{
    class Dog
    {
        public Vector2 pos, speed;
        public float leg1Rot, leg2Rot;
        public bool leg1, leg2, newJump;
        public int open;
        Random rand = new Random();

        public Dog()
        {
            // Starts at y 620, already low enough to jump.
            pos = new Vector2(50, 600 + 20);
            speed = new Vector2(20, 0);
        }
        public void Update(float dead)
        {
            newJump = false;
            // Roughly a one-in-twenty chance per update.
            if (pos.Y > 600 && rand.Next(20) == 4)
            {
                speed.Y = -60;
                newJump = true;
            } 
            if (pos.Y < 600)
            {
                speed.Y += 1;
            }
            pos += speed / 2;

            // The right wall applies only while dead is under 20. Otherwise the dog can leave to
            // the right.
            if (dead < 20 && pos.X > 1280)
            {
                pos.X = 1280 - 50;
                if (speed.X > 0)
                {
                    speed.X *= -1;
                }
            }
            if (pos.X < 0)
            {
                pos.X = 0;
                if (speed.X < 0)
                {
                    speed.X *= -1;
                }
            }
            if (pos.Y > 720 - 80)
            {
                pos.Y = 720 - 80;
                // Downward speed is scaled by 0.8 but not reversed, so the dog settles rather than
                // bouncing.
                if (speed.Y > 5)
                {
                    speed.Y *= .8f;
                }
            }
            if (pos.Y < 0)
            {
                pos.Y = 0;
                if (speed.Y < 0)
                {
                    speed.Y *= -1;
                }
            }
        }
        public void Draw(SpriteBatch sb, Texture2D tex)
        {
            sb.Draw(tex, pos, null, Color.White, 0, new Vector2(tex.Width / 2, tex.Height / 2), 1, SpriteEffects.None, 1);
        }
    }
}
