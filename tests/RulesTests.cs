/*
 * Checks saving and power-up rules on Save, customLevel and PowerUp objects built directly, with
 * no game loop. TrialGame points the storage root at a fresh temporary folder, so a device there
 * starts with no files.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace ValvaRio.Tests
{
    // The rules under the jobs, without a running game.
    public class RulesTests : TrialGame
    {
        [Fact]
        public void ProgressWithNoFileOrNoDeviceStaysNewAndNothingIsWritten()
        {
            Save save = new Save();
            // No file exists yet, so loading keeps the defaults the asserts check: music on and
            // every other score zero.
            save.LoadData(new StorageDevice());
            save.score[0] = 5;
            // With no device nothing is written; the last assert finds the test's folder still
            // empty.
            save.SaveData(null);
            customLevel level = new customLevel();
            level.LoadData(new StorageDevice());

            Assert.True(save.music);
            Assert.Equal(5, save.score.Sum() + save.mscore.Sum() + save.iscore.Sum());
            Assert.False(level.made);
            Assert.Equal("new level", level.name);
            Assert.Empty(System.IO.Directory.GetFiles(storage, "*", System.IO.SearchOption.AllDirectories));
        }

        [Fact]
        public void PlaneBringsOnlyOpenPowerUpsAndHealthOnlyWhenItIsWanted()
        {
            // Index 3 alone lets only the dog, type 4, come; with index 0 set too, health, type 1,
            // comes as well, and 300 draws of each give the random choice room to show both.
            bool[] dogOnly = { false, false, false, true, false, false };
            bool[] hurt = { true, false, false, true, false, false };
            List<PowerUp> healthy = Enumerable.Range(0, 300).Select(i => new PowerUp(400f, dogOnly)).ToList();
            List<PowerUp> wanted = Enumerable.Range(0, 300).Select(i => new PowerUp(400f, hurt)).ToList();

            Assert.All(healthy, p => Assert.True(p.state == 0 || p.type == 4));
            Assert.Contains(healthy, p => p.state == 0);
            Assert.Equal(new[] { 1, 4 }, wanted.Where(p => p.state == 1).Select(p => p.type).Distinct().OrderBy(t => t));
            Assert.All(wanted, p => Assert.InRange(p.pos.Y, 100, 375));
        }
    }
}
