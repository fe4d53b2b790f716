/*
 * Holds a dock's control flags and a mutex-guarded FIFO queue of commands. PutTask and GetTask
 * each give up after waiting 100 ms for the mutex.
 */
using System.Collections.Generic;
using System.Threading;

namespace MLDockLib
{
    public class CUICtrlIF
    {
        public UICtrlCmd mUICmd;
        /// <summary>
        /// The UI state machine sets this back to true when the dock's SM768 reappears. A start for
        /// a dock with this flag false restarts its USB server connection.
        /// </summary>
        public bool IsAviable = true;
        public string DeviceID = null;
        public bool IsForce = false;
        public bool IsOverWrite = false;
        public bool IsReboot = false;
        public bool isDocking = false;
        private Mutex CMLDockTaskQueue_mutex = new Mutex();
        public Queue<CUICmdMessage> CMLDockTaskQueue = new Queue<CUICmdMessage>();
        /// <summary>
        /// Returns false without enqueuing when the mutex is busy for 100 ms. PutTaskDock reports
        /// this as a failed command.
        /// </summary>
        public bool PutTask(CUICmdMessage In_Cmd)
        {
            if (CMLDockTaskQueue_mutex.WaitOne(100))
            {
                CMLDockTaskQueue.Enqueue(In_Cmd);
                CMLDockTaskQueue_mutex.ReleaseMutex();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns null when the mutex is not obtained within 100 ms or the queue is empty.
        /// </summary>
        public CUICmdMessage GetTask()
        {
            CUICmdMessage Temp;
            if (CMLDockTaskQueue_mutex.WaitOne(100))
            {
                Temp = (CMLDockTaskQueue.Count > 0) ? CMLDockTaskQueue.Dequeue() : null;
                CMLDockTaskQueue_mutex.ReleaseMutex();
            }
            else
            {
                return null;
            }

            return Temp;
        }
    }
}
