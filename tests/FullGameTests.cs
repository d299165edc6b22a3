/*
 * End-to-end tests that play the full game on VirtualPad pads: most write a save to the storage
 * device first, then run a script of pad commands through GameRun.Play. They check observations
 * collected along the way and, in some tests, the save read back afterwards. Scripts are
 * iterators, so code after a yield runs only when the next command is asked for, and it sees the
 * game after the commands before it. game.Get and game.Set read and write Game1 fields by name;
 * select and level rows count from 0, while level counts from 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace ValvaRio.Tests
{
    // The full game's jobs, behind a trial that the tests switch off.
    public class FullGameTests : FullGame
    {
        /// <summary>
        /// Makes a save whose score array starts with the given values, with the rest left at their
        /// defaults; Saved(1000, 500) sets levels one and two.
        /// </summary>
        static Save Saved(params int[] scores)
        {
            Save save = new Save();
            scores.CopyTo(save.score, 0);
            return save;
        }

        /// <summary>
        /// Reads the save back from the device, so the checks see what the game wrote rather than
        /// what it holds in memory.
        /// </summary>
        static Save OnDevice()
        {
            Save save = new Save();
            save.LoadData(new StorageDevice());
            return save;
        }

        /// <summary>
        /// Each name is one VirtualPad tap, pressed for a few frames and then released.
        /// </summary>
        static IEnumerable<string> Taps(string button, int times)
        {
            return Enumerable.Repeat(button, times);
        }

        /// <summary>
        /// Holds a stick or trigger at the value for the given frames, then centres it and lets 3
        /// more frames pass: Push("LX", "1", 3) gives LX 1, wait 3, LX 0, wait 3.
        /// </summary>
        static IEnumerable<string> Push(string stick, string value, int frames)
        {
            return new[] { stick + " " + value, "wait " + frames, stick + " 0", "wait 3" };
        }

        [Fact]
        public void ProgressLoadsWhenTheMenuOpensAndHighScoresAndQuittingFromPauseSaveIt()
        {
            // Music off and two scores are written before the run, so the first check tells
            // whether opening the menu loaded them.
            Save before = Saved(1000, 500);
            before.music = false;
            before.SaveData(new StorageDevice());
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                yield return "Start";
                Save save = game.Get<Save>("saveData1");
                string[] names = game.Get<Menu[]>("menus")[3].text;
                // Names show for levels whose previous level has a score; level 4 follows the
                // unscored level 3, so its plain name is expected.
                seen.Add(game.Get<bool>("loaded") + " " + save.score[0] + " " + save.score[1] + " " + save.music + ": " + names[1] + ", " + names[2] + ", " + names[3]);
                yield return "A";
                yield return "A";
                foreach (string command in GameRun.WinLevel(game))
                    yield return command;
                // Winning level one must write the run's totalScore to the device as level one's
                // score.
                seen.Add("won " + (OnDevice().score[0] == game.Get<int>("totalScore")));
                foreach (string command in new[] { "Down", "A", "Start", "Down", "Down", "A", "Up", "A", "Up", "A" })
                    yield return command;
                // After quitting from pause, the state is 0 and the device's save has music on,
                // not the False written before the run.
                seen.Add("quit " + game.Get<int>("state") + " " + OnDevice().music);
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "True 1000 500 False: Llanmochyn Valley, Parliament, Level 4", "won True", "quit 0 True" }, seen);
        }

        [Fact]
        public void LevelListShowsMedalsAndOpensALevelOnceTheOneBeforeHasAScore()
        {
            // Level one gets 320000 and level seven gets 650000, with the levels between at 0, so
            // level two is open and level three closed.
            Saved(320000, 0, 0, 0, 0, 0, 650000).SaveData(new StorageDevice());
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                yield return "Start";
                yield return "A";
                string[] medals = { "bronze", "silver", "gold" };
                // Medal pixels are sampled at x 500, 610 and 720 on y 520; 320000 is expected to
                // show bronze and silver but not gold.
                seen.Add("medals " + string.Join(" ", Enumerable.Range(0, 3).Select(i => GameRun.Shows(game, 500 + 110 * i, 520) == GameRun.Colour(game.Get<Texture2D>(medals[i])))));
                Texture2D[] shown = game.Get<Texture2D[]>("levelTex");
                Texture2D[] levels = game.Get<Texture2D[]>("levelTex2");
                // The textures of levels one and two are revealed and level three's is not,
                // because level two has no score.
                seen.Add(game.Get<Menu[]>("menus")[3].title + " " + game.Get<int>("menuNum") + " " + (shown[0] == levels[0]) + (shown[1] == levels[1]) + (shown[2] == levels[2]));
                yield return "Right";
                yield return "Right";
                yield return "A";
                // Pressing A on the closed third level leaves select at 2, state 0 and menu 1, so
                // nothing opens.
                seen.Add("closed " + game.Get<int>("select") + " " + game.Get<int>("state") + " " + game.Get<int>("menuNum"));
                // Level seven's gold is a little above its silver, as on the levels before it.
                foreach (string command in Taps("Right", 4))
                    yield return command;
                seen.Add("gold " + (GameRun.Shows(game, 720, 520) == GameRun.Colour(game.Get<Texture2D>("gold"))));
                foreach (string command in Taps("Left", 5))
                    yield return command;
                yield return "A";
                // select went from 2 up four to 6 and down five to 1, so A opens level 2 in state
                // 1.
                seen.Add("open " + game.Get<int>("state") + " " + game.Get<int>("level"));
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "medals True True False", "Level        HighScore     Medals 1 TrueTrueFalse", "closed 2 0 1", "gold True", "open 1 2" }, seen);
        }

        [Fact]
        public void QuitFromTheMainMenuEndsTheGame()
        {
            int state = 0;
            bool afterYes = false;
            IEnumerable<string> Script(Game1 game)
            {
                yield return "Start";
                foreach (string command in Taps("Down", 3))
                    yield return command;
                yield return "A";
                // The fourth main-menu option leads to state 3; Up then A there ends the game, so
                // the script never resumes and afterYes stays false.
                state = game.Get<int>("state");
                yield return "Up";
                yield return "A";
                afterYes = true;
                yield return "wait 10";
            }
            GameRun.Play(Script);

            Assert.Equal(3, state);
            Assert.False(afterYes);
        }

        [Fact]
        public void CheatOpensEveryLevelWithTopScoresAndSavesNothing()
        {
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                // X and Y are held on pad one and on pad two (connected when first named) while
                // Start is pressed, which by the expected result turns the cheat on; each is
                // released before A.
                yield return "X 1";
                yield return "Y 1";
                yield return "2 X 1";
                yield return "2 Y 1";
                yield return "Start";
                foreach (string command in new[] { "X 0", "Y 0", "2 X 0", "2 Y 0", "A" })
                    yield return command;
                Texture2D[] shown = game.Get<Texture2D[]>("levelTex");
                Texture2D[] levels = game.Get<Texture2D[]>("levelTex2");
                // The cheat is expected to set every score to 9999999 and reveal all 11 level
                // textures.
                seen.Add(game.Get<bool>("cheat") + " " + game.Get<Save>("saveData1").score.All(s => s == 9999999) + " " + Enumerable.Range(0, 11).All(i => shown[i] == levels[i]));
                foreach (string command in Taps("Right", 9))
                    yield return command;
                yield return "A";
                seen.Add("level " + game.Get<int>("level"));
                foreach (string command in GameRun.WinLevel(game))
                    yield return command;
                yield return "Down";
                yield return "Down";
                yield return "A";
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "True True True", "level 10" }, seen);
            // No save file may appear under the storage folder during a cheat run, even after a
            // win.
            Assert.False(File.Exists(Path.Combine(storage, "The_Lords_Personal_Data", "savefile")));
        }

        [Fact]
        public void NextLevelGoesOnAndANewBronzeShowsItsUnlockFirst()
        {
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                yield return "Start";
                yield return "A";
                yield return "A";
                foreach (string command in GameRun.WinLevel(game))
                    yield return command;
                yield return "A";
                seen.Add("next " + game.Get<int>("state") + " " + game.Get<int>("level"));
                for (int i = 0; i < 2; i++)
                {
                    // The score is set to this level's bronze threshold before the win, and an
                    // unlock screen is expected after the A that follows.
                    game.Set("score", game.Get<Level[]>("levels1")[game.Get<int>("level") - 1].bronze);
                    foreach (string command in GameRun.WinLevel(game))
                        yield return command;
                    // On the second pass the choice moves down two before A, and by the expected
                    // result the A after the unlock screen leads to state 0 instead of the next
                    // level.
                    if (i == 1)
                    {
                        yield return "Down";
                        yield return "Down";
                    }
                    yield return "A";
                    // The unlock screens are expected in states 5 and 6, showing unlock2[1] and
                    // then unlock2[2].
                    seen.Add("unlock " + game.Get<int>("state") + " " + (game.Get<Texture2D>("showNewUnlock") == game.Get<Texture2D[]>("unlock2")[1 + i]));
                    yield return "A";
                    seen.Add(game.Get<int>("state") + " " + game.Get<int>("level"));
                }
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "next 1 2", "unlock 5 True", "1 3", "unlock 6 True", "0 3" }, seen);
            Assert.True(OnDevice().score[2] >= 100000);
        }

        [Fact]
        public void AfterLevelTenTheEndingPagesTurnAndBGoesBackToTheMenu()
        {
            // Nine scored levels open level ten, the tenth row, which nine Right taps reach.
            Saved(1, 1, 1, 1, 1, 1, 1, 1, 1).SaveData(new StorageDevice());
            List<int> pages = new List<int>();
            IEnumerable<string> Script(Game1 game)
            {
                yield return "Start";
                yield return "A";
                foreach (string command in Taps("Right", 9))
                    yield return command;
                yield return "A";
                pages.Add(game.Get<int>("level"));
                foreach (string command in GameRun.WinLevel(game))
                    yield return command;
                yield return "A";
                pages.Add(game.Get<int>("state"));
                // Before this loop, level is 10 and the win leads to state 8. The page is recorded
                // after each stick setting and each A, not after waits. By the expected list, the
                // right pushes reach page 2, the left push goes back to 1, and A moves to 2 and
                // stays there, after which B returns to state 0.
                foreach (string command in Push("LX", "1", 3).Concat(Push("LX", "1", 3)).Concat(Push("LX", "-1", 3)).Concat(new[] { "A", "A", "A" }))
                {
                    yield return command;
                    if (!command.StartsWith("wait"))
                        pages.Add(game.Get<int>("endGame"));
                }
                yield return "B";
                pages.Add(game.Get<int>("state"));
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { 10, 8, 1, 1, 2, 2, 1, 1, 2, 2, 2, 0 }, pages);
        }

        [Fact]
        public void MarathonAndInvaderGoOnUntilTheCarIsDestroyedAndKeepTheirOwnHighScores()
        {
            Saved(250000, 0, 0, 0, 0, 0, 0, 500000).SaveData(new StorageDevice());
            List<string> seen = new List<string>();
            IEnumerable<string> Destroyed(Game1 game, int score)
            {
                // Many kills and 30 frames must not end marathon: state stays 1 until a missile
                // hits the car at health 1.
                game.Set("killed", 1000);
                yield return "wait 30";
                seen.Add("going on " + game.Get<int>("state"));
                Player car = game.Get<Player[]>("players")[0];
                car.health = 1;
                game.Set("score", score);
                foreach (string command in GameRun.MissileHitsTheCar(game))
                    yield return command;
                // Losing the car in marathon ends in state 4 with win true; the saved high score
                // is 100 below the score set here, so 5000 gives 4900 and 7000 gives 6900.
                seen.Add("destroyed " + game.Get<int>("state") + " " + game.Get<bool>("win"));
                yield return "Down";
                yield return "A";
            }
            IEnumerable<string> Script(Game1 game)
            {
                yield return "Start";
                yield return "Down";
                yield return "A";
                yield return "A";
                // The second main-menu option opens the level list (menu 1) in marathon without
                // invader.
                seen.Add(game.Get<int>("menuNum") + " " + game.Get<bool>("marathon") + " " + game.Get<bool>("invader"));
                yield return "A";
                foreach (string command in Destroyed(game, 5000))
                    yield return command;
                seen.Add("menu " + game.Get<int>("state"));
                yield return "A";
                foreach (string command in Taps("Right", 7))
                    yield return command;
                yield return "A";
                // After A, seven Right taps and A, the list is menu 1 again with marathon and
                // invader both on.
                seen.Add(game.Get<int>("menuNum") + " " + game.Get<bool>("marathon") + " " + game.Get<bool>("invader"));
                yield return "Left";
                yield return "A";
                // In invader, the queued bullet to fire is type 6, as addBullet sets.
                seen.Add("bullet " + game.Get<Player[]>("players")[0].nextBullet[3]);
                Missile[] fire = game.Get<Missile[]>("missile1");
                // Enemy missiles are swapped for an empty array while an enemy is bombed and put
                // back afterwards; the kill is expected to give 250.
                game.Set("missile1", new Missile[0]);
                foreach (string command in GameRun.BombAnEnemy(game))
                    yield return command;
                seen.Add("shot down " + game.Get<int>("score"));
                game.Set("missile1", fire);
                foreach (string command in Destroyed(game, 7000))
                    yield return command;
            }
            GameRun.Play(Script);

            Save saved = OnDevice();
            Assert.Equal(new[] { "1 True False", "going on 1", "destroyed 4 True", "menu 0", "1 True True", "bullet 6", "shot down 250", "going on 1", "destroyed 4 True" }, seen);
            // Marathon and invader keep separate high scores, and level one's 250000 is left
            // alone.
            Assert.Equal(new[] { 4900, 6900, 250000 }, new[] { saved.mscore[0], saved.iscore[0], saved.score[0] });
        }

        [Fact]
        public void FastCarAndFilmTurnOnAndOffOnceTheirLevelsHaveABronze()
        {
            // Bronzes on levels seven and nine make the fast car and film available.
            Saved(0, 0, 0, 0, 0, 0, 500000, 0, 150000).SaveData(new StorageDevice());
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                yield return "Start";
                yield return "Down";
                yield return "A";
                // After each A the test records unlockNum, fastCar, film and state. A toggles the
                // fast car on unlock 7 and film on unlock 9, while unlock 10 changes neither.
                foreach (string command in Taps("Right", 6).Concat(new[] { "A", "A", "A", "Right", "Right", "A", "A", "A", "Right", "A" }))
                {
                    yield return command;
                    if (command == "A")
                        seen.Add(game.Get<int>("unlockNum") + " " + game.Get<bool>("fastCar") + " " + game.Get<bool>("film") + " " + game.Get<int>("state"));
                }
                // Level one in the fast car: car one's avatar when it is hit, then when it is destroyed.
                foreach (string command in new[] { "B", "Up", "A", "A", "wait 150" })
                    yield return command;
                Player car = game.Get<Player[]>("players")[0];
                car.playerHit = 1;
                // The result is discarded; the call draws a frame, so avRT is compared after the
                // change to playerHit.
                GameRun.Shows(game, 0, 0);
                seen.Add("hit " + (GameRun.Colour(game.Get<RenderTarget2D>("avRT")) == GameRun.Colour(game.Get<Texture2D>("av2fast"))));
                car.playerHit = 0;
                car.health = 0;
                GameRun.Shows(game, 0, 0);
                seen.Add("destroyed " + (GameRun.Colour(game.Get<RenderTarget2D>("avRT")) == GameRun.Colour(game.Get<Texture2D>("avDead"))));
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "7 True False 0", "7 False False 0", "7 True False 0", "9 True True 0", "9 True False 0", "9 True True 0", "10 True True 0", "hit True", "destroyed True" }, seen);
        }

        static IEnumerable<string> OpenTheEditor()
        {
            // Start, the second main-menu option, nine Right taps and A open the tenth row, which
            // is the editor in state 10.
            return new[] { "Start", "Down", "A" }.Concat(Taps("Right", 9)).Concat(new[] { "A" });
        }

        [Fact]
        public void EditorMovesDrawsSizesTurnsColoursUndoesRedoesAndChangesTheBaseLevel()
        {
            Saved(0, 0, 0, 0, 0, 0, 0, 0, 0, 900000).SaveData(new StorageDevice());
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                foreach (string command in OpenTheEditor())
                    yield return command;
                Player cursor = game.Get<Player[]>("players")[0];
                seen.Add("editor " + game.Get<int>("state") + " " + game.Get<bool>("levChose"));
                // Right and up pushes from the start position are expected to leave the cursor
                // past x 700 and above y 300.
                foreach (string command in Push("LX", "1", 20).Concat(Push("LY", "1", 20)))
                    yield return command;
                seen.Add("moved " + (cursor.posX > 700) + " " + (cursor.posY < 300));
                foreach (string command in Push("RY", "1", 5))
                    yield return command;
                // rot is read between the two pushes, which shows that RY changes shapeScale and
                // RX changes shapeRot.
                float rot = game.Get<float>("shapeRot");
                foreach (string command in Push("RX", "1", 5))
                    yield return command;
                seen.Add("sized " + (game.Get<float>("shapeScale") > 0.1f) + " turned " + (game.Get<float>("shapeRot") != rot));
                yield return "A";
                // Drawing a shape raises numDrawn, sets undo to 2 and fills draw1[1].
                seen.Add("drew " + (game.Get<int>("numDrawn") > 0) + " " + game.Get<int>("undo") + " " + (game.Get<Texture2D[]>("draw1")[1] != null));
                yield return "Y";
                seen.Add("picker " + game.Get<bool>("selecta") + " " + game.Get<int>("select"));
                foreach (string command in Push("LX", "1", 20).Concat(Push("LY", "-1", 3)).Concat(Push("LX", "1", 10)))
                    yield return command;
                yield return "A";
                yield return "A";
                Color chosen = game.Get<Color>("drawCol");
                // Y opened the colour picker, and moving then pressing A twice picks a colour and
                // closes it, here one with no blue.
                seen.Add("colour " + game.Get<bool>("selecta") + " " + (chosen.R > 40) + " " + (chosen.G > 20) + " " + chosen.B);
                yield return "Y";
                foreach (string command in Push("LX", "1", 20).Concat(Push("LY", "1", 3)))
                    yield return command;
                yield return "A";
                // Y again, moving and A cancels: select goes to 5, the picker closes, and drawCol
                // and red keep the chosen colour.
                seen.Add("cancelled " + game.Get<int>("select") + " " + game.Get<bool>("selecta") + " " + (game.Get<Color>("drawCol") == chosen) + " " + (game.Get<float>("red") == chosen.R));
                // LB steps undo back to 1 and shows draw1[0]; RB returns it to 2 and draw1[1].
                yield return "LB";
                seen.Add("undo " + game.Get<int>("undo") + " " + (game.Get<Shapes[]>("drawing1")[0].tex == game.Get<Texture2D[]>("draw1")[0]));
                yield return "RB";
                seen.Add("redo " + game.Get<int>("undo") + " " + (game.Get<Shapes[]>("drawing1")[0].tex == game.Get<Texture2D[]>("draw1")[1]));
                foreach (string command in Push("LT", "1", 2))
                    yield return command;
                seen.Add("base " + game.Get<customLevel>("customLevel1").baseLevel);
                // LT brought the base level to 9, and the two RT pushes must end at 1.
                foreach (string command in Push("RT", "1", 2).Concat(Push("RT", "1", 2)))
                    yield return command;
                seen.Add("base " + game.Get<customLevel>("customLevel1").baseLevel);
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "editor 10 True", "moved True True", "sized True turned True", "drew True 2 True", "picker True 1",
                "colour False True True 0", "cancelled 5 False True True", "undo 1 True", "redo 2 True", "base 9", "base 1" }, seen);
        }

        [Fact]
        public void EditorMenuRestartsSavesALevelThatPlaysAsLevelElevenAndLoadsAgain()
        {
            Saved(0, 0, 0, 0, 0, 0, 0, 0, 0, 900000).SaveData(new StorageDevice());
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                // A draws, Start pauses into state 11 under menu 8, and the A that follows resumes
                // state 10.
                foreach (string command in OpenTheEditor().Concat(new[] { "A", "Start", "Up" }))
                    yield return command;
                seen.Add(game.Get<Menu[]>("menus")[8].title + " " + game.Get<int>("state"));
                yield return "A";
                seen.Add("resumed " + game.Get<int>("state"));
                // Restart, confirmed with Up then A, keeps state 10 and clears numDrawn to 0.
                foreach (string command in new[] { "Start", "Down", "A", "Up", "A" })
                    yield return command;
                seen.Add("restarted " + game.Get<int>("state") + " " + game.Get<int>("numDrawn"));
                foreach (string command in new[] { "A", "Start", "Down", "Down", "A" })
                    yield return command;
                // The save prompt (menu 6) is expected to open on its third choice, select 2, and
                // A there goes back to state 11.
                seen.Add(string.Join(", ", game.Get<Menu[]>("menus")[6].text) + " " + game.Get<int>("select"));
                yield return "A";
                seen.Add("cancelled " + game.Get<int>("state"));
                yield return "A";
                yield return "Up";
                yield return "Up";
                // The player cancels the keyboard that asks for the level's name.
                typeof(Game1).GetMethod("OnShowKeyboardInputSubmit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, new object[] { new GuideResult(null, null) });
                // After the cancelled name, state 3 and an unmade level are expected. The A after
                // it starts saving in state 13, and 90 frames later row 10 of the level list
                // carries the default name.
                yield return "wait 90";
                seen.Add("name cancelled " + game.Get<int>("state") + " " + game.Get<customLevel>("customLevel1").made);
                yield return "A";
                seen.Add("saving " + game.Get<int>("state"));
                yield return "wait 90";
                seen.Add("saved " + game.Get<int>("state") + " " + game.Get<bool>("levelMade") + " " + game.Get<Menu[]>("menus")[3].text[10]);
                yield return "A";
                foreach (string command in Taps("Right", 10))
                    yield return command;
                yield return "A";
                seen.Add("plays " + game.Get<int>("state") + " " + game.Get<int>("level"));
            }
            GameRun.Play(Script);
            // The first run must leave created_level on the device for the second run to find.
            Assert.True(File.Exists(Path.Combine(storage, "The_Lords_Personal_Data", "created_level")));

            IEnumerable<string> Again(Game1 game)
            {
                foreach (string command in OpenTheEditor())
                    yield return command;
                // The second run loads the saved level: menu 7 lists New Level and the saved name,
                // with select on the saved one, so A edits it as a single shape textured with
                // customLevTex.
                seen.Add(game.Get<Menu[]>("menus")[7].title + ": " + string.Join(", ", game.Get<Menu[]>("menus")[7].text) + " " + game.Get<bool>("levChose") + " " + game.Get<int>("select"));
                yield return "A";
                Shapes[] drawing = game.Get<Shapes[]>("drawing1");
                seen.Add("editing " + game.Get<bool>("levChose") + " " + (drawing.Length == 1 && drawing[0].tex == game.Get<Texture2D>("customLevTex")));
                foreach (string command in new[] { "Start", "Down", "A", "Up", "A" })
                    yield return command;
                // Discarding from pause returns to the main menu, with state 0 and menu 0.
                seen.Add("discarded " + game.Get<int>("state") + " " + game.Get<int>("menuNum"));
            }
            GameRun.Play(Again);

            Assert.Equal(new[] { "Paused 11", "resumed 10", "restarted 10 0", "Save, Discard, Cancel 2", "cancelled 11", "name cancelled 3 False", "saving 13",
                "saved 0 True new level", "plays 1 11", "Choose level to edit: New Level, new level False 1", "editing True True", "discarded 0 0" }, seen);
        }
    }
}
