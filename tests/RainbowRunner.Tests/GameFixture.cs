using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Rainbow_Runner;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RainbowRunner.Tests
{
    /// <summary>
    /// One GameMain for the whole test run (ToolSet and the particle registry are static), started
    /// as Program.Main starts it, on a thread of its own. Tests hand it scripts that run inside its
    /// Update, one frame a step, and press buttons on an SDL virtual gamepad that MonoGame reads
    /// as PlayerIndex.One.
    /// </summary>
    public static class TheGame
    {
        /// <summary>
        /// These are SDL's game controller button numbers. A virtual game controller maps joystick
        /// button n to controller button n, so each value is the index SetButton sets.
        /// </summary>
        public enum Button { A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, LeftShoulder = 9, RightShoulder = 10,
            DPadUp = 11, DPadDown = 12, DPadLeft = 13, DPadRight = 14 }
        /// <summary>
        /// SDL's game controller axis numbers, in the same way as Button.
        /// </summary>
        public enum Axis { LeftX = 0, LeftY = 1, RightX = 2, RightY = 3, TriggerLeft = 4, TriggerRight = 5 }

        /// <summary>
        /// Lazy's default mode starts the game once, whichever thread asks first. If Start throws,
        /// every later driver.Value rethrows that exception.
        /// </summary>
        static readonly Lazy<Driver> driver = new Lazy<Driver>(Start);
        internal static GameMain Game;
        static Exception crash;
        static readonly ManualResetEventSlim ended = new ManualResetEventSlim();
        /// <summary>
        /// A new folder each run, so one run never reads another's high scores or options.
        /// </summary>
        public static readonly string SaveHome = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rr-tests-" + Guid.NewGuid().ToString("N"));
        public static string SaveFile { get { return System.IO.Path.Combine(SaveHome, "RainbowRunner", "Rainbow_Runner", "rr_highscores.sav"); } }

        static Driver Start()
        {
            // High scores and options are saved under the user's data folder: here, a folder of the test run's.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveHome);
            Driver started = null;
            ManualResetEventSlim ready = new ManualResetEventSlim();
            Thread thread = new Thread(() =>
            {
                try
                {
                    // The game is created and run on this thread, so all its Update and Draw calls
                    // happen here, never on the test's thread.
                    using (GameMain game = new GameMain())
                    {
                        Game = game;
                        started = new Driver(game, ready);
                        game.Components.Add(started);
                        game.Run();
                    }
                }
                catch (Exception e)
                {
                    crash = e;
                    // Releases Start at once, instead of after 60 s.
                    ready.Set();
                }
                // Set whenever Run returns, by quitting or by a crash. Play stops waiting on it,
                // and Ended reports it.
                ended.Set();
            });
            // Lets the test host exit even if the game is still running.
            thread.IsBackground = true;
            thread.Start();
            // Driver.Update sets this on the game's first Update, after Initialize has attached
            // the virtual pad.
            ready.Wait(TimeSpan.FromSeconds(60));
            if (crash != null)
                throw new InvalidOperationException("the game did not start", crash);
            return started;
        }

        /// <summary>Runs a script in the game's Update: each yield waits that many drawn frames.</summary>
        public static void Play(IEnumerable<int> script, int seconds = 60)
        {
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
            driver.Value.Scripts.Enqueue(Tuple.Create(script.GetEnumerator(), done));
            // The game ending is waited on too: after Run returns nothing steps the script, so
            // waiting on done alone would last the full timeout. If the game ended without
            // crashing, Play returns here even though the script did not finish.
            if (WaitHandle.WaitAny(new[] { ((IAsyncResult)done.Task).AsyncWaitHandle, ended.WaitHandle }, TimeSpan.FromSeconds(seconds)) == WaitHandle.WaitTimeout)
            {
                // Driver checks for this before each step and drops the script instead of resuming
                // it later.
                done.TrySetCanceled();
                throw new TimeoutException("the script did not end");
            }
            if (crash != null)
                throw new InvalidOperationException("the game died", crash);
            if (done.Task.IsFaulted)
                throw done.Task.Exception.InnerException;
        }

        /// <summary>Whether the game's Run has returned within the given seconds.</summary>
        public static bool Ended(int seconds)
        {
            return ended.Wait(TimeSpan.FromSeconds(seconds)) && crash == null;
        }

        /// <summary>Runs code in the game's Update, between two frames.</summary>
        public static void Run(Action action)
        {
            Play(Once(action));
        }

        /// <summary>
        /// The action runs on the first MoveNext, inside Update, not when Once is called. yield
        /// break means no frame is waited afterwards.
        /// </summary>
        static IEnumerable<int> Once(Action action)
        {
            action();
            yield break;
        }

        public static void SetButton(Button button, bool down)
        {
            driver.Value.setButton(driver.Value.Pad, (int)button, (byte)(down ? 1 : 0));
        }

        public static void SetAxis(Axis axis, short value)
        {
            driver.Value.setAxis(driver.Value.Pad, (int)axis, value);
        }

        /// <summary>What the next frame drawn shows on the screen (the back buffer, once the game has drawn it).</summary>
        public static IEnumerable<int> Screen(Color[] pixels)
        {
            // Screen runs inside Update, and Draw clears Capture once it has copied the frame.
            // Each yield waits one drawn frame until then.
            driver.Value.Capture = pixels;
            while (driver.Value.Capture != null)
                yield return 1;
        }

        /// <summary>The game window's focus, as the platform reports it.</summary>
        public static void SetActive(bool active)
        {
            // Platform is declared on MonoGame's Game. GetField on GameMain's own type does not
            // return a base class's private fields.
            object platform = Field<object>(Game, "Platform", typeof(Game));
            platform.GetType().GetProperty("IsActive").SetValue(platform, active);
        }

        /// <summary>Presses and releases a button, as a player taps it.</summary>
        public static IEnumerable<int> Press(Button button)
        {
            SetButton(button, true);
            // Three drawn frames down and three up, so SDL's once-a-frame read sees both the press
            // and the release: six frames a tap.
            yield return 3;
            SetButton(button, false);
            yield return 3;
        }

        /// <summary>Waits until the condition holds, failing after the given frames.</summary>
        public static IEnumerable<int> Until(Func<bool> condition, int frames, string what)
        {
            for (int i = 0; !condition(); i++)
            {
                // The condition is checked up to frames + 2 times. With frames = 0 it is checked,
                // one frame passes, and it is checked again before this throws.
                if (i > frames)
                    throw new XunitException("timed out waiting for " + what);
                yield return 1;
            }
        }

        /// <summary>A private field of one of the game's objects (or of a static class).</summary>
        public static T Field<T>(object owner, string name, Type type = null)
        {
            // Pass type for a field declared on a base class, or owner null with type for a static
            // class. A name that is not found gives a null FieldInfo and a NullReferenceException.
            FieldInfo field = (type ?? owner.GetType()).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)field.GetValue(owner);
        }

        public static void SetField(object owner, string name, object value)
        {
            // Finds only fields declared on owner's own type, and instance fields only.
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(owner, value);
        }

        internal static DrawManager DrawManager { get { return Field<DrawManager>(Game, "drawManager"); } }
        internal static Menu Menu { get { return Field<Menu>(DrawManager, "titleMenu"); } }
        internal static Player Player { get { return Field<Player>(DrawManager, "player"); } }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int AttachVirtual(int type, int axes, int buttons, int hats);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate IntPtr JoystickOpen(int index);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int SetVirtualButton(IntPtr joystick, int button, byte value);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate int SetVirtualAxis(IntPtr joystick, int axis, short value);

        // Steps a script once a frame that was drawn: the game's Update can run several times in one
        // frame while it catches up, and SDL reads the gamepad once a frame.
        sealed class Driver : DrawableGameComponent
        {
            public readonly ConcurrentQueue<Tuple<IEnumerator<int>, TaskCompletionSource<bool>>> Scripts =
                new ConcurrentQueue<Tuple<IEnumerator<int>, TaskCompletionSource<bool>>>();
            public IntPtr Pad;
            public SetVirtualButton setButton;
            public SetVirtualAxis setAxis;
            readonly ManualResetEventSlim ready;
            Tuple<IEnumerator<int>, TaskCompletionSource<bool>> current;
            int wait;
            bool drawn;
            public Color[] Capture;

            public Driver(Game game, ManualResetEventSlim ready) : base(game)
            {
                this.ready = ready;
                // Draws after every other drawable component, so the captured back buffer holds
                // their output.
                DrawOrder = int.MaxValue;
            }

            public override void Initialize()
            {
                // The SDL handle MonoGame loaded, so the virtual pad exists in the same SDL that
                // MonoGame reads gamepads from.
                IntPtr sdl = (IntPtr)typeof(Game).Assembly.GetType("Sdl").GetField("NativeLibrary").GetValue(null);
                // 1 is SDL_JOYSTICK_TYPE_GAMECONTROLLER. 6 axes and 15 buttons cover the highest
                // enum values, 5 and 14.
                int index = Function<AttachVirtual>(sdl, "SDL_JoystickAttachVirtual")(1, 6, 15, 0);
                Pad = Function<JoystickOpen>(sdl, "SDL_JoystickOpen")(index);
                setButton = Function<SetVirtualButton>(sdl, "SDL_JoystickSetVirtualButton");
                setAxis = Function<SetVirtualAxis>(sdl, "SDL_JoystickSetVirtualAxis");
                base.Initialize();
            }

            static T Function<T>(IntPtr library, string name)
            {
                // GetExport throws if this SDL does not export the function.
                return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(library, name));
            }

            public override void Draw(GameTime gameTime)
            {
                drawn = true;
                if (Capture != null)
                {
                    GraphicsDevice.GetBackBufferData(Capture);
                    Capture = null;
                }
            }

            public override void Update(GameTime gameTime)
            {
                // Set on every Update; only the first one releases Start.
                ready.Set();
                if (!drawn)
                    return;
                drawn = false;
                // wait counts drawn frames: after a yield of 3, the script resumes on the third
                // drawn frame. A yield of 0 or less goes on within this same Update.
                if (wait > 0 && --wait > 0)
                    return;
                // Scripts run one at a time in queue order. When one ends without waiting, the
                // next starts in this same Update.
                while (current != null || Scripts.TryDequeue(out current))
                {
                    if (current.Item2.Task.IsCanceled)
                    {
                        current = null;
                        continue;
                    }
                    bool more;
                    try
                    {
                        more = current.Item1.MoveNext();
                    }
                    catch (Exception e)
                    {
                        // The exception goes to Play's thread, and the game keeps running.
                        current.Item2.SetException(e);
                        current = null;
                        continue;
                    }
                    if (more)
                    {
                        wait = current.Item1.Current;
                        if (wait > 0)
                            return;
                        continue;
                    }
                    current.Item2.SetResult(true);
                    current = null;
                }
            }
        }
    }
}
