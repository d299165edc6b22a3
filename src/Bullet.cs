/*
 * Moves a projectile across a 1280x720 field, reflecting it off the edges and deriving a heading
 * angle from its velocity each frame, then draws it centred on its position. Callers construct it
 * with a start point and launch angle, call Update once per frame (passing GMT to halve its step),
 * and call Draw to render it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ValvaRio
{
    class Bullet
    {
        public int type;
        public Vector2 pos;
        public Vector2 speed;
        public float elapsed;
        public bool hit;
        public float combinedSpeed;
        public float angle;

        public Bullet(float pX, float pY, float r, int t)
        {
            pos.X = pX;
            pos.Y = pY;
            // Angle r is measured from straight up, clockwise: r = 0 gives speed (0, -15) and r =
            // π/2 gives (15, 0), always 15 pixels per frame.
            speed.X = 15 * (float)Math.Sin(r);
            speed.Y = -15 * (float)Math.Cos(r);

            type = t;
        }

        public void Update(bool GMT)
        {
            // Bouncing flips a component only while the position is on or past an edge, so a
            // bullet that overshoots stays past the edge for at least one frame.
            if(pos.X <= 0 || pos.X >= 1280)
                speed.X = speed.X * -1;

            if (pos.Y <= 0 || pos.Y >= 720)
                speed.Y = speed.Y * -1;

            // Keeps each component non-zero so the Atan divisions below never divide by zero.
            if (speed.X == 0)
                speed.X = speed.X + 0.0001f;
            if (speed.Y == 0)
                speed.Y = speed.Y + 0.0001f;

            if (GMT != true)
            {
                pos.X = pos.X + speed.X;
                pos.Y = pos.Y + speed.Y;
            }
            else
            {
                pos.X = pos.X + (speed.X / 2);
                pos.Y = pos.Y + (speed.Y / 2);
            }

            // Converts the velocity into a clockwise angle from up: speed (0.0001, -15) gives
            // about 0 and speed (15, 0.0001) gives about π − π/2 = π/2.
            if (speed.Y > 0)
                angle = (float)((Math.PI) - Math.Atan(speed.X / speed.Y));
            else if (speed.Y < 0)
                angle = (float)(Math.Atan(speed.X / -speed.Y));
            else if (speed.X > 0)
                angle = 0.5f * (float)Math.PI;
            else if (speed.X < 0)
                angle = 1.5f * (float)Math.PI;

            // Wraps the angle into (0, 2π].
            if (angle <= 0)
                angle = angle + (float)(2 * (Math.PI));
            if (angle > 2 * Math.PI)
                angle = angle - (float)(2 * (Math.PI));
        }

        public void Draw(SpriteBatch sb, Texture2D tex)
        {
            // Type 6 is drawn at full texture size; all other types are drawn at one fifth.
            if (type == 6)
                sb.Draw(tex, pos, null, Color.White, 0, new Vector2(tex.Width / 2, tex.Height / 2), 1f, SpriteEffects.None, 1);
            else
                sb.Draw(tex, pos, null, Color.White, 0, new Vector2(tex.Width / 2, tex.Height / 2), 0.2f, SpriteEffects.None, 1);
        }
    }
}
