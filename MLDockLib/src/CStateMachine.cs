/*
 * Provides the base for dock state machines: a public statehandler value, one background thread
 * that runs the overridable StateMachineProcess, timing settings loaded from the ini, and a
 * one-shot timer that sets isWaitSMIArrive. Subclasses read statehandler in their loop while other
 * threads call SetState. Events reach StateMachineEventHandler through one reused
 * CStateMachineInfo. Threads end when StateMachineOn is cleared, or through Thread.Abort in
 * CloseThreadEx and the finalizer.
 */
using System;
using System.Threading;
using System.Timers;

namespace MLDockLib
{
    /// <summary>
    /// Event data holding the event kind and, optionally, the IP of the dock it concerns.
    /// </summary>
    public class CStateMachineInfo : EventArgs
    {
        public CStateMachineEvent Event { get; set; } //0: Scan Done
        public string DockIP;

        public CStateMachineInfo(CStateMachineEvent In_event)
        {
            Event = In_event;
        }

        public CStateMachineInfo(CStateMachineEvent In_event, string in_ip)
        {
            Event = In_event;
            DockIP = in_ip;
        }
    }
    /// <summary>
    /// This is a state machine for processing the Dock object to create.
    /// It controls the process step by step, and quit the process in happening fail or timeout.
    /// </summary>
    public class CStateMachine
    {
        /// <summary>
        /// Values from 0xa to 0x37 are steps and multiples of 0x100 are phases; a phase and a step
        /// are ORed into one value, for example connecting (0x300) | check_server (0x16) = 0x316,
        /// and keeping steps below 0x100 keeps combined values apart from plain phases.
        /// </summary>
        public enum DockState
        {
            checkNIC = 0xa,   // int 10
            SelectNIC,   // int 11
            scan,    // int 12
            p2p_scan,//int 13
            accociate,   // int 14
            p2p_associate,  // int 15
            checkChannel,   // int 16
            p2p_checkChannel,    // int 17
            p2p_modifyDockChannel,   // int 18
            joined,   // int 19
            link_err,   // int 20
            add_server,   // int 21
            check_server, // int 22
            start_server,   // int 23
            server_connected,  // int 24
            UpdateSetting, //25
            WaitProcess,   //26
            DeviceRecover1,   //27
            DeviceRecover2,   //28
            USBServerFail,   //29
            WaitSMIArrive,  //30
            Stop_Delay,     //31

            power_line_detect = 0x32,   // int 50
            dock_busy = 0x33,   // int 51
            Wait_Resume = 0x34,   // int 52
            Resume_DockStop = 0x35,  // int 53
            Resume_DockStart = 0x36,  // int 54

            AddingDockByIP = 0x37, // 55
            launch = 0x0100,   // int 256
            joining = 0x0200,  // int 512
            connecting = 0x0300,   // int 768
            working = 0x0400,  // int 1024
            close = 0x0500,  // int 1280
            idle = 0x600,  // int 1536
            stop = 0x700,  // int 1792
            Suspend = 0x800,    // int 2048

            CheckImgQuality = 0x900,
            
        };

        /// <summary>
        /// These are static, so values read by any instance's constructor apply to every instance;
        /// until then they hold these defaults.
        /// </summary>
        public static int CheckServer_Time = 6;
        /// <summary>
        /// In milliseconds; it is read once, when the field initializer below creates the timer.
        /// </summary>
        public static int iWaitSMIArrive = 10000;
        public static int startDelay = 5;
        public static int deviceRecover2Delay = 13;
        public static int mDCDelay = 13;

        /// <summary>
        /// Read by the loop in StateMachineProcess; clearing it stops the loop after its current
        /// pass.
        /// </summary>
        public bool StateMachineOn = false;
        /// <summary>
        /// statehandler
        /// </summary>
        public DockState statehandler;
        private Thread StateMachine_Thread;
        public Thread Ping_Thread;
        public bool isWaitSMIArrive = false;
        public System.EventHandler<CStateMachineInfo> StateMachineEventHandler;
        /// <summary>
        /// A single instance reused for every event, so its fields change on each
        /// InformStateMachineEvent call.
        /// </summary>
        private CStateMachineInfo mStateMachineInfo;
        private bool IsUSBServiceAviable = true;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CStateMachine()
        {
            // Overwrites the static timing values for all instances.
            CheckServer_Time = SetupIni.GetCheckServer_Time();
            startDelay = SetupIni.GetStartDelay();
            deviceRecover2Delay = SetupIni.GetdeviceRecover2Delay();
            // Field initializers, such as this default and the timer, run before this body, so the
            // ini value replaces the default.
            MAC_Begin = SetupIni.GetMAC_Begin(); //"70B3D553"
            mDCDelay = SetupIni.GetDelayCount();

            mStateMachineInfo = new CStateMachineInfo(CStateMachineEvent.ScanDone);

        }
        public string MAC_Begin = "70B3D553";


