namespace Intuit.Spc.Foundations.Portability.Threading
{
    /// <summary>
    /// Work that a thread runs.
    /// </summary>
    public interface ISpcfRunnable
    {
        void Run();
    }

    /// <summary>
    /// A thread of execution.
    /// </summary>
    public abstract class SpcfThread
    {
        /// <summary>
        /// Starts the thread, which then runs its runnable once.
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// Waits until the thread has finished.
        /// </summary>
        public abstract void Join();
    }
}
