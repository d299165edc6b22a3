/*
 * Drifting cloud sprite. The constructor randomizes its position, alpha, rotation, speed and alpha
 * drift. Update moves it by wind times speed and wraps it around a 1280x720 area, pulses its alpha
 * between about 150 and 250, and eases its tint toward white or gray depending on rain. Draw
 * renders it centred on pos. tex must be assigned before Update or Draw, since both read its size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;

namespace ValvaRio
{
    class Cloud
    {
        public Texture2D tex;
        public Vector2 pos;
        public Color col;
        public float alpha, rot, scale, speed, fade;

        public Cloud(bool rain, Random randomize)
        {
            pos.X = randomize.Next(1280);
            pos.Y = randomize.Next(200);
            alpha = randomize.Next(150, 250);
            // Next(63)/10 gives 0.0 to 6.2 radians, close to a full turn.
            rot = randomize.Next(63) / 10f;
            scale = 1;
            speed = randomize.Next(10);
            // Gives -0.10 to 0.09 of alpha change per update.
            fade = randomize.Next(-10, 10) / 100f;
            if(rain == true)
                col = Color.Gray;
            else
                col = Color.White;
        }
        public void Update(bool rain, Vector2 wind)
        {
            pos += wind * speed;
            // Uses half the scaled width, so the cloud is fully off-screen before it reappears.
            // For example, with width 200 and scale 1, passing 1380 jumps it to -100.
            if (pos.X > 1280 + (tex.Width / 2) * scale) pos.X = -((tex.Width / 2) * scale);
            if (pos.X < -((tex.Width / 2) * scale)) pos.X = 1280 + (tex.Width / 2) * scale;
            if (pos.Y > 720 + (tex.Height / 2) * scale) pos.Y = -((tex.Height / 2) * scale);
            if (pos.Y < -((tex.Height / 2) * scale)) pos.Y = 720 + (tex.Height / 2) * scale;
            // Reverses the drift once alpha leaves 150–250. Alpha may overshoot by one step.
            if ((alpha > 250 && fade > 0) || (alpha < 150 && fade < 0)) fade *= -1;
            alpha += fade;
            col.A = (byte)alpha;
            // Steps the tint by one per update toward white (255) without rain, and toward gray
            // (128) with rain.
            if (rain == false && col.R < 255)
            {
                col.R += 1;
                col.G += 1;
                col.B += 1;
            }
            if (rain == true && col.R > 128)
            {
                col.R -= 1;
                col.G -= 1;
                col.B -= 1;
            }
        }
        public void Draw(SpriteBatch sb)
        {
            sb.Draw(tex, pos, null, col, rot, new Vector2(tex.Width / 2, tex.Height / 2), scale, SpriteEffects.None, 1);
        }
    }
}