        /// <summary>
        /// Created with the value iWaitSMIArrive holds at field initialization; changing
        /// iWaitSMIArrive later does not change this timer.
        /// </summary>
        public System.Timers.Timer WaitSMIArriveInterval = new System.Timers.Timer(iWaitSMIArrive);

        /// <summary>
        /// Start the state machine.
        /// </summary>
        public void StateMachineStart()
        {
            Console.WriteLine("StateMachineStart: ");
            StateMachineOn = true;
            // The thread starts in launch, and the subclass decides what happens from there.
            statehandler = CStateMachine.DockState.launch;
            StateMachine_Thread = new System.Threading.Thread(StateMachineProcess);
            StateMachine_Thread.IsBackground = true;
            StateMachine_Thread.Start();
            // The handler and AutoReset are set after the thread starts; with AutoReset false, the
            // timer fires once per Start.
            WaitSMIArriveInterval.Elapsed += WaitSMIArriveInterval_Elapse;
            WaitSMIArriveInterval.AutoReset = false;
        }

        public virtual void StateMachineProcess()
        {
            Console.WriteLine("virtual StateMachineProcess");
        }

        /// <summary>
        /// Stop the state machine.
        /// </summary>
        public virtual void StateMachineStop()
        {
            StateMachineOn = false;
            Console.WriteLine("StateMachineStop");
        }

        /// <summary>
        /// Set the stateMachine state
        /// </summary>
        /// <param name="In_State">target state</param>
        /// <returns></returns>
        public virtual bool SetState(DockState In_State)
        {
            // Always replaces the state and returns true; a running loop picks up the new state on
            // its next pass.
            statehandler = In_State;
            return true;
        }

        /// <summary>
        /// Checks whether the state machine is still in the given state.
        /// </summary>
        /// <param name="In_stateHand"></param>
        /// <returns></returns>
        public bool Statehandler_StateCheck(in CStateMachine.DockState In_stateHand)
        {
            // Returns true only when the given state still matches statehandler.
            if (In_stateHand != statehandler)
            {
                return false;
            }
            return true;
        }

        public virtual void PingProcessStart(string ScanIp)
        {
            Console.WriteLine("PingProcessStart");
        }

        public virtual void PingProcess(string ScanIP)
        {
            Console.WriteLine("PingProcess");
        }

        public void WaitSMIArriveInterval_Stop()
        {
            WaitSMIArriveInterval.Stop();
        }

        public void WaitSMIArriveInterval_Start()
        {
            // Clears the flag first, so it becomes true only after this start's interval elapses.
            isWaitSMIArrive = false;
            WaitSMIArriveInterval.Start();
        }

        private void WaitSMIArriveInterval_Elapse(object source, ElapsedEventArgs e)
        {
            isWaitSMIArrive = true;
        }

        /// <summary>
        /// Only while the thread is alive, stops and closes the timer and aborts the thread; any
        /// exception is logged.
        /// </summary>
        ~CStateMachine()
        {
            if (StateMachine_Thread != null)
                if (StateMachine_Thread.IsAlive)
                {
                    Console.WriteLine("~CStateMachine() // Abort StateMachine");
                    try
                    {
                        WaitSMIArriveInterval.Stop();
                        WaitSMIArriveInterval.Close();
                        StateMachine_Thread.Abort();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("~CStateMachine e.Message:" + e.Message);
                    }
                }
        }

        public bool CheckUSBServiceAviable()
        {
            return IsUSBServiceAviable;
        }



        public void InformStateMachineEvent(CStateMachineEvent In_event, string in_ip = null)
        {
            // The same object is changed and passed each time, so handlers that keep it see the
            // values of later events; nothing is sent when no handler is attached.
            mStateMachineInfo.Event = In_event;
            mStateMachineInfo.DockIP = in_ip;
            StateMachineEventHandler?.Invoke(this, mStateMachineInfo);
        }


        /// <summary>
        /// Aborts the state machine thread if it is alive and logs any exception, without touching
        /// the timer.
        /// </summary>
        public void CloseThreadEx()
        {
            Thread.Sleep(1);
            if (StateMachine_Thread != null)
                if (StateMachine_Thread.IsAlive)
                {
                    try
                    {
                        StateMachine_Thread.Abort();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("CloseThreadEx()1 e.Message:" + e.Message);
                    }
                }
        }
    }
}
