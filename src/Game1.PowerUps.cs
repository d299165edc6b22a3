/*
 * Applies a power-up's effect when it is used from slot i2. It first advances that slot's state,
 * then acts by type: armour, halved enemy speed, a new dog, pushing the enemies back, or bombs
 * with cleared bullet counters.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ValvaRio
{
	public partial class Game1 : Game
	{
		private void usePowerUp(int type, int i, int i2)
		{
			// Nothing happens while the other slot's power-up is in state 4.
			if (i2 == 0 && powerUp1[1].state != 4 || i2 == 1 && powerUp1[0].state != 4)
			{
				if (powerUp1[i2].state == 3)
				{
					powerUp1[i2].state = 4;
				}
				if (powerUp1[i2].state == 5)
				{
					powerUp1[i2].state = 6;
				}
				if (type == 2)
				{
					powerUpTime = 0f;
					armour = true;
				}
				if (type == 3)
				{
					GMT = true;
					// Halves the current level's enemy speed in place.
					levels1[level - 1].enSpeed /= 2f;
					powerUpTime = 0f;
				}
				if (type == 4)
				{
					dog1 = new Dog();
					powerUpTime = 10f;
					dogGrowl.Resume();
				}
				if (type == 5)
				{
					striking = true;
					if (enemyMovement == 2 || enemyMovement == 3)
					{
						// At or below Y 360 the push doubles, so an enemyDist of 40 moves the
						// enemies by 80.
						if (enemies1[0].viewPos.Y >= 360f)
						{
							enMove2 = enMove - levels1[level - 1].enemyDist * 2;
							enMove -= levels1[level - 1].enemyDist * 2;
							grid1.height--;
						}
						else
						{
							enMove2 = enMove - levels1[level - 1].enemyDist;
							enMove -= levels1[level - 1].enemyDist;
						}
					}
					else if (enemies1[0].viewPos.Y >= 360f)
					{
						enMove2 = enemies1[0].viewPos.Y - levels1[level - 1].enemyDist * 2;
						grid1.height -= 2;
					}
					else
					{
						enMove2 = enemies1[0].viewPos.Y - levels1[level - 1].enemyDist;
						grid1.height--;
					}
					powerUpTime = 0f;
				}
				if (type == 6)
				{
					powerUpTime = 15f;
					// Four bullet counters are reset for each player; the second player's are
					// reset only when numPlayers is 2.
					for (int j = 0; j < 4; j++)
					{
						players[0].nextBullet[j] = 0;
					}
					bombs = true;
					if (numPlayers == 2)
					{
						for (int k = 0; k < 4; k++)
						{
							players[1].nextBullet[k] = 0;
						}
					}
				}
			}
		}
	}
}
