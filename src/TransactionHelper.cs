using System;
using System.Threading;
using System.Threading.Tasks;

namespace IAStorUtil
{
    /// <summary>
    /// Event args used for the system data updated event
    /// </summary>
    public class SystemInfoUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Reason for why the system info was updated
        /// </summary>
        public String UpdateReason { get; private set; }

        /// <summary>
        /// Event Args constructor.
        /// </summary>
        /// <param name="reason">Reason for System Data Updated Event</param>
        public SystemInfoUpdatedEventArgs(String reason)
        {
            UpdateReason = reason;
        }
    }

    /// <summary>
    /// Critical section helper object.
    /// This allows the following approach to locking down
    /// a critical section of code.
    /// </summary>
    public static class TransactionHelper
    {
        /// <summary>
        /// Run the operation as part of lock transaction.
        /// </summary>
        /// <param name="action">Action to run as part of the transaction.</param>
        public static void ExecuteOperationAfterUpdateTransaction(Action action)
        {
            // The action runs on a thread-pool task and the method returns at once; exceptions
            // from the action stay in the unobserved task and never reach the caller.
            Task.Factory.StartNew(() =>
            {
                // All work queued through this class shares one lock, so actions from both methods
                // run one at a time, never side by side.
                lock (TransactionLock)
                {
                    action();
                }
            });
        }
        
        /// <summary>
        /// Run the gui operation as part of a lock for state transaction
        /// </summary>
        /// <param name="action">Action to run as part of the transaction</param>
        public static void RunTransactionAsync(Action action)
        {
            // Get the sync context for the event.  This is used to
            // allow for serialized access to the GUI container and 
            // support multitasking support in Windows Forms.
            var sc = SynchronizationContext.Current ?? new SynchronizationContext();

            // The context is captured on the calling thread before the task starts; on a non-GUI
            // caller the plain context runs the action on the task's own thread.
            Task.Factory.StartNew(() =>
            {
                // Send blocks while holding the lock, so the GUI thread must not wait on this lock
                // itself or the two will deadlock.
                lock (TransactionLock)
                {
                    // Sent operation to be executed on GUI thread.
                    sc.Send((o) => { action(); }, null);
                }
            });
        }

        /// <summary>
        /// Critical section global lock.
        /// </summary>
        private static readonly object TransactionLock = new object();
    }
}
