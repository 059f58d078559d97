using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Threading;
using com.RP.gui;
using COCKTAILPARTY;
using javax.microedition.lcdui.game;
using Sasquatch.helpers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CocktailParadise.Tests
{
    // The program's game with the pad keys of player one reachable from the tests
    public class TestGame : MidletEncapsulator
    {
        public void press(int key) { keyPressed(key); }
        public void release(int key) { keyReleased(key); }
    }

    // One game a process (MonoGame allows no more), run frame by frame on a thread of its own
    public sealed class GameFixture : IDisposable
    {
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        public TestGame Game;

        public GameFixture()
        {
            // The game is built and driven on this one thread; every other call reaches it through
            // the work queue.
            new Thread(() =>
            {
                // Numbers the game formats, like the "CL 3.0" of a recipe card, keep a dot
                // whatever the machine's culture.
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                GameConstants.IsFullScreen = false;
                GameConstants.BackBufferW = GameConstants.ScreenW = 1280;
                GameConstants.BackBufferH = GameConstants.ScreenH = 720;
                GameConstants.FPS = 50;
                Game = new TestGame();
                // This blocks until work arrives and ends once Dispose completes adding.
                // IsBackground keeps the thread from holding the process open.
                foreach (Action a in work.GetConsumingEnumerable()) a();
            }) { IsBackground = true }.Start();
            // Blocks until the game exists and has run a frame, so Game is set before any test
            // reads it.
            Frames(1);
        }

        public void Do(Action<TestGame> action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                // Caught here because an uncaught exception would end the game thread. It is
                // rethrown on the caller, so asserts inside Do fail the test.
                work.Add(() => { try { action(Game); } catch (Exception e) { error = e; } done.Set(); });
                done.Wait();
            }
            if (error != null) throw new Exception("in the game thread", error);
        }

        public void Frames(int n) { Do(g => { for (int i = 0; i < n; i++) g.RunOneFrame(); }); }

        public void Wait(int ms)
        {
            long end = java.lang.system.currentTimeMillis() + ms;
            // The end is fixed by the clock, so how many frames run depends on how fast they are.
            Do(g => { while (java.lang.system.currentTimeMillis() < end) g.RunOneFrame(); });
        }

        // a key goes down for a frame, then up
        public void Key(int key)
        {
            // Down and up fall in separate frames, so the game sees the key held for one frame.
            // The 200 ms of frames after let the menu react before the next key.
            Do(g => { g.press(key); g.RunOneFrame(); g.release(key); g.RunOneFrame(); });
            Wait(200);
        }

        public void Dispose() { work.CompleteAdding(); }

        // the menu the program shows, and its state
        public mainmenu Menu { get { return Priv.get<mainmenu>(Game, "menu"); } }
        public T M<T>(string field) { return Priv.get<T>(Menu, field); }
        public int Mode { get { return M<int>("menumode"); } }
        public int Voice { get { return M<int>("voiceIdx"); } }
        public string[] Entries { get { return M<string[]>("theMenu"); } }

        // past the splash and the title screen
        public void Ready()
        {
            // The game outlives each test, so the splash wait and the first key happen only once a
            // process.
            if (M<long>("startupTime") != -1) Wait(3700);
            if (!M<bool>("firstKeyPressed")) Key(GameCanvas.FIRE);
        }

        // the main menu, nothing open, on the given entry
        public void ToMain(int index = 0)
        {
            Ready();
            // At most four B presses close whatever is open. A screen B cannot leave fails the
            // asserts that follow instead of looping.
            for (int i = 0; i < 4 && (Mode != mainmenu.MAINMENUMODE || M<bool>("showCard") || M<bool>("showCredits") || M<bool>("showBuyMeWindow")); i++)
                Key(GameCanvas.GAME_B);
            MoveTo(index);
        }

        /// <summary>
        /// index must be reachable: the carousel stops at its ends and these loops would not.
        /// </summary>
        public void MoveTo(int index)
        {
            while (Voice < index) Key(GameCanvas.RIGHT);
            while (Voice > index) Key(GameCanvas.LEFT);
        }

        // selects an entry of the main menu
        public void Open(int index)
        {
            ToMain(index);
            Key(GameCanvas.FIRE);
        }

        // the card's text-only view on or off (X toggles it)
        public void TextOnly(bool on)
        {
            if (M<bool>("textOnly") != on) Key(GameCanvas.GAME_A);
        }

        // the text the card's box holds once the card has zoomed in
        public string BoxText()
        {
            Frames(40);
            return Priv.get<string>(M<textbox>("box"), "daText");
        }
    }

    /// <summary>
    /// Every class in the "game" collection shares the one GameFixture. With parallelization off,
    /// only one test drives it at a time.
    /// </summary>
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    public static class Priv
    {
        public static T get<T>(object o, string name)
        {
            FieldInfo f = null;
            // GetField does not return private fields declared in a base class, so each base type
            // is searched in turn.
            for (Type t = o.GetType(); f == null && t != null; t = t.BaseType)
                f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            // A missing field leaves f null and throws here. For a value field T must be its exact
            // type: an int read as long fails to unbox.
            return (T)f.GetValue(o);
        }
    }
}
