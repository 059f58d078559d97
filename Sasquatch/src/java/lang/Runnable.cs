namespace java.lang
{
    /// <summary>
    /// Represents an C# implementation of the Java Runnable interface
    /// </summary>
    public interface Runnable
    {
        /// <summary>
        /// Runs on the new thread when a Thread wrapping this object is started.
        /// </summary>
        void run();
    }
}
