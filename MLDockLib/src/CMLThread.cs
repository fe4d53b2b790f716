/*
 * Runs one delegate on a background thread and keeps a ThreadOn flag that the delegate can poll.
 * ThreadStop only clears that flag, while ThreadAbort, also called from the finalizer, aborts the
 * thread if it is still alive.
 */
using System;
using System.Threading;

namespace MLDockLib
{
    class CMLThread
    {
        public bool ThreadOn = false;
        private Thread Thread_CMLThread;

        public CMLThread()
        { }

        ~CMLThread()
        {
            Console.WriteLine("~CMLThread()");
            ThreadAbort();
        }

        public void CMLThreadStart(Action Thread_Fun)
        {
            ThreadOn = true;
            Thread_CMLThread = new Thread(Thread_Fun.Invoke);
            // Background, so this thread does not keep the process running.
            Thread_CMLThread.IsBackground = true;
            Thread_CMLThread.Start();
        }

        public void ThreadStop()
        {
            ThreadOn = false;
        }

        //Thread End
        public void ThreadAbort()
        {
            Console.WriteLine("CMLThread destructer");
            if (Thread_CMLThread != null)
                if (Thread_CMLThread.IsAlive)
                {
                    try
                    {
                        // Any exception from Abort, such as PlatformNotSupportedException on
                        // runtimes without thread abort, is caught and logged.
                        Thread_CMLThread.Abort();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("ThreadAbort() e.Message:" + e.Message);
                    }
                }
        }
    }
}
