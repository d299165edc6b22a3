/*
 * Checks how the trial game starts. Progress and a custom level are saved on the device the
 * storage selector gives, then read back into fresh objects. Real runs through GameRun show the
 * title screen after a wait, and level one after Start then A.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace ValvaRio.Tests
{
    public class StartTests : TrialGame
    {
        [Fact]
        public void ProgressAndCustomLevelSavedOnTheSelectedDeviceAreReadBack()
        {
            // The Begin and End pair runs straight through with no callback, and the device works
            // under the temporary folder that TrialGame set as root.
            StorageDevice device = Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(null, null));
            Save save = new Save();
            save.score[0] = 250000;
            save.mscore[3] = 1234;
            save.iscore[10] = 99;
            save.music = false;
            save.SaveData(device);
            customLevel made = new customLevel();
            made.bgCol[5] = 200;
            made.name = "My Level";
            made.baseLevel = 4;
            made.made = true;
            made.SaveData(device);

            // New objects, so the asserts compare what came back from the files, not what the
            // writers still hold.
            Save read = new Save();
            read.LoadData(device);
            customLevel loaded = new customLevel();
            loaded.LoadData(device);

            Assert.Equal(save.score, read.score);
            Assert.Equal(save.mscore, read.mscore);
            Assert.Equal(save.iscore, read.iscore);
            Assert.False(read.music);
            Assert.Equal(made.bgCol, loaded.bgCol);
            Assert.Equal("My Level", loaded.name);
            Assert.Equal(4, loaded.baseLevel);
            Assert.True(loaded.made);
        }

        [Fact]
        public void GameStartsOnItsTitleScreenWithItsContentLoaded()
        {
            Game1 game = GameRun.Play(g => new[] { "wait 30" });

            // State -1 is the title screen, and its textures and fonts are already loaded.
            Assert.Equal(-1, game.Get<int>("state"));
            Assert.NotNull(game.Get<Texture2D>("splash"));
            Assert.NotNull(game.Get<SpriteFont>("font"));
            Assert.NotNull(game.Get<SpriteFont>("font2"));
        }

        [Fact]
        public void StartThenAPlaysLevelOne()
        {
            // Ten waits after A are enough for state 1 on level 1.
            Game1 game = GameRun.Play(g => new[] { "Start", "A", "wait 10" });

            Assert.Equal(1, game.Get<int>("state"));
            Assert.Equal(1, game.Get<int>("level"));
        }
    }
}
