/*
 * Renders each frame by branching on the shared integer state. States 13 and 14 show only a
 * pulsing saving or loading caption. Every other value first refreshes off-screen render targets
 * for the composite wheel and the player cars, then draws the menu, game, results, unlock, ending
 * or editor layers in one sprite batch. Drawing also changes game state: it advances animation
 * counters (sailsRot, wheelPos, healthRot, viewScore, strikePos, rain, dog legs) and, when an
 * enemy crosses the level's line, ends the round. Layer order inside the batch decides what covers
 * what.
 */
namespace ValvaRio
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// The framework calls this once per frame, and many fields are stepped here by fixed
        /// amounts per call. Animation speed is therefore tied to the frame rate; for example,
        /// sailsRot grows 0.01 per call, about 629 calls per full turn of the sails.
        /// </summary>
        protected override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // In state 13 the alpha of both caption colours ping-pongs by 1 per frame, and loadCol
            // picks the direction. Rising from 50, A reaches 251 after 201 frames, then loadCol
            // flips and A falls to 49 before rising again. The pulse stays between about 50 and
            // 251, so the byte never wraps.
            if (state == 13)
            {
                if (loadCol)
                {
                    loadCol1.A += 1;
                    loadCol2.A += 1;
                    // The check comes after the increment, so 251 stops the rise before the byte
                    // can reach 255 and wrap to 0. Only loadCol1 is tested. loadCol2 takes the
                    // same steps, so it stays in step only if both started with the same alpha.
                    if (loadCol1.A > 250)
                    {
                        loadCol = false;
                    }
                }
                else
                {
                    loadCol1.A -= 1;
                    loadCol2.A -= 1;
                    if (loadCol1.A < 50)
                    {
                        loadCol = true;
                    }
                }
                // These two branches clear to black, draw only the caption and then go straight to
                // base.Draw. The render-target pass, the film overlay and every other layer are
                // skipped while saving or loading.
                this.GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.Black);
                spriteBatch.Begin();
                // The caption is drawn twice at the same point and at half scale: font2 in
                // loadCol1 first, then font in loadCol2 on top. This font2-under-font pairing
                // gives every text in this method its two-layer look.
                spriteBatch.DrawString(font2, "saving...", new Microsoft.Xna.Framework.Vector2(400, 250), loadCol1, 0f, new Microsoft.Xna.Framework.Vector2(0, 0), 0.5f, 0, 1);
                spriteBatch.DrawString(font, "saving...", new Microsoft.Xna.Framework.Vector2(400, 250), loadCol2, 0f, new Microsoft.Xna.Framework.Vector2(0, 0), 0.5f, 0, 1);
                spriteBatch.End();
            }
            else if (state == 14)
            {
                // Same pulse as state 13 with the loading caption. Both states share loadCol,
                // loadCol1 and loadCol2, so moving from one state to the other continues the pulse
                // where it was.
                if (loadCol)
                {
                    loadCol1.A += 1;
                    loadCol2.A += 1;
                    if (loadCol1.A > 250)
                    {
                        loadCol = false;
                    }
                }
                else
                {
                    loadCol1.A -= 1;
                    loadCol2.A -= 1;
                    if (loadCol1.A < 50)
                    {
                        loadCol = true;
                    }
                }
                this.GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.Black);
                spriteBatch.Begin();
                spriteBatch.DrawString(font2, "loading...", new Microsoft.Xna.Framework.Vector2(400, 250), loadCol1, 0f, new Microsoft.Xna.Framework.Vector2(0, 0), 0.5f, 0, 1);
                spriteBatch.DrawString(font, "loading...", new Microsoft.Xna.Framework.Vector2(400, 250), loadCol2, 0f, new Microsoft.Xna.Framework.Vector2(0, 0), 0.5f, 0, 1);
                spriteBatch.End();
            }
            else
            {
                // The off-screen pass runs for any positive state except 13 and 14. It must finish
                // before the back buffer is cleared below, because each SetRenderTarget(null)
                // hands drawing back to the back buffer, which is then cleared and filled.
                if (state > 0)
                {
                    // The composite big wheel is rebuilt only in state 1 on level 4 or level 11,
                    // whatever the custom baseLevel. In other states this method does not redraw
                    // bwRT, so the wheel drawn from it keeps its last picture.
                    if ((state == 1 && level == 4) || (state == 1 && level == 11))
                    {
                        graphics.GraphicsDevice.SetRenderTarget(bwRT);
                        // Only the colour target is cleared, to transparent. Without this, last
                        // frame's pieces would remain, and the area around the wheel must stay
                        // see-through when the target is drawn into the scene.
                        graphics.GraphicsDevice.Clear(Microsoft.Xna.Framework.Graphics.ClearOptions.Target, Microsoft.Xna.Framework.Color.Transparent, 0f, 0);
                        spriteBatch.Begin();
                        // The hub bigWheel1 is centred at (145,145). The eight bigWheel2 pieces
                        // around it use the top middle as origin, so each hangs from its point,
                        // and bigWheel3 is drawn last over the centre.
                        spriteBatch.Draw(bigWheel1, new Microsoft.Xna.Framework.Vector2(145f, 145f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(bigWheel1.Width / 2, bigWheel1.Height / 2), 1f, 0, 1f);
                        // Each piece is turned by -sailsRot here, and the finished target is later
                        // drawn turned by +sailsRot. The two cancel, so on screen the pieces keep
                        // a fixed angle while the ring turns. For example, at sailsRot 1.0 a piece
                        // gets −1.0 inside the target plus +1.0 for the whole target, which is 0.
                        spriteBatch.Draw(bigWheel2, new Microsoft.Xna.Framework.Vector2(145f, 268f), null, Microsoft.Xna.Framework.Color.White, -sailsRot, new Microsoft.Xna.Framework.Vector2(bigWheel2.Width / 2, 0f), 1f, 0, 1f);
                        spriteBatch.Draw(bigWheel2, new Microsoft.Xna.Framework.Vector2(237f, 237f), null, Microsoft.Xna.Framework.Color.White, -sailsRot, new Microsoft.Xna.Framework.Vector2(bigWheel2.Width / 2, 0f), 1f, 0, 1f);
                        spriteBatch.Draw(bigWheel2, new Microsoft.Xna.Framework.Vector2(15f, 145f), null, Microsoft.Xna.Framework.Color.White, -sailsRot, new Microsoft.Xna.Framework.Vector2(bigWheel2.Width / 2, 0f), 1f, 0, 1f);
                        spriteBatch.Draw(bigWheel2, new Microsoft.Xna.Framework.Vector2(275f, 145f), null, Microsoft.Xna.Framework.Color.White, -sailsRot, new Microsoft.Xna.Framework.Vector2(bigWheel2.Width / 2, 0f), 1f, 0, 1f);
                        spriteBatch.Draw(bigWheel2, new Microsoft.Xna.Framework.Vector2(237f, 50f), null, Microsoft.Xna.Framework.Color.White, -sailsRot, new Microsoft.Xna.Framework.Vector2(bigWheel2.Width / 2, 0f), 1f, 0, 1f);
                        spriteBatch.Draw(bigWheel2, new Microsoft.Xna.Framework.Vector2(56f, 237f), null, Microsoft.Xna.Framework.Color.White, -sailsRot, new Microsoft.Xna.Framework.Vector2(bigWheel2.Width / 2, 0f), 1f, 0, 1f);
                        spriteBatch.Draw(bigWheel2, new Microsoft.Xna.Framework.Vector2(56f, 50f), null, Microsoft.Xna.Framework.Color.White, -sailsRot, new Microsoft.Xna.Framework.Vector2(bigWheel2.Width / 2, 0f), 1f, 0, 1f);
                        spriteBatch.Draw(bigWheel2, new Microsoft.Xna.Framework.Vector2(145f, 10f), null, Microsoft.Xna.Framework.Color.White, -sailsRot, new Microsoft.Xna.Framework.Vector2(bigWheel2.Width / 2, 0f), 1f, 0, 1f);
                        spriteBatch.Draw(bigWheel3, new Microsoft.Xna.Framework.Vector2(145f, 145f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(bigWheel3.Width / 2, bigWheel3.Height / 2), 1f, 0, 1f);
                        spriteBatch.End();
                        // Drawing returns to the back buffer before the avatar pass. bigWheel then
                        // refers to the render target itself, so later draws of bigWheel show this
                        // frame's composite.
                        graphics.GraphicsDevice.SetRenderTarget(null);
                        bigWheel = bwRT;
                    }
                    // b_avRT gates the avatar pass. When it is false, players keep the av2 texture
                    // they last received and their cars are not redrawn.
                    if (b_avRT)
                    {
                        for (int a = 0; a < numPlayers; a++)
                        {
                            if (!b_avRT2)
                            {
                                // The two avatar targets are created once, the first time the pass
                                // runs, and are 15 px wider and 20 px taller than av. b_avRT2
                                // stops them from being created again. Player 0 uses avRT and any
                                // other index uses avRT2.
                                avRT = new Microsoft.Xna.Framework.Graphics.RenderTarget2D(this.GraphicsDevice, av.Width + 15, av.Height + 20);
                                avRT2 = new Microsoft.Xna.Framework.Graphics.RenderTarget2D(this.GraphicsDevice, av.Width + 15, av.Height + 20);
                                b_avRT2 = true;
                            }
                            graphics.GraphicsDevice.SetRenderTarget(a == 0 ? avRT : avRT2);
                            // Each car target is cleared to transparent before its car is drawn,
                            // for the same reason as the wheel target.
                            graphics.GraphicsDevice.Clear(Microsoft.Xna.Framework.Graphics.ClearOptions.Target, Microsoft.Xna.Framework.Color.Transparent, 0f, 0);
                            spriteBatch.Begin();
                            // These are the normal car sprites, checked in priority order. Dead
                            // (health at or below 0) beats armour, armour beats a hit, and
                            // playerHit 0 means the plain car. armour is one shared flag, so when
                            // it is set it applies to every living player. Player 0 is tinted
                            // White and other players Red.
                            if (!fastCar)
                            {
                                if (players[a].health <= 0)
                                {
                                    if (a == 0)
                                    {
                                        spriteBatch.Draw(avDead, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(avDead, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.Red, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                }
                                else if (armour)
                                {
                                    if (a == 0)
                                    {
                                        spriteBatch.Draw(avArmour, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(avArmour, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.Red, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                }
                                else if (players[a].playerHit == 0)
                                {
                                    if (a == 0)
                                    {
                                        spriteBatch.Draw(av, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(av, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.Red, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                }
                                else
                                {
                                    // playerHit 1 to 5 picks the matching bullet texture, drawn at
                                    // (98,44) inside the target before avHit, so avHit covers part
                                    // of it. Any other non-zero value draws no bullet but still
                                    // draws avHit.
                                    if (players[a].playerHit == 1)
                                    {
                                        spriteBatch.Draw(type1, new Microsoft.Xna.Framework.Vector2(98f, 44f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                    else if (players[a].playerHit == 2)
                                    {
                                        spriteBatch.Draw(type2, new Microsoft.Xna.Framework.Vector2(98f, 44f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                    else if (players[a].playerHit == 3)
                                    {
                                        spriteBatch.Draw(type3, new Microsoft.Xna.Framework.Vector2(98f, 44f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                    else if (players[a].playerHit == 4)
                                    {
                                        spriteBatch.Draw(type4, new Microsoft.Xna.Framework.Vector2(98f, 44f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                    else if (players[a].playerHit == 5)
                                    {
                                        spriteBatch.Draw(type5, new Microsoft.Xna.Framework.Vector2(98f, 44f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                    if (a == 0)
                                    {
                                        spriteBatch.Draw(avHit, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(avHit, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.Red, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                }
                            }
                            else if (state == 1)
                            {
                                if (players[a].health <= 0)
                                {
                                    if (a == 0)
                                    {
                                        spriteBatch.Draw(avDead, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(avDead, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.Red, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                }
                                else if (armour)
                                {
                                    if (a == 0)
                                    {
                                        spriteBatch.Draw(avarmourfast, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(avarmourfast, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.Red, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                    }
                                }
                                else
                                {
                                    if (players[a].playerHit == 0)
                                    {
                                        if (a == 0)
                                        {
                                            spriteBatch.Draw(avfast, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                        }
                                        else
                                        {
                                            spriteBatch.Draw(avfast, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.Red, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                        }
                                    }
                                    else
                                    {
                                        if (players[a].playerHit == 1)
                                        {
                                            spriteBatch.Draw(type1, new Microsoft.Xna.Framework.Vector2(98f, 44f), null, Microsoft.Xna.Framework.Color.White, players[a].rot, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                        }
                                        else if (players[a].playerHit == 2)
                                        {
                                            spriteBatch.Draw(type2, new Microsoft.Xna.Framework.Vector2(98f, 44f), null, Microsoft.Xna.Framework.Color.White, players[a].rot, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                        }
                                        else if (players[a].playerHit == 3)
                                        {
                                            spriteBatch.Draw(type3, new Microsoft.Xna.Framework.Vector2(98f, 44f), null, Microsoft.Xna.Framework.Color.White, players[a].rot, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                        }
                                        else if (players[a].playerHit == 6)
                                        {
                                            spriteBatch.Draw(type6, new Microsoft.Xna.Framework.Vector2(98f, 44f), null, Microsoft.Xna.Framework.Color.White, players[a].rot, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                        }
                                        if (a == 0)
                                        {
                                            spriteBatch.Draw(av2fast, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                        }
                                        else
                                        {
                                            spriteBatch.Draw(av2fast, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.Red, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 1f);
                                        }
                                    }
                                }
                            }
                            // wheelPos is a vertical offset for the wheels that follows speedY.
                            // With positive speedY it eases toward -10, with negative speedY
                            // toward +10, and at rest it returns to 0, always in 0.5 steps.
                            // Starting from 0 the value stays on multiples of 0.5, so the rest
                            // case lands exactly on 0; from 10 it takes 20 frames.
                            if (players[a].speedY > 0f)
                            {
                                if (players[a].wheelPos > -10f)
                                {
                                    players[a].wheelPos -= 0.5f;
                                }
                            }
                            else if (players[a].speedY < 0f)
                            {
                                if (players[a].wheelPos < 10f)
                                {
                                    players[a].wheelPos += 0.5f;
                                }
                            }
                            else
                            {
                                if (players[a].wheelPos > 0f)
                                {
                                    players[a].wheelPos -= 0.5f;
                                }
                                if (players[a].wheelPos < 0f)
                                {
                                    players[a].wheelPos += 0.5f;
                                }
                            }
                            // Dead cars draw their wheels at (35,105) and (165,105), and living
                            // cars at (25,115) and (157,115). wheelRot is stepped later in this
                            // method, after this pass, so the target shows the previous frame's
                            // wheel angle.
                            if (players[a].health <= 0)
                            {
                                spriteBatch.Draw(wheels, new Microsoft.Xna.Framework.Vector2(35f, 105f + players[a].wheelPos), null, Microsoft.Xna.Framework.Color.White, players[a].wheelRot, new Microsoft.Xna.Framework.Vector2(wheels.Width / 2, wheels.Height / 2), 1f, 0, 1f);
                                spriteBatch.Draw(wheels, new Microsoft.Xna.Framework.Vector2(165f, 105f + players[a].wheelPos), null, Microsoft.Xna.Framework.Color.White, players[a].wheelRot, new Microsoft.Xna.Framework.Vector2(wheels.Width / 2, wheels.Height / 2), 1f, 0, 1f);
                            }
                            else
                            {
                                spriteBatch.Draw(wheels, new Microsoft.Xna.Framework.Vector2(25f, 115f + players[a].wheelPos), null, Microsoft.Xna.Framework.Color.White, players[a].wheelRot, new Microsoft.Xna.Framework.Vector2(wheels.Width / 2, wheels.Height / 2), 1f, 0, 1f);
                                spriteBatch.Draw(wheels, new Microsoft.Xna.Framework.Vector2(157f, 115f + players[a].wheelPos), null, Microsoft.Xna.Framework.Color.White, players[a].wheelRot, new Microsoft.Xna.Framework.Vector2(wheels.Width / 2, wheels.Height / 2), 1f, 0, 1f);
                            }
                            spriteBatch.End();
                            graphics.GraphicsDevice.SetRenderTarget(null);
                            // The player's av2 now points at the render target. The scene pass
                            // below draws av2, so the car on screen is whatever this pass
                            // produced.
                            players[a].av2 = a == 0 ? avRT : avRT2;
                            // In state 4 the flag is cleared after the first player is drawn. The
                            // loop bound is numPlayers, not the flag, so the remaining players are
                            // still drawn this frame. From the next frame on, all avatars stay
                            // frozen.
                            if (state == 4)
                            {
                                b_avRT = false;
                            }
                        }
                    }
                }
                // The back-buffer clear colour is skyCol in state 1, Beige when a custom level has
                // been made, and otherwise CornflowerBlue.
                if (state == 1)
                {
                    this.GraphicsDevice.Clear(skyCol);
                }
                else if (levelMade == true)
                {
                    this.GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.Beige);
                }
                else
                {
                    this.GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.CornflowerBlue);
                }
                // One sprite batch with default settings holds everything drawn from here to the
                // end, so layers appear strictly in call order.
                spriteBatch.Begin();
                // When buypls is set, the buy image replaces the menu, game and result layers. The
                // editor block and the film overlay further down sit outside this branch and still
                // draw.
                if (buypls)
                {
                    spriteBatch.Draw(buy, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                }
                else
                {
                    if (state == -1)
                    {
                        // State -1 draws only the splash image.
                        spriteBatch.Draw(splash, new Microsoft.Xna.Framework.Vector2(0f, 0f), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 1f, 0, 0f);
                    }
                    else if (state == 0)
                    {
                        // Main menu. While splashpos is above -140, the background slides left 10
                        // px per frame under a Loading caption. After that it is fixed at x -152,
                        // and the eyes overlay shows while blink is below 5.
                        if (menuNum == 0)
                        {
                            if (splashpos > -140f)
                            {
                                spriteBatch.Draw(menBac, new Microsoft.Xna.Framework.Vector2(splashpos, 0f), Microsoft.Xna.Framework.Color.White);
                                stringSize = font.MeasureString("Loading");
                                // stringSize is measured with font and used as the origin for both
                                // fonts. The origin is in unscaled text units, so half the size
                                // centres the text on (640,600) at any scale.
                                spriteBatch.DrawString(font2, "Loading", new Microsoft.Xna.Framework.Vector2(640f, 600f), Microsoft.Xna.Framework.Color.IndianRed, 0f, stringSize / 2, 0.5f, 0, 1);
                                spriteBatch.DrawString(font, "Loading", new Microsoft.Xna.Framework.Vector2(640f, 600f), Microsoft.Xna.Framework.Color.DarkKhaki, 0f, stringSize / 2, 0.5f, 0, 1);
                                splashpos -= 10f;
                            }
                            else
                            {
                                spriteBatch.Draw(menBac, new Microsoft.Xna.Framework.Vector2(-152f, 0f), Microsoft.Xna.Framework.Color.White);
                                if (blink < 5)
                                {
                                    spriteBatch.Draw(eyes, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                                }
                            }
                            // These values are reset on every main-menu frame, so the level list,
                            // unlock pages and instructions open at their first page when entered
                            // from here.
                            unlockNum = 1;
                            unlockPos = 0f;
                            instrPos = 0f;
                            // The menu items are drawn only once loaded is true or the game runs
                            // as a trial (Guide.IsTrialMode). Before that, only the background and
                            // caption show.
                            if ((loaded) || (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode))
                            {
                                DrawMenu(0);
                            }
                        }
                        if (menuNum == 1)
                        {
                            // Level carousel: unlockPos slides toward -1280*select, one 1280-px
                            // page per level. The first pair adds an extra 40-px step while more
                            // than a page away. The second pair steps 40 px while more than 40
                            // away and snaps otherwise. For example, with select 2 from 0 it moves
                            // 80 per frame down to -1280, then 40 per frame, then snaps onto
                            // -2560.
                            if (unlockPos > (-1280 * select) + 1280)
                            {
                                unlockPos -= 40;
                            }
                            else if (unlockPos < (-1280 * select) - 1280)
                            {
                                unlockPos += 40;
                            }
                            if (unlockPos < (-(1280 * select)) - 40)
                            {
                                unlockPos += 40;
                            }
                            else if (unlockPos > (-(1280 * select)) + 40)
                            {
                                unlockPos -= 40;
                            }
                            else { unlockPos = -1280 * select; }
                            spriteBatch.Draw(board, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                            // select is clamped to 0..10 after the slide step. That range matches
                            // the 11 entries indexed below in score, levels1 and levelTex.
                            if (select < 0)
                            {
                                select = 0;
                            }
                            if (select > 10)
                            {
                                select = 10;
                            }
                            // Medals use strict greater-than, so a score exactly equal to a
                            // threshold does not earn that medal. The three are tested
                            // independently and drawn at x 480, 590 and 700.
                            if (saveData1.score[select] > levels1[select].bronze)
                            {
                                spriteBatch.Draw(bronze, new Microsoft.Xna.Framework.Vector2(480f, 500f), Microsoft.Xna.Framework.Color.White);
                            }
                            if (saveData1.score[select] > levels1[select].silver)
                            {
                                spriteBatch.Draw(silver, new Microsoft.Xna.Framework.Vector2(590f, 500f), Microsoft.Xna.Framework.Color.White);
                            }
                            if (saveData1.score[select] > levels1[select].gold)
                            {
                                spriteBatch.Draw(gold, new Microsoft.Xna.Framework.Vector2(700f, 500f), Microsoft.Xna.Framework.Color.White);
                            }
                            // All 11 level pages are drawn side by side, 1280 px apart and offset
                            // by unlockPos. Once the slide settles, the page with index select
                            // lands at x 0.
                            for (int b = 0; b < 11; b++)
                            {
                                spriteBatch.Draw(levelTex[b], new Microsoft.Xna.Framework.Vector2(unlockPos + (1280 * b), 0f), Microsoft.Xna.Framework.Color.White);
                            }
                            // Index 10 is the custom slot. Its name is shown only when a custom
                            // level has been made.
                            if ((select == 10) && (levelMade))
                            {
                                stringSize = font.MeasureString(customLevel1.name);
                                spriteBatch.DrawString(font2, customLevel1.name, new Microsoft.Xna.Framework.Vector2(640f, 100f), Microsoft.Xna.Framework.Color.IndianRed, 0f, stringSize / 2, 0.5f, 0, 1);
                                spriteBatch.DrawString(font, customLevel1.name, new Microsoft.Xna.Framework.Vector2(640f, 100f), Microsoft.Xna.Framework.Color.DarkKhaki, 0f, stringSize / 2, 0.5f, 0, 1);
                            }
                            // The number under the page is iscore when invader is set, otherwise
                            // mscore when marathon is set, otherwise score, all indexed by select.
                            if (invader)
                            {
                                stringSize = font.MeasureString(saveData1.iscore[select].ToString());
                                spriteBatch.DrawString(font2, saveData1.iscore[select].ToString(), new Microsoft.Xna.Framework.Vector2(640f, 600f), Microsoft.Xna.Framework.Color.IndianRed, 0f, stringSize / 2, 0.5f, 0, 1);
                                spriteBatch.DrawString(font, saveData1.iscore[select].ToString(), new Microsoft.Xna.Framework.Vector2(640f, 600f), Microsoft.Xna.Framework.Color.DarkKhaki, 0f, stringSize / 2, 0.5f, 0, 1);
                            }
                            else if (marathon)
                            {
                                stringSize = font.MeasureString(saveData1.mscore[select].ToString());
                                spriteBatch.DrawString(font2, saveData1.mscore[select].ToString(), new Microsoft.Xna.Framework.Vector2(640f, 600f), Microsoft.Xna.Framework.Color.IndianRed, 0f, stringSize / 2, 0.5f, 0, 1);
                                spriteBatch.DrawString(font, saveData1.mscore[select].ToString(), new Microsoft.Xna.Framework.Vector2(640f, 600f), Microsoft.Xna.Framework.Color.DarkKhaki, 0f, stringSize / 2, 0.5f, 0, 1);
                            }
                            else
                            {
                                stringSize = font.MeasureString(saveData1.score[select].ToString());
                                spriteBatch.DrawString(font2, saveData1.score[select].ToString(), new Microsoft.Xna.Framework.Vector2(640f, 600f), Microsoft.Xna.Framework.Color.IndianRed, 0f, stringSize / 2, 0.5f, 0, 1);
                                spriteBatch.DrawString(font, saveData1.score[select].ToString(), new Microsoft.Xna.Framework.Vector2(640f, 600f), Microsoft.Xna.Framework.Color.DarkKhaki, 0f, stringSize / 2, 0.5f, 0, 1);
                            }
                            spriteBatch.Draw(menCtrl1, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                        }
                        if (menuNum == 2)
                        {
                            // Unlock gallery: the same two-speed slide as the level list, aimed at
                            // page unlockNum-1 because unlockNum counts from 1. Ten pages are
                            // drawn.
                            if (unlockPos > (-1280 * (unlockNum - 1)) + 1280)
                            {
                                unlockPos -= 40;
                            }
                            else if (unlockPos < (-1280 * (unlockNum - 1)) - 1280)
                            {
                                unlockPos += 40;
                            }
                            if (unlockPos < (-(1280 * (unlockNum - 1))) - 40)
                            {
                                unlockPos += 40;
                            }
                            else if (unlockPos > (-(1280 * (unlockNum - 1))) + 40)
                            {
                                unlockPos -= 40;
                            }
                            else { unlockPos = -1280 * (unlockNum - 1); }
                            for (int c = 0; c < 10; c++)
                            {
                                spriteBatch.Draw(unlock[c], new Microsoft.Xna.Framework.Vector2(unlockPos + (1280 * c), 0f), Microsoft.Xna.Framework.Color.White);
                            }
                            // Pages 6 and 8 get an extra overlay when fastCar or film is on. The
                            // overlay uses the same offset, so it moves with its page.
                            if (fastCar)
                            {
                                spriteBatch.Draw(carOn, new Microsoft.Xna.Framework.Vector2(unlockPos + (1280 * 6), 0f), Microsoft.Xna.Framework.Color.White);
                            }
                            if (film)
                            {
                                spriteBatch.Draw(filmOn, new Microsoft.Xna.Framework.Vector2(unlockPos + (1280 * 8), 0f), Microsoft.Xna.Framework.Color.White);
                            }
                            spriteBatch.Draw(menCtrl2, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                        }
                        // Instruction pages: menuNum 3, 4 and 5 select pages 0, 1 and 2. Only the
                        // 40-px step applies here, so a two-page jump takes about 64 frames.
                        // Within 40 px, instrPos snaps to the target.
                        if (menuNum >= 3)
                        {
                            if (instrPos < (-1280 * (menuNum - 3)) - 40)
                            {
                                instrPos += 40;
                            }
                            else if (instrPos > (-1280 * (menuNum - 3)) + 40)
                            {
                                instrPos -= 40;
                            }
                            else { instrPos = -1280 * (menuNum - 3); }
                            spriteBatch.Draw(instr1, new Microsoft.Xna.Framework.Vector2(instrPos, 0f), Microsoft.Xna.Framework.Color.White);
                            spriteBatch.Draw(instr2, new Microsoft.Xna.Framework.Vector2(instrPos + 1280, 0f), Microsoft.Xna.Framework.Color.White);
                            spriteBatch.Draw(instr3, new Microsoft.Xna.Framework.Vector2(instrPos + 2560, 0f), Microsoft.Xna.Framework.Color.White);
                            spriteBatch.Draw(menCtrl2, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                        }
                    }


                    // Game scene for states 1, 2 and 4; states 2 and 4 draw their own layers over
                    // it later. The order is sun, clouds, back, level animation, bg, grid and
                    // guide lines, bullets, cars, enemies, effects, planes, rain, HUD and text.
                    if ((state == 1) || (state == 2) || (state == 4))
                    {
                        spriteBatch.Draw(sun, sunPos, sunCol);
                        foreach (Cloud c in clouds)
                        {
                            c.Draw(spriteBatch);
                        }
                        spriteBatch.Draw(back, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);

                        #region Versus Levels

                        // Level 11 plays the custom level and picks its animation from baseLevel,
                        // which matches level - 1 of the normal levels: 0 sails, 1 wheels, 3 big
                        // wheel, 5 fountain, 8 clock. Other baseLevel values add nothing here.
                        if (level == 11)
                        {
                            if (customLevel1.baseLevel == 0)
                            {
                                // sailsRot is one field shared by all these animations and means
                                // something different per level. It is an angle in radians for
                                // sails and wheels, a pixel offset for water, and a source x for
                                // the fountain. Here it grows 0.01 per frame and wraps to 0 at 2π.
                                if (sailsRot < Microsoft.Xna.Framework.MathHelper.TwoPi)
                                {
                                    sailsRot += 0.01f;
                                }
                                else
                                {
                                    sailsRot = 0.0f;
                                }
                                spriteBatch.Draw(sails, new Microsoft.Xna.Framework.Vector2(272f, 485f), null, Microsoft.Xna.Framework.Color.White, sailsRot, new Microsoft.Xna.Framework.Vector2(sails.Width / 2, sails.Height / 2), 1f, 0, 1f);
                                // The second and third sails are turned 1 radian further, so they
                                // are out of phase with the first.
                                spriteBatch.Draw(sails, new Microsoft.Xna.Framework.Vector2(445f, 463f), null, Microsoft.Xna.Framework.Color.White, sailsRot + 1f, new Microsoft.Xna.Framework.Vector2(sails.Width / 2, sails.Height / 2), 1f, 0, 1f);
                                spriteBatch.Draw(sails, new Microsoft.Xna.Framework.Vector2(770f, 434f), null, Microsoft.Xna.Framework.Color.White, sailsRot + 1f, new Microsoft.Xna.Framework.Vector2(sails.Width / 2, sails.Height / 2), 1f, 0, 1f);
                            }
                            if (customLevel1.baseLevel == 1)
                            {
                                // The wheels turn the other way at 0.005 per frame, wrapping from
                                // 0 back to 2π, about 1257 frames per turn. The right wheel uses
                                // half the angle, so it turns at half speed.
                                if (sailsRot > 0)
                                {
                                    sailsRot -= 0.005f;
                                }
                                else
                                {
                                    sailsRot = Microsoft.Xna.Framework.MathHelper.TwoPi;
                                }
                                spriteBatch.Draw(wheel, new Microsoft.Xna.Framework.Vector2(370f, 418f), null, Microsoft.Xna.Framework.Color.White, sailsRot, new Microsoft.Xna.Framework.Vector2(wheel.Width / 2, wheel.Height / 2), 1f, 0, 1f);
                                spriteBatch.Draw(wheel, new Microsoft.Xna.Framework.Vector2(813f, 423f), null, Microsoft.Xna.Framework.Color.White, sailsRot / 2, new Microsoft.Xna.Framework.Vector2(wheel.Width / 2, wheel.Height / 2), 1f, 0, 1f);
                                // back2 is drawn after the wheels, so it sits in front of them.
                                spriteBatch.Draw(back2, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                            }
                            if (customLevel1.baseLevel == 3)
                            {
                                if (sailsRot > 0)
                                {
                                    sailsRot -= 0.005f;
                                }
                                else
                                {
                                    sailsRot = Microsoft.Xna.Framework.MathHelper.TwoPi;
                                }
                                // bigWheel is the render target built at the start of this method,
                                // turned here by sailsRot. The coaster turns eight times as fast
                                // around its top-left corner.
                                spriteBatch.Draw(bigWheel, new Microsoft.Xna.Framework.Vector2(1093f, 555f), null, Microsoft.Xna.Framework.Color.White, sailsRot, new Microsoft.Xna.Framework.Vector2(bigWheel.Width / 2, bigWheel.Height / 2), 1f, 0, 1f);
                                spriteBatch.Draw(coaster, new Microsoft.Xna.Framework.Vector2(588f, 473f), null, Microsoft.Xna.Framework.Color.White, sailsRot * 8, new Microsoft.Xna.Framework.Vector2(0, 0), 1f, 0, 1f);
                                spriteBatch.Draw(back2, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                            }
                            if (customLevel1.baseLevel == 5)
                            {
                                // Fountain frames: sailsRot walks 0, 250, 500, 750 and back again
                                // in steps of 250, picking a 250-wide slice of the fountain
                                // texture. At each end one frame only flips bFountain, so 0 and
                                // 750 each show twice in a row: 0, 250, 500, 750, 750, 500, 250,
                                // 0, 0, and so on.
                                if (bFountain)
                                {
                                    if (sailsRot < 750)
                                    {
                                        sailsRot += 250;
                                    }
                                    else
                                    {
                                        bFountain = false;
                                    }
                                }
                                else
                                {
                                    if (sailsRot > 0)
                                    {
                                        sailsRot -= 250;
                                    }
                                    else
                                    {
                                        bFountain = true;
                                    }
                                }
                                // fountainCol is reset to White every frame with a random alpha
                                // from 100 to 199, since Next excludes its upper bound, which
                                // makes it flicker. The slice is drawn into the fixed 250x300 box
                                // at (525,150).
                                fountainCol = Microsoft.Xna.Framework.Color.White;
                                fountainCol.A = (byte)randomize.Next(100, 200);
                                spriteBatch.Draw(fountain, new Microsoft.Xna.Framework.Rectangle(525, 150, 250, 300), new Microsoft.Xna.Framework.Rectangle((int)(sailsRot), 0, 250, 300), fountainCol, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 0, 1f);
                            }
                            if (customLevel1.baseLevel == 8)
                            {
                                // The clock hands follow the system clock. Minutes map to a full
                                // turn over 60, and hours to a full turn over 12 plus a twelfth of
                                // the minute angle. At 15:30 the minute hand is at π and the hour
                                // hand at 2.5π + π/12, which points the same way as π/2 + π/12.
                                // Hour runs 0..23, but an angle past 2π points the same way.
                                clockMinRot = (System.DateTime.Now.Minute / 60.0f) * Microsoft.Xna.Framework.MathHelper.Pi * 2;
                                clockHourRot = (System.DateTime.Now.Hour / 12.0f) * Microsoft.Xna.Framework.MathHelper.Pi * 2 + clockMinRot / 12;
                                // Both hands share one texture and the pivot (4,29). The minute
                                // hand is scaled 2.0 and the hour hand 1.4, so the minute hand is
                                // longer.
                                spriteBatch.Draw(hand, new Microsoft.Xna.Framework.Vector2(640f, 30f), null, Microsoft.Xna.Framework.Color.White, clockMinRot, new Microsoft.Xna.Framework.Vector2(4, 29), 2.0f, 0, 1f);
                                spriteBatch.Draw(hand, new Microsoft.Xna.Framework.Vector2(640f, 30f), null, Microsoft.Xna.Framework.Color.White, clockHourRot, new Microsoft.Xna.Framework.Vector2(4, 29), 1.4f, 0, 1f);
                            }
                        }
                        #endregion
                        #region Normal Levels
                        // Normal-level animations repeat the custom-level logic above and keep
                        // their state in the same sailsRot and bFountain fields.
                        if (level == 1)
                        {
                            if (sailsRot < Microsoft.Xna.Framework.MathHelper.TwoPi)
                            {
                                sailsRot += 0.01f;
                            }
                            else
                            {
                                sailsRot = 0.0f;
                            }
                            spriteBatch.Draw(sails, new Microsoft.Xna.Framework.Vector2(272f, 485f), null, Microsoft.Xna.Framework.Color.White, sailsRot, new Microsoft.Xna.Framework.Vector2(sails.Width / 2, sails.Height / 2), 1f, 0, 1f);
                            spriteBatch.Draw(sails, new Microsoft.Xna.Framework.Vector2(445f, 463f), null, Microsoft.Xna.Framework.Color.White, sailsRot + 1f, new Microsoft.Xna.Framework.Vector2(sails.Width / 2, sails.Height / 2), 1f, 0, 1f);
                            spriteBatch.Draw(sails, new Microsoft.Xna.Framework.Vector2(770f, 434f), null, Microsoft.Xna.Framework.Color.White, sailsRot + 1f, new Microsoft.Xna.Framework.Vector2(sails.Width / 2, sails.Height / 2), 1f, 0, 1f);
                        }
                        if (level == 2)
                        {
                            if (sailsRot > 0)
                            {
                                sailsRot -= 0.005f;
                            }
                            else
                            {
                                sailsRot = Microsoft.Xna.Framework.MathHelper.TwoPi;
                            }
                            spriteBatch.Draw(wheel, new Microsoft.Xna.Framework.Vector2(370f, 418f), null, Microsoft.Xna.Framework.Color.White, sailsRot, new Microsoft.Xna.Framework.Vector2(wheel.Width / 2, wheel.Height / 2), 1f, 0, 1f);
                            spriteBatch.Draw(wheel, new Microsoft.Xna.Framework.Vector2(813f, 423f), null, Microsoft.Xna.Framework.Color.White, sailsRot / 2, new Microsoft.Xna.Framework.Vector2(wheel.Width / 2, wheel.Height / 2), 1f, 0, 1f);
                            spriteBatch.Draw(back2, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                        }
                        if (level == 4)
                        {
                            if (sailsRot > 0)
                            {
                                sailsRot -= 0.005f;
                            }
                            else
                            {
                                sailsRot = Microsoft.Xna.Framework.MathHelper.TwoPi;
                            }
                            spriteBatch.Draw(bigWheel, new Microsoft.Xna.Framework.Vector2(1093f, 555f), null, Microsoft.Xna.Framework.Color.White, sailsRot, new Microsoft.Xna.Framework.Vector2(bigWheel.Width / 2, bigWheel.Height / 2), 1f, 0, 1f);
                            spriteBatch.Draw(coaster, new Microsoft.Xna.Framework.Vector2(588f, 473f), null, Microsoft.Xna.Framework.Color.White, sailsRot * 8, new Microsoft.Xna.Framework.Vector2(0, 0), 1f, 0, 1f);
                            spriteBatch.Draw(back2, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                        }
                        if (level == 5)
                        {
                            // The water strip moves right 0.2 px per frame and wraps at 1280. A
                            // second copy 1280 px to its left fills the gap; at sailsRot 300 the
                            // copies sit at x 300 and -980.
                            sailsRot += 0.2f;
                            if (sailsRot >= 1280f)
                            {
                                sailsRot = 0;
                            }
                            spriteBatch.Draw(water, new Microsoft.Xna.Framework.Vector2(sailsRot, 580f), Microsoft.Xna.Framework.Color.White);
                            spriteBatch.Draw(water, new Microsoft.Xna.Framework.Vector2(sailsRot - 1280f, 580f), Microsoft.Xna.Framework.Color.White);
                        }
                        if (level == 6)
                        {
                            if (bFountain)
                            {
                                if (sailsRot < 750)
                                {
                                    sailsRot += 250;
                                }
                                else
                                {
                                    bFountain = false;
                                }
                            }
                            else
                            {
                                if (sailsRot > 0)
                                {
                                    sailsRot -= 250;
                                }
                                else
                                {
                                    bFountain = true;
                                }
                            }
                            fountainCol = Microsoft.Xna.Framework.Color.White;
                            fountainCol.A = (byte)randomize.Next(100, 200);
                            spriteBatch.Draw(fountain, new Microsoft.Xna.Framework.Rectangle(525, 150, 250, 300), new Microsoft.Xna.Framework.Rectangle((int)(sailsRot), 0, 250, 300), fountainCol, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 0, 1f);
                        }
                        if (level == 9)
                        {
                            clockMinRot = (System.DateTime.Now.Minute / 60.0f) * Microsoft.Xna.Framework.MathHelper.Pi * 2;
                            clockHourRot = (System.DateTime.Now.Hour / 12.0f) * Microsoft.Xna.Framework.MathHelper.Pi * 2 + clockMinRot / 12;
                            spriteBatch.Draw(hand, new Microsoft.Xna.Framework.Vector2(640f, 30f), null, Microsoft.Xna.Framework.Color.White, clockMinRot, new Microsoft.Xna.Framework.Vector2(4, 29), 2.0f, 0, 1f);
                            spriteBatch.Draw(hand, new Microsoft.Xna.Framework.Vector2(640f, 30f), null, Microsoft.Xna.Framework.Color.White, clockHourRot, new Microsoft.Xna.Framework.Vector2(4, 29), 1.4f, 0, 1f);
                        }
                        #endregion
                        // bg is drawn over all the level animations above, so they show only
                        // through its transparent parts. The level 3 clock that follows is drawn
                        // on top of bg.
                        spriteBatch.Draw(bg, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                        #region Normal Levels
                        // The level 3 clock sits on bg at (1135,305) and uses smaller scales (1.0
                        // and 0.7) than the clocks of level 9 and baseLevel 8.
                        if (level == 3)
                        {
                            clockMinRot = (System.DateTime.Now.Minute / 60.0f) * Microsoft.Xna.Framework.MathHelper.Pi * 2;
                            clockHourRot = (System.DateTime.Now.Hour / 12.0f) * Microsoft.Xna.Framework.MathHelper.Pi * 2 + clockMinRot / 12;
                            spriteBatch.Draw(hand, new Microsoft.Xna.Framework.Vector2(1135f, 305f), null, Microsoft.Xna.Framework.Color.White, clockMinRot, new Microsoft.Xna.Framework.Vector2(4, 29), 1.0f, 0, 1f);
                            spriteBatch.Draw(hand, new Microsoft.Xna.Framework.Vector2(1135f, 305f), null, Microsoft.Xna.Framework.Color.White, clockHourRot, new Microsoft.Xna.Framework.Vector2(4, 29), 0.7f, 0, 1f);
                        }
                        #endregion
                        // The grid is hidden in invader mode; the two guide lines are drawn in
                        // every mode.
                        if (!invader)
                        {
                            grid1.Draw(spriteBatch, grid, gridCol);
                        }
                        guideLine[0].Draw(spriteBatch, line, false, lineCounter);
                        guideLine[1].Draw(spriteBatch, line, false, lineCounter);
                        // Each bullet's type picks its texture, type0 to type6. A type outside
                        // 0..6 draws nothing.
                        if (numBullets > 0)
                        {
                            foreach (Bullet d in bullets1)
                            {
                                if (d.type == 0)
                                {
                                    d.Draw(spriteBatch, type0);
                                }
                                if (d.type == 1)
                                {
                                    d.Draw(spriteBatch, type1);
                                }
                                if (d.type == 2)
                                {
                                    d.Draw(spriteBatch, type2);
                                }
                                if (d.type == 3)
                                {
                                    d.Draw(spriteBatch, type3);
                                }
                                if (d.type == 4)
                                {
                                    d.Draw(spriteBatch, type4);
                                }
                                if (d.type == 5)
                                {
                                    d.Draw(spriteBatch, type5);
                                }
                                if (d.type == 6)
                                {
                                    d.Draw(spriteBatch, type6);
                                }
                            }
                        }
                        // Car wheels turn 0.1 radians per frame in the direction of speedX. The
                        // avatar pass reads this value on the next frame.
                        foreach (Player player in players)
                        {
                            if (player.speedX > 0f)
                            {
                                player.wheelRot += 0.1f;
                            }
                            else if (player.speedX < 0f)
                            {
                                player.wheelRot -= 0.1f;
                            }
                        }
                        // The smoke sprite is drawn at smokePos with smokeCol and smokeRot, around
                        // the fixed pivot (36,182).
                        spriteBatch.Draw(smoke, smokePos, null, smokeCol, smokeRot, new Microsoft.Xna.Framework.Vector2(36, 182), 1.0f, 0, 1f);
                        foreach (Player player in players)
                        {
                            // The shadow shrinks and fades with height. With d = shadowPos.Y -
                            // posY, the scale is (255 - d)/255 clamped to 0..1 and the alpha is
                            // 255 - d. For d = 100 that gives a scale of about 0.61 and an alpha
                            // of 155.
                            player.shadowScale = (255 - (player.shadowPos.Y - player.posY)) / 255;
                            if (player.shadowScale < 0)
                            {
                                player.shadowScale = 0;
                            }
                            if (player.shadowScale > 1)
                            {
                                player.shadowScale = 1;
                            }
                            player.shadowCol.A = (byte)(255 - (player.shadowPos.Y - player.posY));
                            if (player.shadowCol.A < 0)
                            {
                                player.shadowCol.A = 0;
                            }
                            // The shadow turns with the car (player.rot) around (158,38). The car
                            // is its render-target texture, centred on (posX, posY).
                            spriteBatch.Draw(shadow, player.shadowPos, null, player.shadowCol, player.rot, new Microsoft.Xna.Framework.Vector2(158, 38), player.shadowScale, 0, 1f);
                            spriteBatch.Draw(player.av2, new Microsoft.Xna.Framework.Vector2(player.posX, player.posY), null, Microsoft.Xna.Framework.Color.White, player.rot, new Microsoft.Xna.Framework.Vector2(player.av2.Width / 2, player.av2.Height / 2), 1f, 0, 1f);
                            // While explo is above 0, an explosion is drawn at that scale and
                            // grows 0.15 per frame. At 1 or more it resets to 0 and stops.
                            // Starting at 0.15, it is drawn at six sizes up to 0.90 and then
                            // cleared.
                            if (player.explo > 0)
                            {
                                spriteBatch.Draw(explosion, new Microsoft.Xna.Framework.Vector2(player.posX, player.posY), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(explosion.Width / 2, explosion.Height / 2), player.explo, 0, 1f);
                                player.explo += 0.15f;
                                if (player.explo >= 1f)
                                {
                                    player.explo = 0;
                                }
                            }
                        }
                        foreach (Enemy d in enemies1)
                        {
                            // Enemy types -2 and -3 play the same growing explosion. Once the
                            // scale reaches 1, the enemy becomes type -1.
                            if (d.type == -2 || d.type == -3)
                            {
                                spriteBatch.Draw(explosion, d.viewPos, null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(explosion.Width / 2, explosion.Height / 2), d.scale, 0, 1f);
                                d.scale += 0.15f;
                                if (d.scale >= 1f)
                                {
                                    d.type = -1;
                                    if (d.type == -2)
                                    {
                                        killed++;
                                    }
                                }
                            }
                            // Texture by enemy type: 0 uses en; -1 and -5 use en2 except in
                            // invader mode; 1 to 6 use their bullet textures; 10 uses type0. An
                            // enemy whose explosion just ended is already type -1 here, so it is
                            // drawn as en2 in the same frame.
                            if (d.type == 0)
                            {
                                d.Draw(spriteBatch, en);
                            }
                            else if (d.type == -1 || d.type == -5)
                            {
                                if (!invader)
                                {
                                    d.Draw(spriteBatch, en2);
                                }
                            }
                            else if (d.type == 1)
                            {
                                d.Draw(spriteBatch, type1);
                            }
                            if (d.type == 10)
                            {
                                d.Draw(spriteBatch, type0);
                            }
                            if (d.type == 2)
                            {
                                d.Draw(spriteBatch, type2);
                            }
                            if (d.type == 3)
                            {
                                d.Draw(spriteBatch, type3);
                            }
                            if (d.type == 4)
                            {
                                d.Draw(spriteBatch, type4);
                            }
                            if (d.type == 5)
                            {
                                d.Draw(spriteBatch, type5);
                            }
                            if (d.type == 6)
                            {
                                d.Draw(spriteBatch, type6);
                            }
                        }
                        foreach (Missile d in missile1)
                        {
                            d.Draw(spriteBatch, bulletTex);
                        }
                        // Strike marker: strikePos bounces between 0 and 10, one px per frame. A
                        // half-scale puStrike at alpha 100 bobs above each enemy with type 0 or
                        // more.
                        if (striking)
                        {
                            if (strikeDir)
                            {
                                strikePos++;
                                if (strikePos >= 10)
                                {
                                    strikeDir = false;
                                }
                            }
                            else
                            {
                                strikePos--;
                                if (strikePos <= 0)
                                {
                                    strikeDir = true;
                                }
                            }
                            Microsoft.Xna.Framework.Color puCol = new Microsoft.Xna.Framework.Color(255, 255, 255, 100);
                            foreach (Enemy d in enemies1)
                            {
                                if (d.type >= 0)
                                {
                                    // The marker sits 10 px right of the enemy and between 15 and
                                    // 5 px above it as strikePos swings.
                                    spriteBatch.Draw(puStrike, new Microsoft.Xna.Framework.Vector2(d.viewPos.X + 10, d.viewPos.Y - 15 + strikePos), null, puCol, 0f, new Microsoft.Xna.Framework.Vector2(puStrike.Width / 2, puStrike.Height / 2), 0.5f, 0, 1f);
                                }
                            }
                        }
                        // First plane pass: every power-up with a positive state draws the plane
                        // for its direction (planeR when goRight) carrying the icon for its type.
                        // The icons are 1 puHeal, 2 puArmour, 3 puGMT, 4 dogIcon, 5 puStrike and 6
                        // puBombs. State -1 uses puHeal whatever the type.
                        foreach (PowerUp pwr in powerUp1)
                        {
                            if (pwr.state > 0)
                            {
                                if (pwr.goRight)
                                {
                                    if (pwr.type == 1)
                                    {
                                        pwr.Draw(spriteBatch, puHeal, planeR);
                                    }
                                    if (pwr.type == 2)
                                    {
                                        pwr.Draw(spriteBatch, puArmour, planeR);
                                    }
                                    if (pwr.type == 3)
                                    {
                                        pwr.Draw(spriteBatch, puGMT, planeR);
                                    }
                                    if (pwr.type == 4)
                                    {
                                        pwr.Draw(spriteBatch, dogIcon, planeR);
                                    }
                                    if (pwr.type == 5)
                                    {
                                        pwr.Draw(spriteBatch, puStrike, planeR);
                                    }
                                    if (pwr.type == 6)
                                    {
                                        pwr.Draw(spriteBatch, puBombs, planeR);
                                    }
                                }
                                else
                                {
                                    if (pwr.type == 1)
                                    {
                                        pwr.Draw(spriteBatch, puHeal, plane);
                                    }
                                    if (pwr.type == 2)
                                    {
                                        pwr.Draw(spriteBatch, puArmour, plane);
                                    }
                                    if (pwr.type == 3)
                                    {
                                        pwr.Draw(spriteBatch, puGMT, plane);
                                    }
                                    if (pwr.type == 4)
                                    {
                                        pwr.Draw(spriteBatch, dogIcon, plane);
                                    }
                                    if (pwr.type == 5)
                                    {
                                        pwr.Draw(spriteBatch, puStrike, plane);
                                    }
                                    if (pwr.type == 6)
                                    {
                                        pwr.Draw(spriteBatch, puBombs, plane);
                                    }
                                }

                            }
                            else if (pwr.state == -1)
                            {
                                if (pwr.goRight)
                                {
                                    pwr.Draw(spriteBatch, puHeal, planeR);
                                }
                                else
                                {
                                    pwr.Draw(spriteBatch, puHeal, plane);
                                }
                            }
                            // The dog for a type 4 power-up in state 4 is animated here from
                            // dog1's fields.
                            if (pwr.state == 4 && pwr.type == 4)
                            {
                                // The front leg swings between ±1.5 radians in 0.1 steps, about 30
                                // frames per swing. The back leg swings between ±1 in 0.05 steps,
                                // about 40 frames. The legs therefore stay out of step.
                                if (dog1.leg1)
                                {
                                    dog1.leg1Rot += 0.1f;
                                    if (dog1.leg1Rot >= 1.5)
                                    {
                                        dog1.leg1 = false;
                                    }
                                }
                                else
                                {
                                    dog1.leg1Rot -= 0.1f;
                                    if (dog1.leg1Rot <= -1.5)
                                    {
                                        dog1.leg1 = true;
                                    }
                                }
                                if (dog1.leg2)
                                {
                                    dog1.leg2Rot += 0.05f;
                                    if (dog1.leg2Rot >= 1)
                                    {
                                        dog1.leg2 = false;
                                    }
                                }
                                else
                                {
                                    dog1.leg2Rot -= 0.05f;
                                    if (dog1.leg2Rot <= -1)
                                    {
                                        dog1.leg2 = true;
                                    }
                                }
                                // Positive speed.X uses the right-facing sprites; zero or negative
                                // uses the L set. Every body sprite takes its origin from dogbg's
                                // size, so the parts line up.
                                if (dog1.speed.X > 0)
                                {
                                    // open counts frames for the mouth. Values 0..30 draw dogOpen
                                    // and 31..50 draw dogbg, and past 50 the counter resets to 0,
                                    // a 51-frame cycle. The legs are drawn before dog2, so the
                                    // body covers their tops.
                                    if (dog1.open > 30)
                                    {
                                        spriteBatch.Draw(dogbg, dog1.pos, null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(dogbg.Width / 2, dogbg.Height / 2), 1f, 0, 1f);
                                        dog1.open += 1;
                                        if (dog1.open > 50)
                                        {
                                            dog1.open = 0;
                                        }
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(dogOpen, dog1.pos, null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(dogbg.Width / 2, dogbg.Height / 2), 1f, 0, 1f);
                                        dog1.open += 1;
                                    }
                                    spriteBatch.Draw(dog3, new Microsoft.Xna.Framework.Vector2(dog1.pos.X + 30, dog1.pos.Y - 7f), null, Microsoft.Xna.Framework.Color.White, dog1.leg1Rot, new Microsoft.Xna.Framework.Vector2(130, 76), 1f, 0, 1f);
                                    spriteBatch.Draw(dog4, new Microsoft.Xna.Framework.Vector2(dog1.pos.X - 50, dog1.pos.Y - 13f), null, Microsoft.Xna.Framework.Color.White, dog1.leg2Rot, new Microsoft.Xna.Framework.Vector2(50, 70), 1f, 0, 1f);
                                    spriteBatch.Draw(dog2, dog1.pos, null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(dogbg.Width / 2, dogbg.Height / 2), 1f, 0, 1f);
                                }
                                else
                                {
                                    if (dog1.open > 30)
                                    {
                                        spriteBatch.Draw(dogbgL, dog1.pos, null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(dogbg.Width / 2, dogbg.Height / 2), 1f, 0, 1f);
                                        dog1.open += 1;
                                        if (dog1.open > 50)
                                        {
                                            dog1.open = 0;
                                        }
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(dogOpenL, dog1.pos, null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(dogbg.Width / 2, dogbg.Height / 2), 1f, 0, 1f);
                                        dog1.open += 1;
                                    }
                                    spriteBatch.Draw(dog3L, new Microsoft.Xna.Framework.Vector2(dog1.pos.X - 55, dog1.pos.Y - 7f), null, Microsoft.Xna.Framework.Color.White, dog1.leg1Rot, new Microsoft.Xna.Framework.Vector2(45, 76), 1f, 0, 1f);
                                    spriteBatch.Draw(dog4L, new Microsoft.Xna.Framework.Vector2(dog1.pos.X + 30, dog1.pos.Y - 13f), null, Microsoft.Xna.Framework.Color.White, dog1.leg2Rot, new Microsoft.Xna.Framework.Vector2(130, 70), 1f, 0, 1f);
                                    spriteBatch.Draw(dog2L, dog1.pos, null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(dogbg.Width / 2, dogbg.Height / 2), 1f, 0, 1f);
                                }
                            }
                        }
                        // While rainy2 is set, the rain sheet scrolls down and wraps at 720, with
                        // a second copy 720 px above. When rainy is on, it moves rainA/4 per
                        // frame. When rainy is off, rainA drops 1 per frame and the sheet falls 50
                        // px per frame until rainA reaches 1 or less, which clears rainy2.
                        if (rainy2)
                        {
                            if (!rainy)
                            {
                                rainA -= 1;
                                if (rainA <= 1)
                                {
                                    rainy2 = false;
                                }
                                if (rainPos < 720)
                                {
                                    rainPos += 50;
                                }
                                else
                                {
                                    rainPos = 0;
                                }
                            }
                            else
                            {
                                if (rainPos < 720)
                                {
                                    rainPos += rainA / 4;
                                }
                                else
                                {
                                    rainPos = 0;
                                }
                            }
                            spriteBatch.Draw(rain, new Microsoft.Xna.Framework.Vector2(0f, rainPos), rainCol);
                            spriteBatch.Draw(rain, new Microsoft.Xna.Framework.Vector2(0f, rainPos - 720), rainCol);
                        }
                        // HUD back plates: player 1's at x 0, player 2's at x 930 only in
                        // two-player games. The health dial needles, pivoting at (42,10), sit
                        // between these plates and HUDfront.
                        spriteBatch.Draw(HUDback, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                        spriteBatch.Draw(dial, new Microsoft.Xna.Framework.Vector2(178, 627), null, Microsoft.Xna.Framework.Color.White, players[0].healthRot, new Microsoft.Xna.Framework.Vector2(42, 10), 1.0f, 0, 1f);
                        if (numPlayers == 2)
                        {
                            spriteBatch.Draw(HUDback, new Microsoft.Xna.Framework.Vector2(930f, 0f), Microsoft.Xna.Framework.Color.White);
                            spriteBatch.Draw(dial, new Microsoft.Xna.Framework.Vector2(1108, 627), null, Microsoft.Xna.Framework.Color.White, players[1].healthRot, new Microsoft.Xna.Framework.Vector2(42, 10), 1.0f, 0, 1f);
                        }
                        // Second plane pass: planes in states 3 or 4 are drawn again, now over the
                        // HUD back plates, so they stay visible there. HUDfront still covers them.
                        foreach (PowerUp pwr in powerUp1)
                        {
                            if (pwr.state == 3 || pwr.state == 4)
                            {
                                if (pwr.goRight)
                                {
                                    if (pwr.type == 1)
                                    {
                                        pwr.Draw(spriteBatch, puHeal, planeR);
                                    }
                                    if (pwr.type == 2)
                                    {
                                        pwr.Draw(spriteBatch, puArmour, planeR);
                                    }
                                    if (pwr.type == 3)
                                    {
                                        pwr.Draw(spriteBatch, puGMT, planeR);
                                    }
                                    if (pwr.type == 4)
                                    {
                                        pwr.Draw(spriteBatch, dogIcon, planeR);
                                    }
                                    if (pwr.type == 5)
                                    {
                                        pwr.Draw(spriteBatch, puStrike, planeR);
                                    }
                                    if (pwr.type == 6)
                                    {
                                        pwr.Draw(spriteBatch, puBombs, planeR);
                                    }
                                }
                                else
                                {
                                    if (pwr.type == 1)
                                    {
                                        pwr.Draw(spriteBatch, puHeal, plane);
                                    }
                                    if (pwr.type == 2)
                                    {
                                        pwr.Draw(spriteBatch, puArmour, plane);
                                    }
                                    if (pwr.type == 3)
                                    {
                                        pwr.Draw(spriteBatch, puGMT, plane);
                                    }
                                    if (pwr.type == 4)
                                    {
                                        pwr.Draw(spriteBatch, dogIcon, plane);
                                    }
                                    if (pwr.type == 5)
                                    {
                                        pwr.Draw(spriteBatch, puStrike, plane);
                                    }
                                    if (pwr.type == 6)
                                    {
                                        pwr.Draw(spriteBatch, puBombs, plane);
                                    }
                                }
                            }
                        }
                        // Next-bullet queue per player: four slots at x 135 for player 1 or 1065
                        // otherwise, 38 px apart from y 260 and raised by nextBulletPos. Slot 3 is
                        // full size only once nextBulletPos is 0; otherwise every slot is half
                        // size. Values outside 0..5 draw nothing.
                        foreach (Player player in players)
                        {
                            for (int c = 0; c < 4; c++)
                            {
                                float scale = 0f;
                                if (c == 3 && player.nextBulletPos == 0)
                                {
                                    scale = 1f;
                                }
                                else
                                {
                                    scale = 0.5f;
                                }
                                // A reference comparison with players[0] decides which HUD column
                                // the queue goes in.
                                if (player == players[0])
                                {
                                    if (player.nextBullet[c] == 1)
                                    {
                                        spriteBatch.Draw(type1, new Microsoft.Xna.Framework.Vector2(135, 260 + (c * 38) - player.nextBulletPos), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), scale, 0, 1f);
                                    }
                                    else if (player.nextBullet[c] == 0)
                                    {
                                        spriteBatch.Draw(type0, new Microsoft.Xna.Framework.Vector2(135, 260 + (c * 38) - player.nextBulletPos), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), scale, 0, 1f);
                                    }
                                    else if (player.nextBullet[c] == 2)
                                    {
                                        spriteBatch.Draw(type2, new Microsoft.Xna.Framework.Vector2(135, 260 + (c * 38) - player.nextBulletPos), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), scale, 0, 1f);
                                    }
                                    else if (player.nextBullet[c] == 3)
                                    {
                                        spriteBatch.Draw(type3, new Microsoft.Xna.Framework.Vector2(135, 260 + (c * 38) - player.nextBulletPos), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), scale, 0, 1f);
                                    }
                                    else if (player.nextBullet[c] == 4)
                                    {
                                        spriteBatch.Draw(type4, new Microsoft.Xna.Framework.Vector2(135, 260 + (c * 38) - player.nextBulletPos), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), scale, 0, 1f);
                                    }
                                    else if (player.nextBullet[c] == 5)
                                    {
                                        spriteBatch.Draw(type5, new Microsoft.Xna.Framework.Vector2(135, 260 + (c * 38) - player.nextBulletPos), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), scale, 0, 1f);
                                    }
                                }
                                else
                                {
                                    if (player.nextBullet[c] == 1)
                                    {
                                        spriteBatch.Draw(type1, new Microsoft.Xna.Framework.Vector2(1065, 260 + (c * 38) - player.nextBulletPos), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), scale, 0, 1f);
                                    }
                                    else if (player.nextBullet[c] == 0)
                                    {
                                        spriteBatch.Draw(type0, new Microsoft.Xna.Framework.Vector2(1065, 260 + (c * 38) - player.nextBulletPos), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), scale, 0, 1f);
                                    }
                                    else if (player.nextBullet[c] == 2)
                                    {
                                        spriteBatch.Draw(type2, new Microsoft.Xna.Framework.Vector2(1065, 260 + (c * 38) - player.nextBulletPos), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), scale, 0, 1f);
                                    }
                                    else if (player.nextBullet[c] == 3)
                                    {
                                        spriteBatch.Draw(type3, new Microsoft.Xna.Framework.Vector2(1065, 260 + (c * 38) - player.nextBulletPos), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), scale, 0, 1f);
                                    }
                                    else if (player.nextBullet[c] == 4)
                                    {
                                        spriteBatch.Draw(type4, new Microsoft.Xna.Framework.Vector2(1065, 260 + (c * 38) - player.nextBulletPos), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), scale, 0, 1f);
                                    }
                                    else if (player.nextBullet[c] == 5)
                                    {
                                        spriteBatch.Draw(type5, new Microsoft.Xna.Framework.Vector2(1065, 260 + (c * 38) - player.nextBulletPos), null, Microsoft.Xna.Framework.Color.White, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), scale, 0, 1f);
                                    }
                                }
                            }
                            // nextBulletPos eases to 0 by 4 per frame. From 38 it passes 34, 30 …
                            // 2 and then snaps to 0 in the tenth frame, which makes the queue
                            // slide.
                            if (player.nextBulletPos >= 4)
                            {
                                player.nextBulletPos -= 4;
                            }
                            else
                            {
                                player.nextBulletPos = 0;
                            }
                            // The dial angle chases health/10*π, so health 10 gives π and health 5
                            // gives π/2. It moves in 0.1 steps and snaps when within 0.1. Going
                            // from 10 to 5 takes 15 steps and a snap, 16 frames.
                            if (player.healthRot < player.health / 10.0f * Microsoft.Xna.Framework.MathHelper.Pi - 0.1f)
                            {
                                player.healthRot += 0.1f;
                            }
                            else if (player.healthRot > player.health / 10.0f * Microsoft.Xna.Framework.MathHelper.Pi + 0.1f)
                            {
                                player.healthRot -= 0.1f;
                            }
                            else
                            {
                                player.healthRot = player.health / 10.0f * Microsoft.Xna.Framework.MathHelper.Pi;
                            }
                        }
                        spriteBatch.Draw(HUDfront, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                        if (numPlayers == 2)
                        {
                            spriteBatch.Draw(HUDfront, new Microsoft.Xna.Framework.Vector2(930f, 0f), Microsoft.Xna.Framework.Color.White);
                        }
                        // The shown score counts toward score in 169-point steps, only in state 1,
                        // and plays "ding" on each upward step; within 169 it snaps. From 0 to a
                        // score of 1000 it shows 169, 338, 507, 676, 845 and then 1000, with five
                        // dings.
                        if (state == 1)
                        {
                            if (viewScore < score - 169)
                            {
                                viewScore += 169;
                                soundBank.PlayCue("ding");
                            }
                            else if (viewScore > score + 169)
                            {
                                viewScore -= 169;
                            }
                            else
                            {
                                viewScore = score;
                            }
                        }
                        // deathLine becomes the largest viewPos.Y among enemies with type 0 or
                        // more. With no such enemy it stays 0.
                        float deathLine = 0.0f;
                        foreach (Enemy enem1 in enemies1)
                        {
                            if (enem1.viewPos.Y > deathLine)
                            {
                                if (enem1.type >= 0)
                                {
                                    deathLine = enem1.viewPos.Y;
                                }
                            }
                        }
                        lineCol = Microsoft.Xna.Framework.Color.White;
                        float alpha = 200 + deathLine - levels1[level - 1].line;
                        if (alpha > 255)
                        {
                            alpha = 255;
                        }
                        if (alpha < 20)
                        {
                            lineCol.A = 0;
                        }
                        else
                        {
                            // The line is drawn across the screen at the level's line height, with
                            // the faded colour.
                            lineCol.A = (byte)(alpha);
                            spriteBatch.Draw(redLine, new Microsoft.Xna.Framework.Vector2(0f, levels1[level - 1].line), lineCol);
                        }
                        // Crossing the line ends the round from inside Draw. The speed boost is
                        // undone, every player's health is set to -10, the engine category is
                        // muted, the music paused, the death cue played and state set to 4. The
                        // test repeats on every frame of states 1, 2 and 4.
                        if (deathLine > levels1[level - 1].line)
                        {
                            if (spedUp)
                            {
                                spedUp = false;
                                // spedUp is cleared before enSpeed is divided, so one boost is
                                // divided out only once.
                                levels1[level - 1].enSpeed /= 8f;
                            }
                            foreach (Player player in players)
                            {
                                // Health -10 sends every car into the dead-sprite branch of the
                                // avatar pass, which tests health at or below 0.
                                player.health = -10;
                            }
                            engCat.SetVolume(0f);
                            musix.Pause();
                            soundBank.PlayCue("death");
                            state = 4;
                            // In marathon a crossed line is the normal end. It counts as a win
                            // with totalScore equal to score. The invader or marathon best for
                            // this level, at index level-1, is replaced only when strictly beaten,
                            // which also sets highScore.
                            if (marathon)
                            {
                                win = true;
                                totalScore = score;
                                if (invader)
                                {
                                    if (totalScore > saveData1.iscore[level - 1])
                                    {
                                        saveData1.iscore[level - 1] = totalScore;
                                        highScore = true;
                                    }
                                }
                                else
                                {
                                    if (totalScore > saveData1.mscore[level - 1])
                                    {
                                        saveData1.mscore[level - 1] = totalScore;
                                        highScore = true;
                                    }
                                }
                            }
                        }
                        // The running score and, outside marathon, killed/target show only until
                        // win is set. The tally swaps the usual colours (DarkKhaki under
                        // IndianRed) and is drawn at 0.35 scale. scorePos and scoreScale are
                        // shared with the result animation below.
                        if (!win)
                        {
                            stringSize = font.MeasureString(viewScore.ToString());
                            spriteBatch.DrawString(font2, viewScore.ToString(), scorePos, Microsoft.Xna.Framework.Color.IndianRed, 0f, stringSize / 2, scoreScale, 0, 1);
                            spriteBatch.DrawString(font, viewScore.ToString(), scorePos, Microsoft.Xna.Framework.Color.DarkKhaki, 0f, stringSize / 2, scoreScale, 0, 1);
                            if (!marathon)
                            {
                                stringSize = new Microsoft.Xna.Framework.Vector2((killed.ToString() + "/" + levels1[level - 1].target.ToString()).Length / 4, 0f);
                                stringSize = font.MeasureString(killed.ToString() + "/" + levels1[level - 1].target.ToString());
                                spriteBatch.DrawString(font2, killed.ToString() + "/" + levels1[level - 1].target.ToString(), new Microsoft.Xna.Framework.Vector2(640f, 600f), Microsoft.Xna.Framework.Color.DarkKhaki, 0f, stringSize / 2, 0.35f, 0, 1);
                                spriteBatch.DrawString(font, killed.ToString() + "/" + levels1[level - 1].target.ToString(), new Microsoft.Xna.Framework.Vector2(640f, 600f), Microsoft.Xna.Framework.Color.IndianRed, 0f, stringSize / 2, 0.35f, 0, 1);
                            }
                        }
                        // Floating score popups from ss1 appear only while scoreMulti is above 1.
                        if (scoreMulti > 1)
                        {
                            foreach (showScore ss in ss1)
                            {
                                ss.Draw(spriteBatch, font, font2);
                            }
                        }
                    }
                    // State 2 draws black and menu 1 over the game scene. State 3 draws no scene,
                    // only black and menu 6 when confirmOpt is 4, or menu 2 otherwise.
                    if (state == 2)
                    {
                        spriteBatch.Draw(black, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                        DrawMenu(1);
                    }
                    if (state == 3)
                    {
                        spriteBatch.Draw(black, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                        if (confirmOpt == 4)
                        {
                            DrawMenu(6);
                        }
                        else
                        {
                            DrawMenu(2);
                        }
                    }
                    // States 5 to 7 share one unlock banner with a fixed caption.
                    if (state == 5 || state == 6 || state == 7)
                    {
                        spriteBatch.Draw(showNewUnlock, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                        spriteBatch.DrawString(font2, "Congratulations!! You have unlocked:", new Microsoft.Xna.Framework.Vector2(128, 72), Microsoft.Xna.Framework.Color.IndianRed, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 0.25f, 0, 1f);
                        spriteBatch.DrawString(font, "Congratulations!! You have unlocked:", new Microsoft.Xna.Framework.Vector2(128, 72), Microsoft.Xna.Framework.Color.DarkKhaki, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 0.25f, 0, 1f);
                    }
                    // While state 8 shows, film is set every frame. The three gameEnd pages slide
                    // toward page endGame with the same two-speed step as the level list.
                    if (state == 8)
                    {
                        film = true;
                        if (unlockPos > (-1280 * endGame) + 1280)
                        {
                            unlockPos -= 40;
                        }
                        else if (unlockPos < (-1280 * endGame) - 1280)
                        {
                            unlockPos += 40;
                        }
                        if (unlockPos < (-(1280 * endGame)) - 40)
                        {
                            unlockPos += 40;
                        }
                        else if (unlockPos > (-(1280 * endGame)) + 40)
                        {
                            unlockPos -= 40;
                        }
                        else { unlockPos = -1280 * endGame; }
                        for (int c = 0; c < 3; c++)
                        {
                            spriteBatch.Draw(gameEnd[c], new Microsoft.Xna.Framework.Vector2(unlockPos + (1280 * c), 0f), Microsoft.Xna.Framework.Color.White);
                        }
                        spriteBatch.Draw(menCtrl3, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                    }
                    // Results screen (state 4) over black. On a win outside marathon, "Time
                    // Bonus!!" shows while score is below totalScore. Once they match, the
                    // high-score note and the medals appear, each medal needing a score strictly
                    // above its threshold.
                    if (state == 4)
                    {
                        spriteBatch.Draw(black, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);

                        if (win)
                        {
                            if (!marathon)
                            {
                                if (score < totalScore)
                                {
                                    spriteBatch.DrawString(font2, "Time Bonus!!", new Microsoft.Xna.Framework.Vector2(500f, 150f), Microsoft.Xna.Framework.Color.IndianRed, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 0.5f, 0, 1f);
                                    spriteBatch.DrawString(font, "Time Bonus!!", new Microsoft.Xna.Framework.Vector2(500f, 150f), Microsoft.Xna.Framework.Color.DarkKhaki, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 0.5f, 0, 1f);
                                }
                                else
                                {
                                    if (highScore)
                                    {
                                        spriteBatch.DrawString(font2, "New HighScore!!", new Microsoft.Xna.Framework.Vector2(500f, 150f), Microsoft.Xna.Framework.Color.IndianRed, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 0.5f, 0, 1f);
                                        spriteBatch.DrawString(font, "New HighScore!!", new Microsoft.Xna.Framework.Vector2(500f, 150f), Microsoft.Xna.Framework.Color.DarkKhaki, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 0.5f, 0, 1f);
                                    }
                                    // Medals are drawn here gold at 690, silver at 590 and bronze
                                    // at 490, each tested on its own.
                                    if (score > levels1[level - 1].gold)
                                    {
                                        spriteBatch.Draw(gold, new Microsoft.Xna.Framework.Vector2(690f, 460f), Microsoft.Xna.Framework.Color.White);
                                    }
                                    if (score > levels1[level - 1].silver)
                                    {
                                        spriteBatch.Draw(silver, new Microsoft.Xna.Framework.Vector2(590f, 460f), Microsoft.Xna.Framework.Color.White);
                                    }
                                    if (score > levels1[level - 1].bronze)
                                    {
                                        spriteBatch.Draw(bronze, new Microsoft.Xna.Framework.Vector2(490f, 460f), Microsoft.Xna.Framework.Color.White);
                                    }
                                }
                            }
                            else
                            {
                                if (highScore)
                                {
                                    spriteBatch.DrawString(font2, "New HighScore!!", new Microsoft.Xna.Framework.Vector2(500f, 150f), Microsoft.Xna.Framework.Color.IndianRed, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 0.5f, 0, 1f);
                                    spriteBatch.DrawString(font, "New HighScore!!", new Microsoft.Xna.Framework.Vector2(500f, 150f), Microsoft.Xna.Framework.Color.DarkKhaki, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 0.5f, 0, 1f);
                                }
                            }
                            // The final score rises 10 px per frame until y is 230 or less and
                            // grows 0.02 per frame until its scale reaches 1. It starts from where
                            // the running score was drawn.
                            if (scorePos.Y > 230f)
                            {
                                scorePos.Y -= 10f;
                            }
                            if (scoreScale < 1f)
                            {
                                scoreScale += 0.02f;
                            }
                            stringSize = font.MeasureString(score.ToString());
                            spriteBatch.DrawString(font2, score.ToString(), scorePos, Microsoft.Xna.Framework.Color.IndianRed, 0f, stringSize / 2, scoreScale, 0, 1);
                            spriteBatch.DrawString(font, score.ToString(), scorePos, Microsoft.Xna.Framework.Color.DarkKhaki, 0f, stringSize / 2, scoreScale, 0, 1);
                            // The next menu appears only once score equals totalScore. Marathon
                            // and level 11 get menu 4. Levels below 11 get menu 5, whose first
                            // item reads "Continue" on level 10 and "Next Level" before it. A loss
                            // goes straight to menu 4.
                            if (score == totalScore)
                            {
                                if (marathon)
                                {
                                    DrawMenu(4);
                                }
                                else
                                {
                                    if (level < 11)
                                    {
                                        if (level == 10)
                                        {
                                            // menus[5].text[0] is rewritten every frame, so the
                                            // label always matches the current level.
                                            menus[5].text[0] = "Continue";
                                        }
                                        else
                                        {
                                            menus[5].text[0] = "Next Level";
                                        }
                                        DrawMenu(5);
                                    }
                                    else
                                    {
                                        DrawMenu(4);
                                    }
                                }
                            }
                        }
                        else
                        {
                            DrawMenu(4);
                        }
                    }
                }
                // Editor, states 10 and 11. This block sits outside the buypls branch, so it draws
                // even when buypls is set.
                if (state == 10 || state == 11)
                {
                    if (!levChose)
                    {
                        // Until levChose is set, only menu 7 shows. Its second item is refreshed
                        // every frame with the custom level's current name.
                        menus[7].text[1] = customLevel1.name;
                        DrawMenu(7);
                    }
                    else
                    {
                        #region Custom Level
                        // The editor preview draws sun, back and the baseLevel animation as the
                        // game scene does, but no clouds, bg, HUD or enemies. baseLevel 3 draws
                        // bigWheel1 alone, because the composite target is rebuilt only in state
                        // 1.
                        spriteBatch.Draw(sun, sunPos, sunCol);
                        spriteBatch.Draw(back, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);

                        #region Versus
                        if (customLevel1.baseLevel == 0)
                        {
                            if (sailsRot < Microsoft.Xna.Framework.MathHelper.TwoPi)
                            {
                                sailsRot += 0.01f;
                            }
                            else
                            {
                                sailsRot = 0.0f;
                            }
                            spriteBatch.Draw(sails, new Microsoft.Xna.Framework.Vector2(272f, 485f), null, Microsoft.Xna.Framework.Color.White, sailsRot, new Microsoft.Xna.Framework.Vector2(sails.Width / 2, sails.Height / 2), 1f, 0, 1f);
                            spriteBatch.Draw(sails, new Microsoft.Xna.Framework.Vector2(445f, 463f), null, Microsoft.Xna.Framework.Color.White, sailsRot + 1f, new Microsoft.Xna.Framework.Vector2(sails.Width / 2, sails.Height / 2), 1f, 0, 1f);
                            spriteBatch.Draw(sails, new Microsoft.Xna.Framework.Vector2(770f, 434f), null, Microsoft.Xna.Framework.Color.White, sailsRot + 1f, new Microsoft.Xna.Framework.Vector2(sails.Width / 2, sails.Height / 2), 1f, 0, 1f);
                        }
                        if (customLevel1.baseLevel == 1)
                        {
                            if (sailsRot > 0)
                            {
                                sailsRot -= 0.005f;
                            }
                            else
                            {
                                sailsRot = Microsoft.Xna.Framework.MathHelper.TwoPi;
                            }
                            spriteBatch.Draw(wheel, new Microsoft.Xna.Framework.Vector2(370f, 418f), null, Microsoft.Xna.Framework.Color.White, sailsRot, new Microsoft.Xna.Framework.Vector2(wheel.Width / 2, wheel.Height / 2), 1f, 0, 1f);
                            spriteBatch.Draw(wheel, new Microsoft.Xna.Framework.Vector2(813f, 423f), null, Microsoft.Xna.Framework.Color.White, sailsRot / 2, new Microsoft.Xna.Framework.Vector2(wheel.Width / 2, wheel.Height / 2), 1f, 0, 1f);
                            spriteBatch.Draw(back2, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                        }
                        if (customLevel1.baseLevel == 3)
                        {
                            if (sailsRot > 0)
                            {
                                sailsRot -= 0.005f;
                            }
                            else
                            {
                                sailsRot = Microsoft.Xna.Framework.MathHelper.TwoPi;
                            }
                            spriteBatch.Draw(bigWheel1, new Microsoft.Xna.Framework.Vector2(1093f, 555f), null, Microsoft.Xna.Framework.Color.White, sailsRot, new Microsoft.Xna.Framework.Vector2(bigWheel1.Width / 2, bigWheel1.Height / 2), 1f, 0, 1f);
                            spriteBatch.Draw(coaster, new Microsoft.Xna.Framework.Vector2(588f, 473f), null, Microsoft.Xna.Framework.Color.White, sailsRot * 8, new Microsoft.Xna.Framework.Vector2(0, 0), 1f, 0, 1f);
                            spriteBatch.Draw(back2, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                        }
                        if (customLevel1.baseLevel == 5)
                        {
                            if (bFountain)
                            {
                                if (sailsRot < 750)
                                {
                                    sailsRot += 250;
                                }
                                else
                                {
                                    bFountain = false;
                                }
                            }
                            else
                            {
                                if (sailsRot > 0)
                                {
                                    sailsRot -= 250;
                                }
                                else
                                {
                                    bFountain = true;
                                }
                            }
                            fountainCol = Microsoft.Xna.Framework.Color.White;
                            fountainCol.A = (byte)randomize.Next(100, 200);
                            spriteBatch.Draw(fountain, new Microsoft.Xna.Framework.Rectangle(525, 150, 250, 300), new Microsoft.Xna.Framework.Rectangle((int)(sailsRot), 0, 250, 300), fountainCol, 0f, new Microsoft.Xna.Framework.Vector2(0f, 0f), 0, 1f);
                        }
                        if (customLevel1.baseLevel == 8)
                        {
                            clockMinRot = (System.DateTime.Now.Minute / 60.0f) * Microsoft.Xna.Framework.MathHelper.Pi * 2;
                            clockHourRot = (System.DateTime.Now.Hour / 12.0f) * Microsoft.Xna.Framework.MathHelper.Pi * 2 + clockMinRot / 12;
                            spriteBatch.Draw(hand, new Microsoft.Xna.Framework.Vector2(640f, 30f), null, Microsoft.Xna.Framework.Color.White, clockMinRot, new Microsoft.Xna.Framework.Vector2(4, 29), 2.0f, 0, 1f);
                            spriteBatch.Draw(hand, new Microsoft.Xna.Framework.Vector2(640f, 30f), null, Microsoft.Xna.Framework.Color.White, clockHourRot, new Microsoft.Xna.Framework.Vector2(4, 29), 1.4f, 0, 1f);
                        }
                        #endregion

                        // Placed shapes from drawing1 are drawn first. Then the current shape is
                        // drawn at player 0's position with drawCol, shapeRot and shapeScale, so
                        // player 0's position acts as the cursor.
                        if (numDrawn > 0)
                        {
                            foreach (Shapes x in drawing1)
                            {
                                x.Draw(spriteBatch);
                            }
                        }
                        spriteBatch.Draw(shape, new Microsoft.Xna.Framework.Vector2(players[0].posX, players[0].posY), null, drawCol, shapeRot, new Microsoft.Xna.Framework.Vector2(shape.Width / 2, shape.Height / 2), shapeScale, 0, 1f);
                        // The colour picker follows the cursor but stays on screen: x is clamped
                        // to 128..width-428 and y to 72..height-200. On a 1280x720 viewport, a
                        // cursor at (1000,50) puts the menu at (852,72).
                        if (selecta)
                        {
                            if (players[0].posX < (graphics.GraphicsDevice.Viewport.Width - 428))
                            {
                                if (players[0].posX < 128)
                                {
                                    colMenuPos.X = 128f;
                                }
                                else
                                {
                                    colMenuPos.X = players[0].posX;
                                }
                            }
                            else
                            {
                                colMenuPos.X = graphics.GraphicsDevice.Viewport.Width - 428;
                            }
                            if (players[0].posY < (graphics.GraphicsDevice.Viewport.Height - 200))
                            {
                                if (players[0].posY < 72)
                                {
                                    colMenuPos.Y = 72f;
                                }
                                else
                                {
                                    colMenuPos.Y = players[0].posY;
                                }
                            }
                            else
                            {
                                colMenuPos.Y = graphics.GraphicsDevice.Viewport.Height - 200;
                            }
                            spriteBatch.Draw(colourMenu, colMenuPos, Microsoft.Xna.Framework.Color.White);
                            // The sample swatch shows the picked red, green and blue fully opaque.
                            spriteBatch.Draw(sample, colMenuPos, new Microsoft.Xna.Framework.Color((byte)red, (byte)green, (byte)blue, (byte)255));
                            // Each slider knob sits 140 px times its value over 255 from the
                            // menu's left edge; red 128 puts it about 70 px in. Here select is the
                            // picker row (1 to 3 sliders, 4 OK, 5 cancel), reusing the field that
                            // indexes levels in the level menu. The selected item is drawn White
                            // and the others Black.
                            if (select == 1)
                            {
                                spriteBatch.Draw(sliderR, new Microsoft.Xna.Framework.Vector2(colMenuPos.X + red / 255f * 140, colMenuPos.Y), Microsoft.Xna.Framework.Color.White);
                            }
                            else
                            {
                                spriteBatch.Draw(sliderR, new Microsoft.Xna.Framework.Vector2(colMenuPos.X + red / 255f * 140, colMenuPos.Y), Microsoft.Xna.Framework.Color.Black);
                            }
                            if (select == 2)
                            {
                                spriteBatch.Draw(sliderG, new Microsoft.Xna.Framework.Vector2(colMenuPos.X + green / 255f * 140, colMenuPos.Y), Microsoft.Xna.Framework.Color.White);
                            }
                            else
                            {
                                spriteBatch.Draw(sliderG, new Microsoft.Xna.Framework.Vector2(colMenuPos.X + green / 255f * 140, colMenuPos.Y), Microsoft.Xna.Framework.Color.Black);
                            }
                            if (select == 3)
                            {
                                spriteBatch.Draw(sliderB, new Microsoft.Xna.Framework.Vector2(colMenuPos.X + blue / 255f * 140, colMenuPos.Y), Microsoft.Xna.Framework.Color.White);
                            }
                            else
                            {
                                spriteBatch.Draw(sliderB, new Microsoft.Xna.Framework.Vector2(colMenuPos.X + blue / 255f * 140, colMenuPos.Y), Microsoft.Xna.Framework.Color.Black);
                            }
                            if (select == 4)
                            {
                                spriteBatch.Draw(OK, colMenuPos, Microsoft.Xna.Framework.Color.White);
                            }
                            else
                            {
                                spriteBatch.Draw(OK, colMenuPos, Microsoft.Xna.Framework.Color.Black);
                            }
                            if (select == 5)
                            {
                                spriteBatch.Draw(cancel, colMenuPos, Microsoft.Xna.Framework.Color.White);
                            }
                            else
                            {
                                spriteBatch.Draw(cancel, colMenuPos, Microsoft.Xna.Framework.Color.Black);
                            }
                        }
                        #endregion
                    }
                    // The editor controls overlay tops both editor states. State 11 then adds
                    // black and menu 8 above it.
                    spriteBatch.Draw(edCtrl, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                }
                if (state == 11)
                {
                    spriteBatch.Draw(black, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
                    DrawMenu(8);
                }

                // Film effect, the last layer over everything in the batch. Every other frame it
                // picks a new overlay index from 0 to 7, so sepias needs eight entries, and an
                // alpha from 70 to 119. The grain therefore changes at half the frame rate.
                if (film)
                {
                    if (framerate)
                    {
                        byte sepiaA = (byte)randomize.Next(70, 120);
                        sepiaCol = new Microsoft.Xna.Framework.Color((byte)255, (byte)255, (byte)255, sepiaA);
                        sepia = randomize.Next(0, 8);
                        framerate = false;
                    }
                    else
                    {
                        framerate = true;
                    }
                    spriteBatch.Draw(sepias[sepia], new Microsoft.Xna.Framework.Vector2(0, 0), sepiaCol);
                }
                // This closes the single batch. base.Draw is still needed so the framework draws
                // its drawable game components.
                spriteBatch.End();
            }
            base.Draw(gameTime);
        }
    }
}
