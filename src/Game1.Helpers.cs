/*
 * Game1's helpers for drawing menus, measuring collision distances from background pixels, and
 * resizing the arrays of enemy rows, showScore entries, players and bullets. The array helpers
 * build a new array sized from a shared count and return it for the caller to store; minusScore
 * and addScore also write it to ss2. minusLine and addLine change Lines themselves, while
 * scoreMulti and numBullets must already hold the new size before their helpers run. Positions
 * assume a 1280 by 720 screen, the bounds CreateCollisionTexture checks, and levels1 is read at
 * level - 1 because level counts from 1.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace ValvaRio
{
    public partial class Game1 : Game
    {
        /// <summary>
        /// Draws menu x for one frame: the title, the options with the one at select highlighted,
        /// and for menu 3 the level list with medals, scores and locks. Titles and highlighted text
        /// are drawn twice at one spot, font2 underneath in a dark colour and font on top. Origins
        /// are half the size measured with font, which centres the text because the origin is
        /// applied before the scale.
        /// </summary>
        void DrawMenu(int x)
		{
            stringSize = font.MeasureString(menus[x].title); //Center text

            // Menu 3's title is left-aligned at (200, 85) with only its height centred; menu 4
            // uses half size at y 100, and every other menu uses full size at y 200.
            if (x == 3)
            {
				spriteBatch.DrawString(font2, menus[x].title, new Vector2(200, 85), Color.Black,
					0, new Vector2(0,stringSize.Y / 2), .75f, SpriteEffects.None, 1);
				spriteBatch.DrawString(font, menus[x].title, new Vector2(200, 85), Color.DarkKhaki,
					0, new Vector2(0, stringSize.Y / 2), .75f, SpriteEffects.None, 1);
            }
            else if (x == 4)
            {
                spriteBatch.DrawString(font2, menus[x].title, new Vector2(GraphicsDevice.Viewport.Width / 2, 100), Color.Black,
                0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .5f, SpriteEffects.None, 1);
                spriteBatch.DrawString(font, menus[x].title, new Vector2(GraphicsDevice.Viewport.Width / 2, 100), Color.DarkKhaki,
                    0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .5f, SpriteEffects.None, 1);
            }
			else
			{
				spriteBatch.DrawString(font2, menus[x].title, new Vector2(GraphicsDevice.Viewport.Width / 2, 200), Color.Black,
				0, new Vector2(stringSize.X / 2, stringSize.Y / 2), 1, SpriteEffects.None, 1);
				spriteBatch.DrawString(font, menus[x].title, new Vector2(GraphicsDevice.Viewport.Width / 2, 200), Color.DarkKhaki,
					0, new Vector2(stringSize.X / 2, stringSize.Y / 2), 1, SpriteEffects.None, 1);
			}

            // select is wrapped here, while drawing, so input code may step one past either end:
            // with 4 options, 4 becomes 0 and -1 becomes 3.
            if (select > menus[x].options - 1) //Keep scrolling through items
                select = 0;
            if (select < 0)
                select = menus[x].options - 1;

			for (int i = 0; i < menus[x].options; i++)
			{
				stringSize = font.MeasureString(menus[x].text[i]);//Center text
                if (x == 3) //Level Menu
                {
					// A medal shows when the saved score meets that level's threshold, at x 900,
					// 950 and 1000 on the row's y of 140 + 40i, so row 3 sits at 260; medals are
					// skipped in marathon and on the last row.
					if (!marathon && i < menus[x].options - 1)  //draw stars
					{
						if (saveData1.score[i] >= levels1[i].bronze)
						{
							spriteBatch.Draw(bronze, new Vector2(900, 140 + (i * 40)), null,
							Color.White, 0, new Vector2(gold.Width / 2, gold.Height / 2), .25f, SpriteEffects.None, 1);
						}
						if (saveData1.score[i] >= levels1[i].silver)
						{
							spriteBatch.Draw(silver, new Vector2(950, 140 + (i * 40)), null,
							Color.White, 0, new Vector2(gold.Width / 2, gold.Height / 2), .25f, SpriteEffects.None, 1);
						}						
						if (saveData1.score[i] >= levels1[i].gold)
						{
							spriteBatch.Draw(gold, new Vector2(1000, 140 + (i * 40)), null,
							Color.White, 0, new Vector2(gold.Width / 2, gold.Height / 2), .25f, SpriteEffects.None, 1);
						}
                    }

					if (select == i)
					{
						stringSize = font.MeasureString(menus[x].text[i]);
						spriteBatch.DrawString(font2, menus[x].text[i], new Vector2(270, 140 + (i * 40)), Color.IndianRed,
							0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
						spriteBatch.DrawString(font, menus[x].text[i], new Vector2(270, 140 + (i * 40)), Color.DarkKhaki,
							0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
						// Rows below 11 show a score centred at x 640, taken from score in level
						// mode, iscore in marathon with invader, and mscore otherwise; the
						// branches below repeat this choice in grey.
						if(i < 11)
                        {
							if (!marathon)
							{
								stringSize = font.MeasureString(saveData1.score[i].ToString());
								spriteBatch.DrawString(font2, saveData1.score[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.IndianRed,
									0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
								spriteBatch.DrawString(font, saveData1.score[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.DarkKhaki,
									0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
							}
							else
							{
								if (invader)
								{
									stringSize = font.MeasureString(saveData1.iscore[i].ToString());
									spriteBatch.DrawString(font2, saveData1.iscore[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.IndianRed,
										0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
									spriteBatch.DrawString(font, saveData1.iscore[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.DarkKhaki,
										0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
								}
								else
								{
									stringSize = font.MeasureString(saveData1.mscore[i].ToString());
									spriteBatch.DrawString(font2, saveData1.mscore[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.IndianRed,
										0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
									spriteBatch.DrawString(font, saveData1.mscore[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.DarkKhaki,
										0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
								}
							}
						}
					}
                    else
                    {
                        // Past row 9, row 11 is grey with no score; the other rows are black with
                        // no score until levelMade is true, then grey with a score.
                        if (i > 9)
                        {
                            if (i == 11)
                            {
                                stringSize = font.MeasureString(menus[x].text[i]);
                                spriteBatch.DrawString(font2, menus[x].text[i], new Vector2(270, 140 + (i * 40)), Color.Gray,
                                    0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
                            }
                            else
                            {
								if (!levelMade)
								{
									stringSize = font.MeasureString(menus[x].text[i]);
									spriteBatch.DrawString(font2, menus[x].text[i], new Vector2(270, 140 + (i * 40)), Color.Black,
										0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
								}
								else
								{
									stringSize = font.MeasureString(menus[x].text[i]);
									spriteBatch.DrawString(font2, menus[x].text[i], new Vector2(270, 140 + (i * 40)), Color.Gray,
										0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
									if (!marathon)
									{
										stringSize = font.MeasureString(saveData1.score[i].ToString());
										spriteBatch.DrawString(font2, saveData1.score[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.Gray,
											0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
									}
									else
									{
										if (invader)
										{
											stringSize = font.MeasureString(saveData1.iscore[i].ToString());
											spriteBatch.DrawString(font2, saveData1.iscore[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.Gray,
												0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
										}
										else
										{
											stringSize = font.MeasureString(saveData1.mscore[i].ToString());
											spriteBatch.DrawString(font2, saveData1.mscore[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.Gray,
												0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
										}
									}
								}
                            }
                        }
                        else
                        {
                            if (i == 0)
                            {
                                stringSize = font.MeasureString(menus[x].text[i]);
                                spriteBatch.DrawString(font2, menus[x].text[i], new Vector2(270, 140 + (i * 40)), Color.Gray,
                                    0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
								if (i < 11)
								{
									if (!marathon)
									{
										stringSize = font.MeasureString(saveData1.score[i].ToString());
										spriteBatch.DrawString(font2, saveData1.score[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.Gray,
											0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
									}
									else
									{
										if (invader)
										{
											stringSize = font.MeasureString(saveData1.iscore[i].ToString());
											spriteBatch.DrawString(font2, saveData1.iscore[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.Gray,
												0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
										}
										else
										{
											stringSize = font.MeasureString(saveData1.mscore[i].ToString());
											spriteBatch.DrawString(font2, saveData1.mscore[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.Gray,
												0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
										}
									}
								}
                            }
                            else
                            {
                                // Row i is open when row i - 1 has a level-mode score above 0
                                // (read even in marathon) and the game is not in trial mode;
                                // closed rows are black with no score. With scores 320000 and 0,
                                // row 1 is open and row 2 closed, and row 0 is always open.
                                if (saveData1.score[i - 1] > 0 && !Guide.IsTrialMode)
                                {
									stringSize = font.MeasureString(menus[x].text[i]);
									spriteBatch.DrawString(font2, menus[x].text[i], new Vector2(270, 140 + (i * 40)), Color.Gray,
										0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
									if (i < 11)
									{
										if (!marathon)
										{
											stringSize = font.MeasureString(saveData1.score[i].ToString());
											spriteBatch.DrawString(font2, saveData1.score[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.Gray,
												0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
										}
										else
										{
											if (invader)
											{
												stringSize = font.MeasureString(saveData1.iscore[i].ToString());
												spriteBatch.DrawString(font2, saveData1.iscore[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.Gray,
													0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
											}
											else
											{
												stringSize = font.MeasureString(saveData1.mscore[i].ToString());
												spriteBatch.DrawString(font2, saveData1.mscore[i].ToString(), new Vector2(640, 140 + (i * 40)), Color.Gray,
													0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
											}
										}
									}
								}
                                else
                                {
									stringSize = font.MeasureString(menus[x].text[i]);
									spriteBatch.DrawString(font2, menus[x].text[i], new Vector2(270, 140 + (i * 40)), Color.Black,
										0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .45f, SpriteEffects.None, 1);
                                }
                            }
                        }
                    }

                }
                else
                {
                    // Other menus stack their options 50 pixels apart from y 300 on the screen's
                    // centre line; only the selected option gets the font2 layer.
                    if (select == i) //Highlight selected menu option
                    {
						spriteBatch.DrawString(font2, menus[x].text[i], new Vector2(GraphicsDevice.Viewport.Width / 2, 300 + i * 50), Color.IndianRed,
							0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .5f, SpriteEffects.None, 1);
						spriteBatch.DrawString(font, menus[x].text[i], new Vector2(GraphicsDevice.Viewport.Width / 2, 300 + i * 50), Color.DarkKhaki,
							0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .5f, SpriteEffects.None, 1);
                    }
                    else
					{
						spriteBatch.DrawString(font, menus[x].text[i], new Vector2(GraphicsDevice.Viewport.Width / 2, 300 + i * 50), Color.Gray,
							0, new Vector2(stringSize.X / 2, stringSize.Y / 2), .5f, SpriteEffects.None, 1); 
					}
				}
			}
            // The music toggle highlights On/ or /Off from saveData1.music and greys the other
            // word; its origin reuses the height that stringSize still holds from the last option.
            if (x == 1) //settings menu
            {//music toggle
                if (saveData1.music)
                {
					spriteBatch.DrawString(font2, "On/", new Vector2(705, 450), Color.IndianRed,
					0, new Vector2(0, stringSize.Y / 2), .5f, SpriteEffects.None, 1);
					spriteBatch.DrawString(font, "On/", new Vector2(705, 450), Color.DarkKhaki,
					0, new Vector2(0, stringSize.Y / 2), .5f, SpriteEffects.None, 1);
					spriteBatch.DrawString(font, "Off", new Vector2(780, 450), Color.Gray,
					0, new Vector2(0, stringSize.Y / 2), .5f, SpriteEffects.None, 1);
				}
				else
				{
					spriteBatch.DrawString(font2, "/Off", new Vector2(760, 450), Color.IndianRed,
					0, new Vector2(0, stringSize.Y / 2), .5f, SpriteEffects.None, 1);
					spriteBatch.DrawString(font, "/Off", new Vector2(760, 450), Color.DarkKhaki,
					0, new Vector2(0, stringSize.Y / 2), .5f, SpriteEffects.None, 1);
					spriteBatch.DrawString(font, "On", new Vector2(705, 450), Color.Gray,
					0, new Vector2(0, stringSize.Y / 2), .5f, SpriteEffects.None, 1);
				}
            }
		}

        /// <summary>
        /// Counts the transparent pixels in colbox before the first non-transparent one, into the
        /// distance field chosen by side (0 left, 1 right, 2 top, 3 bottom), and sets collided. The
        /// colbox part of bg is copied to a render target of the box's size and read back row by
        /// row from the top-left. It is then scanned forward when UD is false, or backward from the
        /// bottom-right when UD is true.
        /// </summary>
        void CreateCollisionTexture(int side, bool UD)
        {
            // The distance starts at 1 and gains one per transparent pixel, so it ends as 1 plus
            // the number of pixels before the hit.
            if (side == 0)
                leftDist = 1;
            if (side == 1)
                rightDist = 1;
            if (side == 2)
                topDist = 1;
            if (side == 3)
                bottomDist = 1;

            if (colbox.Height == 0) //No div by 0
                colbox.Height = 1;
            if (colbox.Width == 0)  //No div by 0
                colbox.Width = 1;

            // Flipping a negative size keeps the same area: X 100 with Width -30 becomes X 70 with
            // Width 30.
            if (colbox.Height < 0) //No stretching it weird
            {
                colbox.Y += colbox.Height;
                colbox.Height *= -1;
            }
            if (colbox.Width < 0) //No stretching it weird
            {
                colbox.X += colbox.Width;
                colbox.Width *= -1;
            }

            // A box that crosses the screen edge is not sampled and counts as a collision, leaving
            // the distance at 1.
            if (colbox.Top >= 0 && colbox.Left >= 0 && colbox.Bottom <= 720 && colbox.Right <= 1280)
            {//No draw off screen error
                colRT = new RenderTarget2D(GraphicsDevice, colbox.Width, colbox.Height);
                graphics.GraphicsDevice.SetRenderTarget(colRT);

                graphics.GraphicsDevice.Clear(ClearOptions.Target, Color.Transparent, 0, 0);//Fill w/ nothing

                spriteBatch.Begin();
                // Source and destination are the same size, so pixel k of the target is bg's texel
                // at (colbox.X + k % Width, colbox.Y + k / Width).
                spriteBatch.Draw(bg, new Rectangle(0, 0, colRT.Width, colRT.Height), colbox,
                    Color.White, 0, new Vector2(0, 0), SpriteEffects.None, .5f);

                spriteBatch.End();
                graphics.GraphicsDevice.SetRenderTarget(null);

                colTex = colRT;
                int texSize = colTex.Width * colTex.Height;
                Color[] colorCol = new Color[texSize];
                colTex.GetData(0, null, colorCol, 0, texSize);//Get the pixel data
                colRT.Dispose();

                // Any pixel not exactly Color.Transparent counts as solid. For example, clear,
                // clear, solid gives a distance of 3 and collided true; if every pixel is clear,
                // collided ends false and the distance is 1 plus the pixel count.
                if (!UD)//Left to Right
                {
                    foreach (Color col in colorCol)
                    {
                        if (col != Color.Transparent)//Something here
                        {
                            collided = true; //Stop comparing and exit
                            break;
                        }
                        else
                        {//nothing here, add one to dist
                            if (side == 0)
                                leftDist += 1;
                            if (side == 1)
                                rightDist += 1;
                            if (side == 2)
                                topDist += 1;
                            if (side == 3)
                                bottomDist += 1;

                            collided = false;
                        }
                    }
                }
                else //Right to Left
                {
                    for (int i = texSize - 1; i >= 0; i--) //Compare pixel data
                    {
                        if (colorCol[i] != Color.Transparent)//Something here
                        {
                            collided = true; //Stop comparing and exit
                            break;
                        }
                        else
                        {//nothing here, add one to dist
                            if (side == 0)
                                leftDist += 1;
                            if (side == 1)
                                rightDist += 1;
                            if (side == 2)
                                topDist += 1;
                            if (side == 3)
                                bottomDist += 1;

                            collided = false;
                        }
                    }
                }
            }
            else
                collided = true;//Off screen, collided
        }

        Enemy[] minusLine()
		{
			if (Lines > 1)
			{
				Lines--;
				Enemy[] E = new Enemy[levels1[level - 1].enemiesX * Lines];

				for (int i = 0; i < levels1[level - 1].enemiesX * Lines; i++)
				{
					E[i] = enemies1[i + levels1[level - 1].enemiesX];
					E[i].pos.Y -= 1;
				}
				grid1.height--;
				if (enemyMovement == 0)
				{
					enemyMovement = 1;
				}
				else if (enemyMovement == 1)
				{
					enemyMovement = 0;
				}
				return E;
			}
			else
				return enemies1;
		}

		/// <summary>
		/// Appends a row at the end of the array, up to 70 lines; at the cap nothing changes. Old
		/// enemies keep their slots, and the new ones get pos.Y equal to the new Lines and pos.X
		/// from 1 to enemiesX.
		/// </summary>
		Enemy[] addLine()
		{
			if (Lines < 70)
			{
				Lines++;

				// In marathon, each added row also raises enSpeed by 0.1 and numBullets by one in
				// this level's levels1 entry. It then rebuilds missile1 with every missile at y
				// 1000, below the screen, replacing any missiles in flight.
				if (marathon)
				{
					levels1[level-1].enSpeed += .1f;
					levels1[level - 1].numBullets += 1;
					missile1 = new Missile[levels1[level - 1].numBullets];
					for (int i = 0; i < levels1[level - 1].numBullets; i++)
					{
						missile1[i] = new Missile();
						missile1[i].pos.Y = 1000;
					}
				}

				Enemy[] E = new Enemy[levels1[level-1].enemiesX * Lines];
				for (int i = 0; i < levels1[level-1].enemiesX * (Lines - 1); i++)
				{
					E[i] = enemies1[i];
				}
				int count = 1;
				for (int i = levels1[level - 1].enemiesX * (Lines - 1); i < levels1[level - 1].enemiesX * Lines; i++)
				{
					E[i] = new Enemy();
					E[i].pos.Y = Lines;

					E[i].pos.X = count;
					count++;
					// New enemies are spaced enemyDist apart from bounceL and start above the top
					// edge: bounceL 100 and enemyDist 50 put the third one at (200, -125).
					E[i].viewPos.X = levels1[level - 1].bounceL + (E[i].pos.X - 1) * levels1[level - 1].enemyDist;
					E[i].viewPos.Y = -25 - levels1[level - 1].enemyDist * 2;

				}
				grid1.height++;
				return E;
			}
			else
				return enemies1;
		}

		/// <summary>
		/// Fills the first scoreMulti - 1 slots of ss2 from ss1 shifted down one, which drops
		/// ss1[0] and leaves the last slot unset; ss1 needs at least scoreMulti entries.
		/// </summary>
		showScore[] minusScore()
		{
			ss2 = new showScore[scoreMulti];
			for (int i = 0; i < scoreMulti-1; i++)
			{
                ss2[i] = ss1[i + 1];
			}
			return ss2;
		}

		/// <summary>
		/// Copies the first scoreMulti - 1 entries and puts a new showScore at the enemy's viewPos
		/// in the last slot, given scoreMulti, or 1 in invader; with scoreMulti 3 it lands in slot
		/// 2.
		/// </summary>
		showScore[] addScore(Enemy e)
		{
			ss2 = new showScore[scoreMulti];
			for (int i = 0; i < scoreMulti - 1; i++)
			{
                ss2[i] = ss1[i];
			}

			if (!invader)
			{
				ss2[scoreMulti - 1] = new showScore(e.viewPos, scoreMulti);
			}
			else
            {
				ss2[scoreMulti - 1] = new showScore(e.viewPos, 1);
			}

			return ss2;
		}

        /// <summary>
        /// Sets numPlayers to 2 at once and returns players[0] plus a new player with health 10 at
        /// the screen centre (640, 360). The new player holds four queued bullet types, each from 0
        /// to bTypes inclusive, because Random.Next excludes its upper bound.
        /// </summary>
        Player[] addPlayer()
        {
            numPlayers = 2;

            Player[] p = new Player[2];
            p[0] = players[0];

            p[1] = new Player();
            p[1].health = 10;
			p[1].posX = 640;
			p[1].posY = 360;
			p[1].av2 = dog2L;

            p[1].nextBullet = new int[4];
            p[1].nextBullet[0] = randomize.Next(0, levels1[level - 1].bTypes + 1);
            p[1].nextBullet[1] = randomize.Next(0, levels1[level - 1].bTypes + 1);
            p[1].nextBullet[2] = randomize.Next(0, levels1[level - 1].bTypes + 1);
            p[1].nextBullet[3] = randomize.Next(0, levels1[level - 1].bTypes + 1);

            // A 0 is drawn once more and may stay 0: with bTypes 3 that happens with a chance of
            // 1/16.
            for (int i = 0; i < 4; i++)
            {
                if (p[1].nextBullet[i] == 0)
                {
                    p[1].nextBullet[i] = randomize.Next(0, levels1[level - 1].bTypes + 1);
                }
            }
            return p;
        }

		/// <summary>
		/// Adds player p's shot as the last of numBullets slots, so numBullets must already count
		/// it. The shot starts at an offset of (25 cos rot, -30 sin rot) from the player, the same
		/// point the guide lines use, and has type nextBullet[3], or 6 in invader.
		/// </summary>
		Bullet[] addBullet(int p)
		{
			Bullet[] b1 = new Bullet[numBullets];
			for (int i = 0; i < numBullets - 1; i++)
			{
				b1[i] = bullets1[i];
			}

            if (invader)
            {
                b1[numBullets - 1] = new Bullet(players[p].posX + 25 * (float)Math.Cos(players[p].rot),
                players[p].posY - 30 * (float)Math.Sin(players[p].rot), players[p].rot, 6);
            }
            else
            {
                b1[numBullets - 1] = new Bullet(players[p].posX + 25 * (float)Math.Cos(players[p].rot),
                players[p].posY - 30 * (float)Math.Sin(players[p].rot), players[p].rot, players[p].nextBullet[3]);
            }
			//Bullet cycling
			players[p].nextBullet[3] = players[p].nextBullet[2];
			// The queue moves toward slot 3, the one fired next; slot 0 is then refilled, or with
			// bombs on slot 0 stays as it is and slot 1 becomes 0.
			players[p].nextBullet[2] = players[p].nextBullet[1];
			players[p].nextBullet[1] = players[p].nextBullet[0];

            if (invader)
                players[p].nextBullet[0] = 6;
            else
            {
                if (!bombs)
                {
                    players[p].nextBullet[0] = randomize.Next(0, levels1[level - 1].bTypes + 1);
                    // A drawn 0 survives only when Next(1, 5) returns 2, a 1 in 4 chance;
                    // otherwise it is redrawn from 1 to bTypes.
                    if (players[p].nextBullet[0] == 0 && randomize.Next(1, 5) != 2)
                    {
                        players[p].nextBullet[0] = randomize.Next(1, levels1[level - 1].bTypes + 1);
                    }
                }
                else
                    players[p].nextBullet[1] = 0;
            }

			players[p].nextBulletPos = 38;
			return b1;
		}

		/// <summary>
		/// Drops the first bullet whose hit flag is set, copying the bullets before it and moving
		/// later ones down one slot. bullets1 must hold numBullets + 1 entries, so the caller
		/// lowers numBullets first. For example, numBullets 2 and [a, b hit, c] give [a, c]. The
		/// shared hit field stays true afterwards when a hit bullet was found.
		/// </summary>
		Bullet[] minusBullet()
		{
			players[0].fired = true; //button no longer depressed
			Bullet[] b1 = new Bullet[numBullets];

			hit = false;
			for (int i = 0; i < numBullets + 1; i++)
			{
				if (!hit)
				{
					if (bullets1[i].hit)
						hit = true;
					else
					{
						b1[i] = bullets1[i];
					}
				}
				else
				{
					b1[i - 1] = bullets1[i];
				}
			}
			return b1;
		}

		/// <summary>
		/// Sets player one's guide line from the muzzle point that addBullet uses, with length 700
		/// and direction (sin rot, -cos rot); at rot 0 that direction is (0, -1), straight up on
		/// screen.
		/// </summary>
		void createLine1(GameTime GT)
		{
			guideLine[0].posX = players[0].posX + 25 * (float)Math.Cos(players[0].rot);
			guideLine[0].posY = players[0].posY - 30 * (float)Math.Sin(players[0].rot);
			guideLine[0].angle.X = (float)Math.Sin(players[0].rot);
			guideLine[0].angle.Y = -(float)Math.Cos(players[0].rot);
            guideLine[0].rot = players[0].rot;
            guideLine[0].length = 700;
		}

		/// <summary>
		/// Does the same for players[1] and guideLine[1], so it needs the second player that
		/// addPlayer creates.
		/// </summary>
		void createLine2(GameTime GT)
		{
			guideLine[1].posX = players[1].posX + 25 * (float)Math.Cos(players[1].rot);
			guideLine[1].posY = players[1].posY - 30 * (float)Math.Sin(players[1].rot);
			guideLine[1].angle.X = (float)Math.Sin(players[1].rot);
			guideLine[1].angle.Y = -(float)Math.Cos(players[1].rot);
            guideLine[1].rot = players[1].rot;
            guideLine[1].length = 700;
		}
	}
}
