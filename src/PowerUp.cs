/*
 * Runs a pickup through numbered states. In state 1 it is carried across the screen by a plane
 * while bobbing up and down. State 2 is a thrown pickup with gravity and horizontal friction. In
 * states 3 to 6 it is drawn at a fixed slot, and state 0 means it is gone. Once the pickup leaves
 * state 1, the plane keeps accelerating off-screen in its direction of travel.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ValvaRio
{
    class PowerUp
    {
        public int type;
        public Vector2 pos;
        public bool goRight;
        public bool goUp;
        public int height;
        public int state;
        public float rot;
        public float rot2;
        public Vector2 speed;
        public Vector2 planePos;
        public Vector2 planeSpeed;
        public float scale;
        Random randomize = new Random();

        public PowerUp(float p, bool[] pu)
        {
            // Picks a type from 1 to 6; if that type is not enabled in pu (pu[type - 1] is false),
            // it falls back to type 1.
            type = randomize.Next(1, 7);
            if (pu[type - 1] != true)
                type = 1;

            // If type 1 is also disabled, construction stops here with state left at 0, so the
            // pickup is never updated or drawn as active.
            if (type == 1)
                if (pu[0] != true)
                    return;
            
            state = 1;
            height = 0;
            scale = 0.5f;

            // Chooses a side at random and places the pickup just off-screen there, heading
            // inward.
            if (randomize.Next(1, 3) == 2)
            {
                pos.X = -50;
                goRight = true;
            }
            else
            {
                pos.X = 1330;
                goRight = false;
            }

            // Clamps p to 150..400, so the start height is drawn from [100, p − 25): p = 500
            // becomes 400, giving Y in 100..374.
            if (p > 400)
                p = 400;
            else if (p < 150)
                p = 150;

            pos.Y = randomize.Next(100, (int)p - 25);
        }

        public void Update()
        {
            if (state == 1)
            {
                //Plane
                planeSpeed = speed;
                planePos.Y = pos.Y - 55;
                // The plane is offset differently by direction so it stays drawn next to the
                // pickup whichever way it faces.
                if (goRight == true)
                    planePos.X = pos.X - 80;
                else
                    planePos.X = pos.X - 48;

                //Powerup
                if (goRight == true)
                    pos.X = pos.X + 5;
                else
                    pos.X = pos.X - 5;

                if (pos.X > 1330 || pos.X < -50)
                    state = 0;

                // The bob keeps height between -25 and 25, moving 2 pixels per frame while away
                // from the ends and 1 pixel per frame within 10 of them, which eases the
                // turnarounds.
                if (goUp == true)
                {
                    pos.Y--;
                    height--;
                    if (height > -15)
                    {
                        pos.Y--;
                        height--;
                    }
                    if (height <= -25)
                        goUp = false;
                }
                else
                {
                    pos.Y++;
                    height++;
                    if (height < 15)
                    {
                        pos.Y++;
                        height++;
                    }
                    if (height >= 25)
                        goUp = true;
                }
            }
            else
                if (planePos.X > -255 && planePos.X < 1535)
                {
                    if (goRight == true)
                        planeSpeed.X++;
                    else
                        planeSpeed.X--;
                    planePos = planePos + planeSpeed;
                }

            //When pickup up
            if (state == 2)
            {
                // The thrown pickup is held between x = 180 and 1100, and its horizontal speed is
                // zeroed at either limit.
                if (pos.X > 1100)
                {
                    pos.X = 1100;
                    speed.X = 0;
                }
                if (pos.X < 180)
                {
                    pos.X = 180;
                    speed.X = 0;
                }

                pos = pos + speed;
                // Gravity adds 0.3 per frame downward while the pickup grows by 0.01 per frame
                // towards full size.
                speed.Y = speed.Y + 0.3f;
                if (scale < 1)
                    scale = scale + 0.01f;

                // Friction removes 0.1 per frame from horizontal speed: 0.35 becomes 0.25, 0.15
                // and 0.05, then snaps to 0.
                if (speed.X > 0.1)
                    speed.X = speed.X - 0.1f;
                else if (speed.X < -0.1)
                    speed.X = speed.X + 0.1f;
                else
                    speed.X = 0;
            }
            // State -1 ends only once the plane is past -50..1330.
            if (state == -1)
                if (planePos.X > 1330 || planePos.X < -50)
                    state = 0;
        }

        public void Draw(SpriteBatch sb, Texture2D tex, Texture2D tex2)
        {
            // The plane is drawn from its top-left corner at half size while within the same range
            // used for its movement.
            if (planePos.X > -255 && planePos.X < 1535)
                sb.Draw(tex2, planePos, null, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 1);

            // Eases rot towards rot2 by 0.1 per draw and snaps to it once within 0.1, so calling
            // Draw advances the rotation.
            if (rot < rot2 - 0.1)
                rot = rot + 0.1f;
            else if (rot > rot2 + 0.1)
                rot = rot - 0.1f;
            else
                rot = rot2;

            // States 3 and 4 draw at the left slot and 5 and 6 at the right; the even states are
            // tinted red.
            if (state == 3)
                sb.Draw(tex, new Vector2(182, 627), null, Color.White, 0, new Vector2(tex.Width / 2, tex.Height / 2), 0.5f, SpriteEffects.None, 1);
            else if (state == 4)
                sb.Draw(tex, new Vector2(182, 627), null, Color.Red, 0, new Vector2(tex.Width / 2, tex.Height / 2), 0.5f, SpriteEffects.None, 1);
            else if (state == 5)
                sb.Draw(tex, new Vector2(1112, 627), null, Color.White, 0, new Vector2(tex.Width / 2, tex.Height / 2), 0.5f, SpriteEffects.None, 1);
            else if (state == 6)
                sb.Draw(tex, new Vector2(1112, 627), null, Color.Red, 0, new Vector2(tex.Width / 2, tex.Height / 2), 0.5f, SpriteEffects.None, 1);
            else if (state == 1 || state == 2)
                sb.Draw(tex, pos, null, Color.White, rot, new Vector2(tex.Width / 2, tex.Height / 2), scale, SpriteEffects.None, 1);
        }
    }
}
