using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace ValvaRio.Tests
{
    // The full game's jobs, behind a trial that the tests switch off.
    public class FullGameTests : FullGame
    {
        static Save Saved(params int[] scores)
        {
            Save save = new Save();
            scores.CopyTo(save.score, 0);
            return save;
        }

        static Save OnDevice()
        {
            Save save = new Save();
            save.LoadData(new StorageDevice());
            return save;
        }

        static IEnumerable<string> Taps(string button, int times)
        {
            return Enumerable.Repeat(button, times);
        }

        [Fact]
        public void ProgressLoadsWhenTheMenuOpensAndHighScoresAndQuittingFromPauseSaveIt()
        {
            Save before = Saved(1000, 500);
            before.music = false;
            before.SaveData(new StorageDevice());
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                yield return "Start";
                Save save = game.Get<Save>("saveData1");
                string[] names = game.Get<Menu[]>("menus")[3].text;
                seen.Add(game.Get<bool>("loaded") + " " + save.score[0] + " " + save.score[1] + " " + save.music + ": " + names[1] + ", " + names[2] + ", " + names[3]);
                yield return "A";
                yield return "A";
                foreach (string command in GameRun.WinLevel(game))
                    yield return command;
                seen.Add("won " + (OnDevice().score[0] == game.Get<int>("totalScore")));
                foreach (string command in new[] { "Down", "A", "Start", "Down", "Down", "A", "Up", "A", "Up", "A" })
                    yield return command;
                seen.Add("quit " + game.Get<int>("state") + " " + OnDevice().music);
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "True 1000 500 False: Llanmochyn Valley, Parliament, Level 4", "won True", "quit 0 True" }, seen);
        }

        [Fact]
        public void LevelListOpensALevelOnceTheOneBeforeHasAScore()
        {
            Saved(1000).SaveData(new StorageDevice());
            List<string> seen = new List<string>();
            IEnumerable<string> Script(Game1 game)
            {
                yield return "Start";
                yield return "A";
                Texture2D[] shown = game.Get<Texture2D[]>("levelTex");
                Texture2D[] levels = game.Get<Texture2D[]>("levelTex2");
                seen.Add(game.Get<Menu[]>("menus")[3].title + " " + game.Get<int>("menuNum") + " " + (shown[0] == levels[0]) + (shown[1] == levels[1]) + (shown[2] == levels[2]));
                yield return "Right";
                yield return "Right";
                yield return "A";
                seen.Add("closed " + game.Get<int>("select") + " " + game.Get<int>("state") + " " + game.Get<int>("menuNum"));
                yield return "Left";
                yield return "A";
                seen.Add("open " + game.Get<int>("state") + " " + game.Get<int>("level"));
            }
            GameRun.Play(Script);

            Assert.Equal(new[] { "Level        HighScore     Medals 1 TrueTrueFalse", "closed 2 0 1", "open 1 2" }, seen);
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
                yield return "X 1";
                yield return "Y 1";
                yield return "2 X 1";
                yield return "2 Y 1";
                yield return "Start";
                foreach (string command in new[] { "X 0", "Y 0", "2 X 0", "2 Y 0", "A" })
                    yield return command;
                Texture2D[] shown = game.Get<Texture2D[]>("levelTex");
                Texture2D[] levels = game.Get<Texture2D[]>("levelTex2");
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
            Assert.False(File.Exists(Path.Combine(storage, "The_Lords_Personal_Data", "savefile")));
        }
    }
}
