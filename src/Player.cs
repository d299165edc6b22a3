/*
 * Holds a player's state as public fields with no behaviour of its own. A new player starts with
 * health 10 at (640, 0).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Timers;

namespace ValvaRio
{
    class Player
    {
        public int health = 10;
        public float posX = 640, posY = 0;
        public float speedX, speedY;
        public int jump = 0;
        public float rot, rot2;
        public bool onGround;
        public int playerHit;
        public float playerHitTime = 0;
        public float playerHurtTime = 0;
        public float healthRot = 0;

        public GamePadState player1;
        /// <summary>
        /// This array starts null because nothing here allocates it.
        /// </summary>
        public int[] nextBullet;
        public float nextBulletPos;
        public Vector2 shadowPos;
        public float shadowScale;
        public Color shadowCol;
        public bool dead;
        public Texture2D av2;
        public float wheelPos, wheelRot;
        public bool fired;
        public bool powerUp;
        public float vibr = 0, explo = 0;
    }
}
