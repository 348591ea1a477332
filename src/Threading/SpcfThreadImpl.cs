/*
 * Wraps a .NET thread created in the constructor with the private Run method as its entry point.
 * Start and Join only forward to that thread and turn its ThreadStateException into
 * SpcfIllegalStateException.
 */
using System.Threading;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Threading;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Threading
{
    /// <summary>
    /// Runs a runnable on a System.Threading.Thread. A thread made without a runnable runs
    /// nothing. Starting twice, or joining before the start, gives SpcfIllegalStateException.
    /// </summary>
    public class SpcfThreadImpl : SpcfThread
    {
        private readonly ISpcfRunnable mRunnable;
        private readonly Thread mThread;

        public SpcfThreadImpl()
        {
            // The thread exists before the chained constructor sets the runnable. This does no
            // harm, because the thread cannot run until Start is called on the finished object.
            mThread = new Thread(Run);
        }

        public SpcfThreadImpl(ISpcfRunnable runnableObject)
            : this()
        {
            SpcfParamValidator.CheckIsNotNull(runnableObject, "runnableObject");
            mRunnable = runnableObject;
        }

        private void Run()
        {
            // With no runnable, the thread ends at once, so Join returns as soon as the thread has
            // started.
            if (mRunnable != null)
            {
                mRunnable.Run();
            }
        }

        public override void Start()
        {
            try
            {
                mThread.Start();
            }
            catch (ThreadStateException e)
            {
                throw new SpcfIllegalStateException(e);
            }
        }

        public override void Join()
        {
            try
            {
                mThread.Join();
            }
            catch (ThreadStateException e)
            {
                throw new SpcfIllegalStateException(e);
            }
        }

        public Thread ToSpecific()
        {
            return mThread;
        }
    }
}
