/*
 * Holds one level's settings, all passed to the constructor. Only bounceR is derived.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ValvaRio
{
    class Level
    {
        public Texture2D bg;
        public int enemiesX, enemyDist;
        public int bounceL, bounceR;
        public float enSpeed;
        public int target;
        public int bronze, silver, gold;
        public float TT;
        public int numBullets;
        public bool back2;
        public float line;
        public int bTypes;

        public Level(int enX, int enD, int bL, int t, float sp, int b, int s, int g, float tt, int nb, bool b2, float l, int bT)
        {
            enemiesX = enX;
            enemyDist = enD;
            bounceL = bL;
            // Mirrors bounceL across the 1280-pixel width. For example, bL 100 gives bounceR 1180.
            bounceR = 1280 - bounceL;
            enSpeed = sp;
            target = t;
            bronze = b;
            silver = s;
            gold = g;
            TT = tt;
            numBullets = nb;
            back2 = b2;
            line = l;
            bTypes = bT;
        }
    }
}
