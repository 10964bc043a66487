using System;
using System.Threading;
using System.Threading.Tasks;

namespace com.evrivo.lib.modals.Interfaces
{
    /// <summary>
    /// Allows Component to launch modal prompting the user, and awaiting for a result from the modal.
    /// </summary>
    public interface IResultModal<T>
    {
        /// <summary>
        /// Flag that indicates if the user has triggerred an action from the modal.
        /// </summary>
        public bool ResultAvailable { get; }
        /// <summary>
        /// Result of the user action on the modal;
        /// </summary>
        public T Result { get; }

        /// <summary>
        /// Launches the modal, and awaits user action on the modal.
        /// </summary>
        /// <param name="forceShow">
        /// If set to true and the modal is not shown,
        /// calling AwaitResult resets the result and shows the modal to prompt the user to act on it.
        /// </param>
        /// <param name="Timeout">
        /// Time in ticks to wait for user action on the modal. if exceeded, throw a TimeOutException.
        /// </param>
        /// <returns>
        /// A builtin type (bool, int or string) returned by the modal.
        /// </returns>
        /// <exception cref="TimeoutException"></exception>
        public Task<T> AwaitResult(bool forceShow = true, long Timeout = TimeSpan.TicksPerHour);
        /// <summary>
        /// Clears the result and its availability flag, so a following AwaitResult waits for a new
        /// user action instead of returning the previous one.
        /// </summary>
        public Task ResetResult();
    }
}
