using System.ComponentModel;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Creates <see cref="AsyncOperation"/>s bound to the calling thread's synchronization context, so
    /// that events raised from worker threads reach the UI thread that started the operation.
    /// </summary>
    public static class AsyncOperationUtils
    {
        public static AsyncOperation CreateOperation(object userSuppliedState)
        {
            return AsyncOperationManager.CreateOperation(userSuppliedState);
        }
    }
}
