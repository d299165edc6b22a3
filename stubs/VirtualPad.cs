// Stand-in for Xbox 360 controllers on a machine that has none: a game component that attaches SDL
// virtual game controllers, which MonoGame's GamePad.GetState reads as real pads, and plays commands
// on them, one a line:
//   A B X Y Back Start LB RB LS RS Up Down Left Right    tap that button (pressed for a few frames, then released)
//   LX v, LY v, RX v, RY v (-1 to 1, +Y up), LT v, RT v (0 to 1), NAME 1 / NAME 0    hold that value
//   wait n    let n frames pass
// A leading "2 ", "3 " or "4 " sends the command to that pad, which is connected (with the pads below
// it) when it is first named; pad 1 is connected from the start. When the commands run out, the game exits.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;

namespace ValvaRio
{
    public class VirtualPad : GameComponent
    {
        const string SDL = "libSDL2-2.0.so.0";
        const int TapFrames = 3;

        [DllImport(SDL)]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(SDL)]
        static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(SDL)]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SDL)]
        static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(SDL)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)]
        static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(SDL)]
        static extern byte SDL_JoystickGetButton(IntPtr joystick, int button);
        [DllImport(SDL)]
        static extern short SDL_JoystickGetAxis(IntPtr joystick, int axis);

        static readonly string[] Buttons = { "A", "B", "X", "Y", "Back", "Guide", "Start", "LS", "RS", "LB", "RB", "Up", "Down", "Left", "Right" };
        static readonly string[] Axes = { "LX", "LY", "RX", "RY", "LT", "RT" };

        IEnumerator<string> commands;
        List<IntPtr> pads = new List<IntPtr>();
        List<int> indices = new List<int>();
        int frames;
        IntPtr tapPad;
        int tapped = -1;
        IntPtr changed;
        int changedButton = -1, changedAxis = -1;
        short changedValue;

        public VirtualPad(Game game, IEnumerable<string> commands) : base(game)
        {
            this.commands = commands.GetEnumerator();
        }

        public override void Initialize()
        {
            Connect(1);
            base.Initialize();
        }

        void Connect(int pad)
        {
            while (pads.Count < pad)
            {
                int index = SDL_JoystickAttachVirtual(1, Axes.Length, Buttons.Length, 0);
                if (index < 0)
                    throw new InvalidOperationException("SDL could not attach a virtual game controller");
                indices.Add(index);
                pads.Add(SDL_JoystickOpen(index));
            }
        }

        // A change reaches the game when SDL next pumps its events, which MonoGame may do only once
        // for several frames: frames count, and commands go on, from the frame that sees it.
        bool Seen()
        {
            if (changedButton >= 0 && SDL_JoystickGetButton(changed, changedButton) != changedValue)
                return false;
            if (changedAxis >= 0 && SDL_JoystickGetAxis(changed, changedAxis) != changedValue)
                return false;
            changedButton = -1;
            changedAxis = -1;
            return true;
        }

        void SetButton(IntPtr joystick, int button, byte value)
        {
            SDL_JoystickSetVirtualButton(joystick, button, value);
            changed = joystick;
            changedButton = button;
            changedValue = value;
        }

        void SetAxis(IntPtr joystick, int axis, short value)
        {
            SDL_JoystickSetVirtualAxis(joystick, axis, value);
            changed = joystick;
            changedAxis = axis;
            changedValue = value;
        }

        public override void Update(GameTime gameTime)
        {
            if (!Seen())
                return;
            if (frames > 0)
                frames--;
            while (frames == 0 && Seen())
            {
                if (tapped >= 0)
                {
                    SetButton(tapPad, tapped, 0);
                    tapped = -1;
                    frames = TapFrames;
                }
                else if (commands.MoveNext())
                {
                    Run(commands.Current.Trim());
                }
                else
                {
                    Game.Exit();
                    break;
                }
            }
        }

        void Run(string command)
        {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            int pad = 1;
            if (words[0] == "2" || words[0] == "3" || words[0] == "4")
            {
                pad = int.Parse(words[0]);
                Connect(pad);
                words = words[1..];
            }
            IntPtr joystick = pads[pad - 1];
            int button = Array.IndexOf(Buttons, words[0]);
            int axis = Array.IndexOf(Axes, words[0]);
            if (words[0] == "wait" && words.Length == 2)
            {
                frames = int.Parse(words[1]);
            }
            else if (button >= 0 && words.Length == 1)
            {
                SetButton(joystick, button, 1);
                tapPad = joystick;
                tapped = button;
                frames = TapFrames;
            }
            else if (button >= 0 && words.Length == 2)
            {
                SetButton(joystick, button, byte.Parse(words[1]));
            }
            else if (axis >= 0 && words.Length == 2)
            {
                float value = float.Parse(words[1], CultureInfo.InvariantCulture);
                if (axis == 1 || axis == 3)
                    value = -value;
                SetAxis(joystick, axis, (short)MathHelper.Clamp(value * 32767, -32768, 32767));
            }
            else
            {
                throw new ArgumentException("Unknown pad command: " + command);
            }
        }

        protected override void Dispose(bool disposing)
        {
            foreach (IntPtr joystick in pads)
                SDL_JoystickClose(joystick);
            for (int i = indices.Count - 1; i >= 0; i--)
                SDL_JoystickDetachVirtual(indices[i]);
            pads.Clear();
            indices.Clear();
            base.Dispose(disposing);
        }
    }
}
