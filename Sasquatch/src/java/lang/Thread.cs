/*
 * Wraps a System.Threading.Thread behind a Java-style API. Without an argument the system thread
 * runs this object's virtual run, so a subclass override executes; with a Runnable it runs that
 * target's run. Yield sleeps for 10 ms.
 */
using System.Threading;

namespace java.lang
{
    /// <summary>
    /// Represents an C# implementation of the Java Thread class
    /// </summary>
    public class Thread : Runnable
    {
        private Runnable target;
        private System.Threading.Thread newThread;
        public Thread() { newThread = new System.Threading.Thread(new ThreadStart(run)); }
        public Thread(Runnable t)
        {
            target = t;
            newThread = new System.Threading.Thread(new ThreadStart(target.run));
        }
        public virtual void run()
        {

        }
        public void start()
        {
            newThread.Start();
        }

        public static void sleep(int millis)
        {
            System.Threading.Thread.Sleep(millis);
        }

        public void yield()
        {
            System.Threading.Thread.Sleep(10);
        }

    }
}
