using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ValvaRio.Tests
{
    // Runs the real game as Program.Main does, with the pad stand-in playing a script, until the
    // script runs out or the game exits; the script may set the game's fields as it goes. MonoGame
    // takes the first thread that runs a game for its own, so every game runs on that one thread; and it
    // keeps the GL entry points of the first game, so the GL libraries stay loaded between games.
    static class GameRun
    {
        /// <summary>
        /// Each Play queues one game here, and the single game thread runs them in the order they
        /// were added.
        /// </summary>
        static BlockingCollection<Action> games = new BlockingCollection<Action>();

        static GameRun()
        {
            // Loaded before any game runs and never freed, so the GL entry points MonoGame keeps
            // from the first game still point into loaded libraries for every later game.
            NativeLibrary.Load("libGL.so.1");
            NativeLibrary.Load("libEGL.so.1");
            // This thread is the one MonoGame takes for its own, and every game runs on it.
            Thread thread = new Thread(() =>
            {
                foreach (Action run in games.GetConsumingEnumerable())
                    run();
            });
            // A background thread, so a thread still waiting for another game doesn't keep the
            // test process alive after the tests end.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Blocks until the game exits, then returns it already disposed: callers read its fields,
        /// not its graphics resources. A failure on the game thread is thrown again here, on the
        /// test's thread.
        /// </summary>
        public static Game1 Play(Func<Game1, IEnumerable<string>> script)
        {
            Game1 game = null;
            ExceptionDispatchInfo error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            games.Add(() =>
            {
                try
                {
                    game = new Game1();
                    // A script written as an iterator runs none of its body until it is
                    // enumerated, so it can read fields the game sets up while loading.
                    game.Components.Add(new VirtualPad(game, script(game)));
                    game.Run();
                }
                catch (Exception e)
                {
                    // Captured rather than thrown, since an exception on the game thread would end
                    // that thread and leave the queue unserved.
                    error = ExceptionDispatchInfo.Capture(e);
                }
                finally
                {
                    // Disposed even after a failure, so the next game starts without this one's
                    // window or device.
                    if (game != null)
                        game.Dispose();
                    // Set in finally, so the Wait below can't hang when the game throws.
                    done.Set();
                }
            });
            done.Wait();
            // Rethrows with the game thread's original stack trace.
            if (error != null)
                error.Throw();
            return game;
        }

        // From the title screen: Start, then Play, and the car lands on level one.
        public static IEnumerable<string> PlayLevelOne(Game1 game)
        {
            yield return "Start";
            yield return "A";
            // Lets the car land before the caller's own commands.
            yield return "wait 150";
        }

        // Fires a bomb from car one and puts it on an enemy on screen while the rows stop to score,
        // as they do every few seconds of play: the enemy explodes with those beside it.
        public static IEnumerable<string> BombAnEnemy(Game1 game)
        {
            // An enemy that is down has type -1, as set in the missile test; viewPos.Y > 0 keeps
            // only enemies on screen.
            Predicate<Enemy> onScreen = e => e.type >= 0 && e.viewPos.Y > 0;
            while (!Array.Exists(game.Get<Enemy[]>("enemies1"), onScreen))
                yield return "wait 5";
            game.Get<Player[]>("players")[0].nextBullet[3] = 0;
            yield return "RT 1";
            yield return "wait 1";
            yield return "RT 0";
            // The bomb just fired is the last entry of bullets1. Moving it onto the enemy makes
            // the hit independent of aim.
            Bullet[] bullets = game.Get<Bullet[]>("bullets1");
            bullets[bullets.Length - 1].pos = Array.Find(game.Get<Enemy[]>("enemies1"), onScreen).viewPos;
            // Sets scoring to 0, so the bomb lands while the rows stop to score, without waiting a
            // few seconds of play.
            game.Set("scoring", 0f);
            yield return "wait 10";
        }

        // An enemy's missile falls on car one.
        public static IEnumerable<string> MissileHitsTheCar(Game1 game)
        {
            Player car = game.Get<Player[]>("players")[0];
            // Placed 20 right of the car and 20 above it, so it reaches the car within the two
            // waits.
            game.Get<Missile[]>("missile1")[0].pos = new Vector2(car.posX + 20, car.posY - 20);
            yield return "wait 2";
        }

        // Sets the kills one short of the level's target, close to its time bonus, bombs the last one
        // and lets the score count up to its total.
        public static IEnumerable<string> WinLevel(Game1 game)
        {
            // levels1 counts from 0 while level counts from 1: on level 1 this reads levels1[0].
            Level level = game.Get<Level[]>("levels1")[game.Get<int>("level") - 1];
            // One kill short, so the bomb's kill reaches the target.
            game.Set("killed", level.target - 1);
            game.Set("gameTimer", level.TT - 10);
            foreach (string command in BombAnEnemy(game))
                yield return command;
            // Capped at 100 waits, so a score that never reaches its total ends the script instead
            // of hanging the test.
            for (int frames = 0; game.Get<int>("score") != game.Get<int>("totalScore") && frames < 100; frames++)
                yield return "wait 1";
        }

        // What the game's next frame shows at one point of the screen.
        public static Color Shows(Game1 game, int x, int y)
        {
            // x must lie in 0 to 1279 and y in 0 to 719, inside this target.
            RenderTarget2D frame = new RenderTarget2D(game.GraphicsDevice, 1280, 720);
            game.GraphicsDevice.SetRenderTarget(frame);
            // Draw is protected, so it is called by reflection, and it draws into the target set
            // above.
            typeof(Game1).GetMethod("Draw", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, new object[] { new GameTime() });
            // The back buffer is put back, so the game's own frames still draw to the screen.
            game.GraphicsDevice.SetRenderTarget(null);
            Color[] pixel = new Color[1];
            frame.GetData(0, new Rectangle(x, y, 1, 1), pixel, 0, 1);
            frame.Dispose();
            return pixel[0];
        }

        // The colour of a texture's first pixel: all of a placeholder's.
        public static Color Colour(Texture2D placeholder)
        {
            Color[] pixel = new Color[1];
            placeholder.GetData(0, new Rectangle(0, 0, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

        public static T Get<T>(this Game1 game, string name)
        {
            // Throws InvalidCastException when T doesn't match the field's type.
            return (T)Field(name).GetValue(game);
        }

        public static void Set(this Game1 game, string name, object value)
        {
            Field(name).SetValue(game, value);
        }

        static FieldInfo Field(string name)
        {
            // Finds public and non-public instance fields alike. An unknown name throws an
            // ArgumentException naming it, not a NullReferenceException later.
            FieldInfo field = typeof(Game1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field == null)
                throw new ArgumentException("Game1 has no field " + name);
            return field;
        }
    }

    // The chance of an enemy's missile, one in 24, that comes up every time.
    class Launching : Random
    {
        public override int Next(int minValue, int maxValue)
        {
            // Next(1, 25) draws from 1 to 24, a one-in-24 chance; that draw always answers 2, and
            // any other range stays random.
            return minValue == 1 && maxValue == 25 ? 2 : base.Next(minValue, maxValue);
        }
    }

    // The game as a player gets it: a trial, with its storage device in a folder of the test's own.
    public class TrialGame : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own empty folder.
        /// </summary>
        protected string storage = Directory.CreateTempSubdirectory("valvario").FullName;
        protected StringWriter console = new StringWriter();
        TextWriter stdout = Console.Out;

        public TrialGame()
        {
            // RootPath is static. Tests in this assembly don't run in parallel, so one test's root
            // can't change another's.
            StorageDevice.RootPath = storage;
            // Captures what the game prints, such as the marketplace's refusal, for tests to read.
            Console.SetOut(console);
        }

        public void Dispose()
        {
            // Turns the trial back on, so a FullGame test doesn't leave the next test in the full
            // game.
            Guide.SimulateTrialMode = true;
            Console.SetOut(stdout);
            // Recursive, so files the test saved go too.
            Directory.Delete(storage, true);
        }
    }

    // The full game: only tests switch the trial off.
    public class FullGame : TrialGame
    {
        public FullGame()
        {
            // Runs after TrialGame's constructor, so only the trial setting differs.
            Guide.SimulateTrialMode = false;
        }
    }
}
