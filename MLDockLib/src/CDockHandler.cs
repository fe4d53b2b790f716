/*
 * Wraps one CMLDock with a state machine and a worker thread that drains the dock's UI command
 * queue. The constructor builds the state machine and starts the thread. It then sets the USB
 * server status and puts the machine in the adding-by-IP state. The thread polls the queue every
 * 10 ms and turns start and stop commands into state changes; SetConfig and reboot are only
 * logged. Dispose sets the stop flag, aborts the thread if it is still on, drops the state machine
 * and disposes the dock, so the handler owns the dock it was given.
 */
using System;

using System.Threading;
using System.Net.NetworkInformation;

using System.Security.Principal;

using MLUSBService;
using MLMSIIni;
using MLNetwork;

using Status = MLUSBService.CUSBServerInfo.USBServiceStatus;
using MLMsg;

namespace MLDockLib
{
    public class CDockHandler : IDisposable
    {
        public CMLDock mDock;
        public CMLDockStateMachine mHandler;

        /// <summary>
        /// Starts at -1; nothing in this class assigns it.
        /// </summary>
        public int Idx_In_list = -1;
        /// <summary>
        /// Checked by the worker loop on each pass; setting it true ends the loop once the task in
        /// progress and the 10 ms sleep finish.
        /// </summary>
        public bool isStopDockHandler = false;  // for dockhandler stop loop

        private bool isAddByIP = false;
        private CMLThread Thread_DockMsgHandler = null;
        private bool isDisposed = false;

        public CDockHandler(CMLDock In_Dock, bool AddByIP = false)
        {
            mDock = In_Dock;
            isAddByIP = AddByIP;
            Initial_DockHandler();
            // Docks added by IP start at NoAdminAuthority and others at NotExist; this overwrites
            // any status the dock already held.
            mDock.mUSBServer.mStatus = (isAddByIP == true) ? Status.NoAdminAuthority : Status.NotExist;
            mHandler.SetState(CStateMachine.DockState.AddingDockByIP);
        }

        ~CDockHandler()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only a call from Dispose() tears down the thread and the dock; the finalizer path just
        /// marks the object disposed, and any second call returns at once.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (isDisposing) 
            {
                //delete all managed objects
                DeleteCDockHandler();
            }
            isDisposed = true;
        }

        private void DeleteCDockHandler()
        {
            isStopDockHandler = true;

            if (null != Thread_DockMsgHandler)
            {
                if (Thread_DockMsgHandler.ThreadOn)
                {
                    Thread_DockMsgHandler.ThreadAbort();    // for dockhandler stop
                }
            }

            mHandler = null;
            // The dock is disposed here, so it must not be shared with another handler that still
            // uses it.
            mDock.Dispose();
        }

        private void Initial_DockHandler()
        {
            Console.WriteLine("Initial Dock handler : " + mDock.DockIP);

            mHandler = new CMLDockStateMachine(mDock);

            Thread_DockMsgHandler = new CMLThread();
            // DockMsgHandler reads this field's ThreadOn, which is why the field is assigned
            // before the thread starts.
            Thread_DockMsgHandler.CMLThreadStart(DockMsgHandler);
        }

        private void  DockMsgHandler()
        {
            Console.WriteLine("DockMsgHandler_launch : " + mDock.DockIP);
            
            while (Thread_DockMsgHandler.ThreadOn && !isStopDockHandler)     // for dockhandler stop  
            {
                // A null task from GetTask is ignored by DockProcessTask.
                if (mDock.mCtrlInterface.CMLDockTaskQueue.Count > 0)
                {
                    DockProcessTask(mDock.mCtrlInterface.GetTask());
                    Thread.Sleep(10);       // for cpu load balance	
                }
                else
                    Thread.Sleep(10);       // for cpu load balance	
            }
            
            Console.WriteLine("Stop Dock handler , Dock IP : " + mDock.DockIP);
        }

        private void DockProcessTask(CUICmdMessage In_Task) 
        {
            if (null == In_Task)
                return;

            // Only start and stop change state; SetConfig and reboot are logged and dropped, and
            // any other command logs the dock's status.
            switch (In_Task.mUICtrlCmd)
            {
                case UICtrlCmd.stop:

                    Console.WriteLine("INFO: stop - DockStateMachine_DockProcessTask - " + mDock.DockIP);
                    StopDock();
                    break;

                case UICtrlCmd.start:

                    Console.WriteLine("INFO: Start - DockStateMachine_DockProcessTask - " + mDock.DockIP);
                    StartDock();
                    break;

                case UICtrlCmd.SetConfig:

                    Console.WriteLine("INFO: SetConfig - DockStateMachine_DockProcessTask - " + mDock.DockIP);
                    break;

                case UICtrlCmd.reboot:

                    Console.WriteLine("INFO: reboot - DockStateMachine_DockProcessTask - " + mDock.DockIP);
                    break;

                default:
                    Console.WriteLine("Error: " + mDock.DockIP + " mStatus:" + mDock.mUSBServer.mStatus + " In_Task.mUICtrlCmd:" + In_Task.mUICtrlCmd);
                    break;
            }
        }

        private void StopDock()
        {
            // Every status, listed or not, sets the stop state; unlisted ones also write the
            // status to the console.
            switch (mDock.mUSBServer.mStatus)
            {
                case Status.Docking:
                case Status.NeverAdded:
                case Status.HaveBeenAdded:

                    mHandler.SetState(CStateMachine.DockState.stop);
                    break;
                default:

                    mHandler.SetState(CStateMachine.DockState.stop);
                    Console.WriteLine("StopDock(),default: " + mDock.mUSBServer.mStatus);      // for debug
                    break;
            }
        }

        private void StartDock()
        {
            Console.WriteLine(mDock.mUSBServer.mStatus.ToString());
            // Two states are OR-ed into one value, so DockState is used as a set of flags here.
            mHandler.SetState(CStateMachine.DockState.connecting | CStateMachine.DockState.add_server);
        }
    }
}
