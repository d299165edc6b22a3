// Stand-in start for a machine with no gamepad: starts the game as Program.Main does, with the
// VirtualPad stand-in playing the commands read from standard input, one a line.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace ValvaRio
{
    static class PadPlay
    {
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Components.Add(new VirtualPad(game, ReadCommands()));
                game.Run();
            }
        }

        // Lines arrive while the game runs: until the next one, a frame passes.
        static IEnumerable<string> ReadCommands()
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = System.Console.ReadLine()) != null)
                    lines.Add(line);
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();
            while (!lines.IsCompleted)
            {
                string line;
                yield return lines.TryTake(out line) ? line : "wait 1";
            }
        }
    }
}
