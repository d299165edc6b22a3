/*
 * Each test hands GameRun.Play an iterator that yields pad commands: a button, a stick or trigger
 * value, an optional leading pad number, or a wait. Between yields the iterator reads the game's
 * fields by reflection into a list, so each entry shows the game just after the commands before
 * it. The list is checked once the game has stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ValvaRio.Tests
{
    // What a player can do before buying, each job driven through the pad on the real game.
    public class TrialTests : TrialGame
    {
        /// <summary>
        /// The line found in the captured console after the game asks to buy and is refused; one
        /// test counts how often it appears.
        /// </summary>
        const string NoPurchase = "Please use an Xbox Live enabled Gamertag to purchase content";

        [Fact]
        public void TitleOpensTheTrialMenuForThePadThatPressedStart()
        {
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                // Start comes from pad four: the menu opens, pad records 4, and the later presses
                // on pad four are the ones that move it.
                yield return "4 Start";
                seen.Add(game.Get<int>("state") + " pad " + game.Get<int>("pad") + ": " + string.Join(", ", game.Get<Menu[]>("menus")[0].text));
                yield return "4 Down";
                yield return "4 Down";
                yield return "4 Up";
                // Two Downs and an Up from the top leave select at 1, Unlockables, which Start
                // then opens as menu 2.
                seen.Add("select " + game.Get<int>("select"));
                yield return "4 Start";
                seen.Add("menu " + game.Get<int>("menuNum"));
                yield return "4 B";
                // B backs out to menu 0, and Back from there leaves for the title, state -1.
                seen.Add("menu " + game.Get<int>("menuNum"));
                yield return "4 Back";
                seen.Add("state " + game.Get<int>("state"));
                yield return "wait 10";
            }
            Game1 played = GameRun.Play(Script);

            Assert.Equal(new[] { "0 pad 4: Play, Unlockables, Instructions, Quit, Buy Full Game", "select 1", "menu 2", "menu 0", "state -1" }, seen);
            Assert.False(played.Get<bool>("buypls"));
        }

        [Fact]
        public void InstructionsTurnThreePagesAndGoBack()
        {
            List<int> pages = new List<int>();
            IEnumerable<string> Script(Game1 game)
            {
                yield return "Start";
                yield return "Down";
                yield return "Down";
                // Pages are menus 3 to 5: A opens 3, each Right turns one page but stays on 5 at
                // the end, Left turns back and B returns to menu 0.
                foreach (string command in new[] { "A", "Right", "Right", "Right", "Left", "B" })
                {
                    yield return command;
                    pages.Add(game.Get<int>("menuNum"));
                }
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { 3, 4, 5, 5, 4, 0 }, pages);
        }

        [Fact]
        public void UnlockablesTurnThroughTheTenAndNoneCanBeChosen()
        {
            List<int> shown = new List<int>();
            Game1 played = GameRun.Play(Script);
            IEnumerable<string> Script(Game1 game)
            {
                yield return "Start";
                yield return "Down";
                yield return "A";
                for (int i = 0; i < 10; i++)
                {
                    yield return "A";
                    // Packs both numbers in one: 12 means unlockable 1 shown while menu 2 is still
                    // open, so A chose nothing.
                    shown.Add(game.Get<int>("unlockNum") * 10 + game.Get<int>("menuNum"));
                    yield return "Right";
                }
                yield return "Left";
                shown.Add(game.Get<int>("unlockNum"));
            }

            Assert.Equal(new[] { 12, 22, 32, 42, 52, 62, 72, 82, 92, 102, 9 }, shown);
            Assert.Equal(0, played.Get<int>("state"));
            // No unlockable was turned on, and the game never left state 0.
            Assert.False(played.Get<bool>("fastCar") || played.Get<bool>("film") || played.Get<bool>("marathon"));
        }

        [Fact]
        public void QuitAsksAndNoReturnsToTheMenuWhileYesOpensTheBuyScreen()
        {
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                yield return "Start";
                for (int i = 0; i < 2; i++)
                {
                    // The first pass needs three Downs to reach Quit; the second, after No, needs
                    // two and records the same dialog title, state and select.
                    if (i == 0)
                        yield return "Down";
                    yield return "Down";
                    yield return "Down";
                    yield return "A";
                    seen.Add(game.Get<Menu[]>("menus")[2].title + " " + game.Get<int>("state") + " " + game.Get<int>("select"));
                    // The dialog opens on select 1, No, and A there returns to menu 0; Up moves to
                    // Yes, whose A sets buypls for the buy screen.
                    if (i == 1)
                        yield return "Up";
                    yield return "A";
                    seen.Add(game.Get<int>("state") + " " + game.Get<int>("menuNum") + " " + game.Get<bool>("buypls"));
                }
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "Are You Sure 3 1", "0 0 False", "Are You Sure 3 1", "3 0 True" }, seen);
        }

        [Fact]
        public void BuyingAsksTheMarketplaceWhichRefusesAndBOnTheBuyScreenEndsTheGame()
        {
            List<string> seen = new List<string>();
            bool afterB = false;
            IEnumerable<string> Script(Game1 game)
            {
                yield return "Start";
                // Up from the top item reaches Buy Full Game; its A asks the marketplace, which
                // refuses, and state stays 0.
                yield return "Up";
                yield return "A";
                seen.Add(game.Get<int>("state") + " " + console.ToString().Contains(NoPurchase));
                // Up to Quit, A opens its dialog on No, then Up to Yes and A open the buy screen.
                yield return "Up";
                yield return "A";
                yield return "Up";
                yield return "A";
                seen.Add("buy " + game.Get<bool>("buypls"));
                // Splitting on the line gives one piece more than it has occurrences, so a larger
                // count after the next A shows the buy screen asked again.
                int asked = console.ToString().Split(NoPurchase).Length;
                yield return "A";
                seen.Add("asked again " + (console.ToString().Split(NoPurchase).Length > asked) + " " + game.Get<bool>("buypls"));
                yield return "B";
                // Stays false: B makes the game exit, so the script is never resumed after that
                // yield.
                afterB = true;
                yield return "wait 10";
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "0 True", "buy True", "asked again True True" }, seen);
            Assert.True(Guide.IsTrialMode);
            Assert.False(afterB);
        }

        [Fact]
        public void PlayLevelOneDrivesJumpsFiresKillsAndHurries()
        {
            List<string> seen = new List<string>();
            Game1 played = GameRun.Play(Script);
            IEnumerable<string> Script(Game1 game)
            {
                foreach (string command in GameRun.PlayLevelOne(game))
                    yield return command;
                // No enemy fire, whose hits would turn the car at random.
                game.Set("missile1", new Missile[0]);
                Player car = game.Get<Player[]>("players")[0];
                float ground = car.posY;
                yield return "LX 1";
                yield return "wait 40";
                yield return "LX 0";
                // Car one starts near x 640, as the two-player test shows, so passing 700 means
                // the stick moved it.
                seen.Add("drove " + (car.posX > 700));
                // A wide, flat cloud that drifts below the screen comes back at the top.
                Cloud cloud = game.Get<Cloud[]>("clouds")[0];
                cloud.tex = new Texture2D(game.GraphicsDevice, 200, 50);
                cloud.speed = 0;
                // No speed and a texture of 200 by 50 leave only the wrap to move it: from y 760,
                // below the 720-pixel frame, one wait later it is above 0.
                cloud.pos.Y = 760;
                yield return "wait 1";
                seen.Add("cloud " + (cloud.pos.Y < 0));
                // Held so that after the jump the test can see this very target was disposed.
                RenderTarget2D probe = game.Get<RenderTarget2D>("colRT");
                yield return "A";
                seen.Add("jumped " + (car.posY < ground - 5) + " probe released " + probe.IsDisposed);
                yield return "wait 60";
                yield return "RT 1";
                yield return "wait 1";
                yield return "RT 0";
                Bullet bullet = game.Get<Bullet[]>("bullets1")[0];
                // One bullet counted, starting within 60 pixels of the car's x and above it.
                seen.Add("fired " + game.Get<int>("numBullets") + " " + (Math.Abs(bullet.pos.X - car.posX) < 60 && bullet.pos.Y < car.posY));
                // A wall two pixels thin, met on the bullet's next step: it bounces back off the wall's side.
                Texture2D level = game.Get<Texture2D>("bg");
                Texture2D wall = new Texture2D(game.GraphicsDevice, 1280, 720);
                Color[] pixels = new Color[1280 * 720];
                // The new texture is all transparent but for black columns 403 and 404 from y 300
                // down, so only the wall can be hit.
                for (int y = 300; y < 720; y++)
                    pixels[y * 1280 + 403] = pixels[y * 1280 + 404] = Color.Black;
                wall.SetData(pixels);
                game.Set("bg", wall);
                bullet.pos = new Vector2(395, 585);
                // From x 395, moving 5 right and 5 down per step, it reaches the wall in a step or
                // two; three waits later it must be left of 403 with its X speed reversed and its
                // Y speed still downward.
                bullet.speed = new Vector2(5, 5);
                yield return "wait 3";
                seen.Add("bounced " + (bullet.pos.X < 403 && bullet.speed.X < 0 && bullet.speed.Y > 0));
                game.Set("bg", level);
                yield return "wait 5";
                foreach (string command in GameRun.BombAnEnemy(game))
                    yield return command;
                // The bomb killed at least one enemy and added 1000 or more to the score.
                seen.Add("killed " + (game.Get<int>("killed") > 0) + " " + (game.Get<int>("score") >= 1000));
                yield return "Y 1";
                yield return "wait 2";
                // Holding Y sets spedUp and raises level one's enemy speed to 4; letting go drops
                // it back to 0.5.
                seen.Add("hurried " + game.Get<bool>("spedUp") + " " + game.Get<Level[]>("levels1")[0].enSpeed);
                yield return "Y 0";
                yield return "wait 2";
                seen.Add("hurried " + game.Get<bool>("spedUp") + " " + game.Get<Level[]>("levels1")[0].enSpeed);
            }

            Assert.Equal(new[] { "drove True", "cloud True", "jumped True probe released True", "fired 1 True", "bounced True", "killed True True", "hurried True 4", "hurried False 0.5" }, seen);
            Assert.Equal(1, played.Get<int>("level"));
        }

        [Fact]
        public void PauseResumesRestartsTogglesMusicAndQuitsToTheMenu()
        {
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                foreach (string command in GameRun.PlayLevelOne(game))
                    yield return command;
                yield return "Start";
                // Start during play opens menu 1, titled Paused, in state 2; A on its first item
                // resumes to state 1.
                seen.Add(game.Get<Menu[]>("menus")[1].title + " " + game.Get<int>("state"));
                yield return "A";
                seen.Add("resumed " + game.Get<int>("state"));
                // A score to be wiped, so the restart shows as 0.
                game.Set("score", 5000);
                yield return "Start";
                yield return "Down";
                yield return "A";
                // Restart asks first: state 3 with select on 1, as in the quit dialog, and Up with
                // A confirms it.
                seen.Add(game.Get<int>("state") + " " + game.Get<int>("select"));
                yield return "Up";
                yield return "A";
                seen.Add("restarted " + game.Get<int>("state") + " " + game.Get<int>("score"));
                yield return "Start";
                yield return "Down";
                yield return "Down";
                yield return "Down";
                yield return "A";
                // A on the fourth pause item leaves music off, and Right turns it back on.
                seen.Add("music " + game.Get<Save>("saveData1").music);
                yield return "Right";
                seen.Add("music " + game.Get<Save>("saveData1").music);
                yield return "Up";
                yield return "A";
                yield return "Up";
                yield return "A";
                // Two Up and A pairs end on the main menu: state 0, menu 0.
                seen.Add("quit " + game.Get<int>("state") + " " + game.Get<int>("menuNum"));
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "Paused 2", "resumed 1", "3 1", "restarted 1 0", "music False", "music True", "quit 0 0" }, seen);
        }

        [Fact]
        public void SecondPlayerJoinsWithStartOnAnotherPadThenDrivesAndFires()
        {
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                foreach (string command in GameRun.PlayLevelOne(game))
                    yield return command;
                game.Set("missile1", new Missile[0]);
                // Start on pad two in mid-level adds a second car on that pad while play goes on
                // in state 1.
                yield return "2 Start";
                Player[] players = game.Get<Player[]>("players");
                seen.Add(players.Length + " " + game.Get<int>("numPlayers") + " pad " + game.Get<int>("pad2") + " state " + game.Get<int>("state"));
                yield return "wait 150";
                // Colour reads one pixel, enough to tell flat textures apart: car one keeps the av
                // texture and car two gets another.
                seen.Add("own cars " + (GameRun.Colour(players[0].av2) == GameRun.Colour(game.Get<Texture2D>("av"))) + " " + (GameRun.Colour(players[1].av2) != GameRun.Colour(players[0].av2)));
                Missile missile = new Missile();
                missile.pos = new Vector2(100, 100);
                // A lone missile at (100, 100) replaces the level's; its drop over the elapsed
                // gameTimer, times 60, rounds to 3.
                game.Set("missile1", new[] { missile });
                float time = game.Get<float>("gameTimer");
                yield return "wait 10";
                seen.Add("missile falls " + Math.Round((missile.pos.Y - 100) / ((game.Get<float>("gameTimer") - time) * 60)));
                // Only an enemy that may shoot fires, at either car: none may while all are down.
                foreach (Enemy enemy in game.Get<Enemy[]>("enemies1"))
                    enemy.type = -1;
                // Parked at y 1000 with car two under the first enemy and the one-in-24 launch
                // forced by Launching, it is still there after two waits.
                missile.pos = new Vector2(0, 1000);
                players[1].posX = game.Get<Enemy[]>("enemies1")[0].viewPos.X;
                game.Set("randomize", new Launching());
                game.Set("firedTime", 2f);
                game.Set("scoring", 3f);
                yield return "wait 2";
                seen.Add("missile held " + missile.pos.Y);
                game.Set("missile1", new Missile[0]);
                float x = players[1].posX;
                yield return "2 LX -1";
                yield return "wait 40";
                yield return "2 LX 0";
                // Stick left on pad two moves car two more than 60 left while car one stays within
                // 1 of 640.
                seen.Add("drove " + (players[1].posX < x - 60) + " " + (Math.Abs(players[0].posX - 640) < 1));
                yield return "2 RT 1";
                yield return "wait 1";
                yield return "2 RT 0";
                Bullet bullet = game.Get<Bullet[]>("bullets1")[0];
                seen.Add("fired " + game.Get<int>("numBullets") + " " + (Math.Abs(bullet.pos.X - players[1].posX) < 60));
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "2 2 pad 2 state 1", "own cars True True", "missile falls 3", "missile held 1000", "drove True True", "fired 1 True" }, seen);
        }
        [Fact]
        public void PowerUpFromThePlaneIsKnockedDownCollectedAndUsed()
        {
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                foreach (string command in GameRun.PlayLevelOne(game))
                    yield return command;
                game.Set("missile1", new Missile[0]);
                Player car = game.Get<Player[]>("players")[0];
                // The plane comes now and then at random; in the trial it brings the dog, or health for a hurt car.
                PowerUp dog;
                do
                    dog = new PowerUp(car.posY, game.Get<bool[]>("pu"));
                while (dog.state != 1);
                seen.Add("brings " + dog.type);
                while (dog.type != 4)
                    dog = new PowerUp(car.posY, game.Get<bool[]>("pu"));
                game.Get<PowerUp[]>("powerUp1")[0] = dog;
                yield return "wait 20";
                yield return "RT 1";
                yield return "wait 1";
                yield return "RT 0";
                Bullet[] bullets = game.Get<Bullet[]>("bullets1");
                // The newest bullet is moved onto the power-up, which two waits later is knocked
                // down, state 2.
                bullets[bullets.Length - 1].pos = dog.pos;
                yield return "wait 2";
                seen.Add("knocked down " + dog.state);
                yield return "wait 10";
                // The car is placed 20 left of where the power-up fell, then gets up to 200 single
                // waits for it to leave state 2; state 3 means collected.
                car.posX = dog.pos.X - 20;
                for (int frames = 0; dog.state == 2 && frames < 200; frames++)
                    yield return "wait 1";
                seen.Add("collected " + dog.state);
                yield return "LT 1";
                yield return "wait 2";
                yield return "LT 0";
                // LT uses it: state 4, and dog1 now holds a Dog.
                seen.Add("used " + dog.state + " " + (game.Get<Dog>("dog1") != null));
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "brings 4", "knocked down 2", "collected 3", "used 4 True" }, seen);
        }

        [Fact]
        public void GameOverWhenHealthIsGoneOffersRetryAndMainMenu()
        {
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                foreach (string command in GameRun.PlayLevelOne(game))
                    yield return command;
                // A second missile close on the first finds the car still hurt, and passes.
                foreach (string command in GameRun.MissileHitsTheCar(game).Concat(GameRun.MissileHitsTheCar(game)))
                    yield return command;
                // Two hits leave health at 9, one below the 10 a retry gives.
                seen.Add("hit twice " + game.Get<Player[]>("players")[0].health);
                yield return "wait 160";
                for (int i = 0; i < 2; i++)
                {
                    Player car = game.Get<Player[]>("players")[0];
                    // Health 1 so the next missile ends the run: menu 4, Game Over, in state 4
                    // with win false and health 0.
                    car.health = 1;
                    yield return "wait 40";
                    foreach (string command in GameRun.MissileHitsTheCar(game))
                        yield return command;
                    seen.Add(game.Get<Menu[]>("menus")[4].title + " " + game.Get<int>("state") + " " + game.Get<bool>("win") + " " + car.health);
                    if (i == 1)
                        yield return "Down";
                    yield return "A";
                    seen.Add(game.Get<int>("state") + " " + game.Get<Player[]>("players")[0].health);
                }
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "hit twice 9", "Game Over 4 False 0", "1 10", "Game Over 4 False 0", "0 10" }, seen);
        }

        [Fact]
        public void LevelWonCountsTheScoreUpThenRetryMainMenuAndNextLevelToTheBuyScreen()
        {
            List<string> seen = new List<string>();
            IEnumerable<string> Win(Game1 game)
            {
                foreach (string command in GameRun.WinLevel(game))
                    yield return command;
                // WinLevel gives the count at most 100 single waits; equal score and a total above
                // 10000 show it finished.
                int total = game.Get<int>("totalScore");
                seen.Add("won " + game.Get<int>("state") + " " + game.Get<bool>("win") + " " + (game.Get<int>("score") == total && total > 10000));
            }
            IEnumerable<string> Script(Game1 game)
            {
                foreach (string command in GameRun.PlayLevelOne(game))
                    yield return command;
                foreach (string command in Win(game))
                    yield return command;
                yield return "Down";
                yield return "A";
                // Down and A here retry: play again in state 1, with killed back to 0.
                seen.Add("retry " + game.Get<int>("state") + " " + game.Get<int>("killed"));
                foreach (string command in Win(game))
                    yield return command;
                yield return "Down";
                yield return "A";
                // The same Down and A now give state 0, the main menu, where the first time they
                // gave a retry.
                seen.Add("menu " + game.Get<int>("state"));
                yield return "Up";
                yield return "Up";
                yield return "A";
                foreach (string command in Win(game))
                    yield return command;
                yield return "A";
                // A on the won screen asks for the next level; the trial opens the buy screen
                // instead, and level stays 1.
                seen.Add("buy " + game.Get<bool>("buypls") + " " + game.Get<int>("level"));
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "won 4 True True", "retry 1 0", "won 4 True True", "menu 0", "won 4 True True", "buy True 1" }, seen);
        }
    }
}
