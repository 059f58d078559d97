using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;
using COCKTAILPARTY;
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
            new Thread(() =>
            {
                GameConstants.IsFullScreen = false;
                GameConstants.BackBufferW = GameConstants.ScreenW = 1280;
                GameConstants.BackBufferH = GameConstants.ScreenH = 720;
                GameConstants.FPS = 50;
                Game = new TestGame();
                foreach (Action a in work.GetConsumingEnumerable()) a();
            }) { IsBackground = true }.Start();
            Frames(1);
        }

        public void Do(Action<TestGame> action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() => { try { action(Game); } catch (Exception e) { error = e; } done.Set(); });
                done.Wait();
            }
            if (error != null) throw new Exception("in the game thread", error);
        }

        public void Frames(int n) { Do(g => { for (int i = 0; i < n; i++) g.RunOneFrame(); }); }

        public void Wait(int ms)
        {
            long end = java.lang.system.currentTimeMillis() + ms;
            Do(g => { while (java.lang.system.currentTimeMillis() < end) g.RunOneFrame(); });
        }

        // a key goes down for a frame, then up
        public void Key(int key)
        {
            Do(g => { g.press(key); g.RunOneFrame(); g.release(key); g.RunOneFrame(); });
            Wait(200);
        }

        public void Dispose() { work.CompleteAdding(); }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    public static class Priv
    {
        public static T get<T>(object o, string name)
        {
            Type t = o as Type ?? o.GetType();
            FieldInfo f = null;
            for (; f == null && t != null; t = t.BaseType)
                f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)f.GetValue(o is Type ? null : o);
        }
    }
}
