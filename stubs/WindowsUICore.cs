// Stand-in for the UWP dispatcher (Windows.UI.Core), which .NET Framework on Mono lacks. RunAsync
// runs the handler on a thread-pool thread and completes when the handler returns, which for an
// async handler is at its first await, as with the real dispatcher.
using System.Threading.Tasks;

namespace Windows.UI.Core
{
    public enum CoreDispatcherPriority
    {
        Normal
    }

    public delegate void DispatchedHandler();

    public class CoreDispatcher
    {
        public Task RunAsync(CoreDispatcherPriority In_Priority, DispatchedHandler In_Callback)
        {
            return Task.Run(() => In_Callback());
        }
    }
}

namespace Windows.UI.Popups
{
}
