// Stand-in for the Xbox 360-only Thread.SetProcessorAffinity (pins a thread to hardware threads).
// It does nothing here: the desktop OS schedules threads itself.
namespace System.Threading
{
    public static class ThreadExtensions
    {
        public static void SetProcessorAffinity(this Thread thread, params int[] hardwareThreads) { }
    }
}
