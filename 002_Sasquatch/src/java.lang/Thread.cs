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
        public Thread() { }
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
            target.run();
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
