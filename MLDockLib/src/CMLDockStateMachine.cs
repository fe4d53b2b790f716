/*
 * Drives one dock through its connection lifecycle on the background thread started by the base
 * class. A loop reads the shared statehandler value and runs the step that matches it, then sleeps
 * 10 ms. The usual path is add_server, check_server, start_server, server_connected, and then
 * either CheckImgQuality or working. The stop state runs StopServer and waits before returning to
 * idle, and a check_server timeout leads to USBServerFail and then idle. Waiting steps count
 * passes in fields such as Counter_serverconnected, so each call sleeps briefly and returns, and
 * other threads can change the state through SetState in between.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Timers;
using MLUSBService;
using System.IO;

using MLDockCtrl;
using MLMsg;
using MLMSIIni;

namespace MLDockLib
{
    public class CMLDockStateMachine : CStateMachine
    {
        public CMLDock mSTCtrlDock;

        /// <summary>
        /// Holds the dock-side quality values that StateProcess_CheckImgQuality compares with the
        /// service's SMI768 quality.
        /// </summary>
        DockQuality dockQuality = new DockQuality();
        /// <summary>
        /// Starts as true, but is read again from the SMI section of the ini each time the
        /// server_connected step finishes.
        /// </summary>
        bool IsCheckImgQuality = true;

        /// <summary>
        /// Counts the 20 ms ticks of the server_connected delay; it is a field so the count
        /// survives from one loop pass to the next.
        /// </summary>
        int Counter_serverconnected = 0;
        /// <summary>
        /// Counts check_server passes since the last add_server success or timeout; a start_server
        /// failure goes back to check_server without clearing it, so retries share one limit.
        /// </summary>
        int CheckServer_Count = 0;
        public System.Timers.Timer SoundTimer;

        /// <summary>
        /// The base constructor runs first and loads the timing settings from the ini; the dock is
        /// stored before StateMachineStart because that call starts the thread that reads
        /// mSTCtrlDock.
        /// </summary>
        public CMLDockStateMachine(CMLDock In_CMLDock)
        {
            mSTCtrlDock = In_CMLDock;

            Console.WriteLine("CMLDockStateMachine constructor: " + mSTCtrlDock.DockIP);
            // The thread begins in launch, which no case below handles, so it only sleeps until
            // some caller sets a state.
            StateMachineStart();
        }

        public override void StateMachineProcess()
        {
            Console.WriteLine("CMLDockStateMachine ");
            // Clearing StateMachineOn through StateMachineStop ends the loop after the current
            // pass.
            while (StateMachineOn)
            {
                // Combined states are a phase ORed with a step, for example connecting (0x300) |
                // add_server (0x15) = 0x315; a value with no case here, such as stop | dock_busy =
                // 0x733, only sleeps each pass until another thread changes the state.
                switch (statehandler)
                {
                    case CStateMachine.DockState.AddingDockByIP:
                        {
                            Console.WriteLine("*.CStateMachine.DockState.AddingDockByIP: " + mSTCtrlDock.DockIP);
                            // The step stays here and retries on each pass until another step
                            // marks the control interface available.
                            if (mSTCtrlDock.mCtrlInterface.IsAviable)
                            {
                                if (mSTCtrlDock.AddServer())
                                {
                                    // Caches the service status on the USB server object before
                                    // listeners are told that the dock status changed.
                                    mSTCtrlDock.mUSBServer.mStatus = mSTCtrlDock.GetUSBServiceSerStatus(false);
                                    InformStateMachineEvent(CStateMachineEvent.DockStatusUpdate, mSTCtrlDock.DockIP);
                                    SetState(CStateMachine.DockState.idle);
                                }
                            }
                        }
                        break;
                    case CStateMachine.DockState.connecting | CStateMachine.DockState.add_server:
                        Console.WriteLine("1.CStateMachine.DockState.connecting | CStateMachine.DockState.add_server ");
                        // A failed AddServer leaves the state unchanged, so it is retried on every
                        // 10 ms pass with no limit.
                        if (mSTCtrlDock.AddServer())
                        {
                            SetState(CStateMachine.DockState.connecting | CStateMachine.DockState.check_server);
                            // Resetting the counter starts a fresh check_server budget.
                            CheckServer_Count = 0;
                        }
                        else
                        {
                            Console.WriteLine(" Love&Peace War&Democracy *  * * add_server Fail * * * *  * * add_server Fail * * * *  * * add_server Fail * * * ");
                        }
                        break;
                    case CStateMachine.DockState.connecting | CStateMachine.DockState.check_server:
                        DockStateMachine_connecting_check_server();
                        break;

                    case CStateMachine.DockState.connecting | CStateMachine.DockState.start_server:
                        DockStateMachine_connecting_start_server();
                        break;
                    case CStateMachine.DockState.connecting | CStateMachine.DockState.server_connected:
                        DockStateMachine_connecting_server_connected();
                        break;
                    case CStateMachine.DockState.CheckImgQuality:
                        // 25 is the tick budget that Delay_function uses when the SMI service is
                        // not ready.
                        StateProcess_CheckImgQuality(25);
                        break;
                    case CStateMachine.DockState.connecting | CStateMachine.DockState.USBServerFail:
                        DockStateMachine_connecting_USBServerFail();
                        break;
                    case CStateMachine.DockState.close:
                        DockStateMachine_close();
                        break;
                    case CStateMachine.DockState.stop:
                        DockStateMachine_stop();
                        break;
                    case CStateMachine.DockState.stop | CStateMachine.DockState.Stop_Delay:
                        DockStateMachine_stopDelay();
                        break;
                    case CStateMachine.DockState.working:
                        DockStateMachine_working();
                        break;
                    case CStateMachine.DockState.idle:
                        DockStateMachine_idle();
                        break;
                }
                Thread.Sleep(10);/*Delay_Ctrl*/
            }
        }

        /// <summary>
        /// Polls the service status once per call. With CheckServer_Time at 6, the count reaches 7
        /// after seven calls and the eighth call times out. Statuses not listed below sleep 500 ms
        /// each, so that path alone takes about 3.5 s plus the loop delays.
        /// </summary>
        void DockStateMachine_connecting_check_server()
        {
            if (CheckServer_Count > CStateMachine.CheckServer_Time)
            {
                Console.WriteLine("[Error] check_server TimeOut: CheckServer_Count > " +
                    CStateMachine.CheckServer_Time);
                Console.WriteLine("[Error] Retry connection failed, SetState USBServerFail");
                CheckServer_Count = 0;
                SetState(CStateMachine.DockState.connecting | CStateMachine.DockState.USBServerFail);
                return;
            }
            else
            {
                switch (mSTCtrlDock.GetUSBServiceSerStatus(false))
                {
                    case CUSBServerInfo.USBServiceStatus.DeviceBusy:
                        Console.WriteLine("INFO: GetUSBServiceSerStatus.DeviceBusy SetState:dock_busy ");
                        SetState(CStateMachine.DockState.stop | CStateMachine.DockState.dock_busy);
                        break;

                    // Each listed status means the service answered, so the machine moves on to
                    // starting it; any other status counts as not yet reachable.
                    case CUSBServerInfo.USBServiceStatus.ServiceReady:
                    case CUSBServerInfo.USBServiceStatus.Loading:
                    case CUSBServerInfo.USBServiceStatus.ServiceBusy:
                    case CUSBServerInfo.USBServiceStatus.AllPortsAreInUsing:
                    case CUSBServerInfo.USBServiceStatus.ExistUsing:
                    case CUSBServerInfo.USBServiceStatus.UpdateReady:
                    case CUSBServerInfo.USBServiceStatus.DeviceUnavailable:
                        SetState(CStateMachine.DockState.connecting | CStateMachine.DockState.start_server);
                        break;

                    default:
                        Thread.Sleep(500);
                        break;

                }
            }


            // This also runs after a state change, so passes that moved on still count toward the
            // limit.
            CheckServer_Count++;
        }

        /// <summary>
        /// On failure it returns to check_server without clearing CheckServer_Count, so repeated
        /// start failures end in the timeout.
        /// </summary>
        void DockStateMachine_connecting_start_server()
        {
            Console.WriteLine("3.CStateMachine.DockState.connecting | CStateMachine.DockState.start_server ");
            if (mSTCtrlDock.StartServer())
            {
                Console.WriteLine("4.CStateMachine.DockState.connecting | CStateMachine.DockState.server_connected " +
                    mSTCtrlDock.DockIP);

                SetState(CStateMachine.DockState.connecting | CStateMachine.DockState.server_connected);
            }
            else
            {
                Console.WriteLine("DockState.start_server: StartServer() = false;");
                SetState(CStateMachine.DockState.connecting | CStateMachine.DockState.check_server);
            }
        }

        int Counter_stopDelay = 0;

        /// <summary>
        /// Waits startDelay seconds in 20 ms ticks spread over loop passes, then brings the dock's
        /// USB version in line with the ini and picks the next state. With startDelay at 5 the
        /// budget is 5 * 1000 / 20 = 250 ticks, about 5 s of sleeps plus the 10 ms loop sleep per
        /// pass.
        /// </summary>
        void DockStateMachine_connecting_server_connected()/*Delay_Ctrl*/
        {
            // The state is checked again because another thread may have changed it after the
            // switch chose this case.
            if ((CStateMachine.DockState.connecting | CStateMachine.DockState.server_connected) == statehandler)
            {
                if (false == StateProcess_Delay_serverconnected(CStateMachine.startDelay * 1000 / 20))
                {
                    CStateMachine.DockState Cur_DockState = CStateMachine.DockState.connecting | CStateMachine.DockState.server_connected;

                    // If the state moved away during the delay, the counter is cleared so that a
                    // later entry waits the full time.
                    bool IsState_Unchanged = Statehandler_StateCheck(in Cur_DockState);

                    if (IsState_Unchanged == false)
                    {
                        Console.WriteLine("State Changed");
                        Counter_serverconnected = 0;
                    }
                    return;
                }
                string DefaultUSBversion;

                // net100M set to true selects U2; otherwise U3 is used.
                if (SetupIni.GetIniBool("Scan", "net100M"))
                {
                    DefaultUSBversion = "U2";
                }
                else
                {
                    DefaultUSBversion = "U3";
                }

                string[] USBPreSet = { "U2", "U3" };
                string AtDockUSBversion = CDockInfo.GetUSBversion(mSTCtrlDock.DockIP);
                // An empty reply from the dock skips the version change.
                if (AtDockUSBversion == "")
                {
                    Console.WriteLine("[Warning]GetUSBversion : Empty ");
                }
                else if (USBPreSet.Contains(DefaultUSBversion) == false)
                {
                    Console.WriteLine("[Error]Setting.ini Format Error: USBV(U2,U3)");
                }
                else if (AtDockUSBversion != DefaultUSBversion)
                {
                    Console.WriteLine("[Info]Change USB version Setting: reboot Dock!");
                    CDockInfo.SetUSBversion(mSTCtrlDock.DockIP, DefaultUSBversion);
                    if (DefaultUSBversion == "U2")
                    {
                        // reboot Dock to apply the changed USB version
                        CDockCtrl.RebootDock(mSTCtrlDock.DockIP);
                    }
                }


                // Marks the interface available before leaving, which lets AddingDockByIP proceed.
                mSTCtrlDock.mCtrlInterface.IsAviable = true;

                IsCheckImgQuality = SetupIni.GetIniBool("SMI", "isCheckImgQuality");

                if (IsCheckImgQuality)
                {
                    SetState(CStateMachine.DockState.CheckImgQuality);
                }
                else
                {
                    SetState(CStateMachine.DockState.working);
                }
            }
        }

        /// <summary>
        /// Brings the service's SMI768 quality in line with dockQuality, then moves to working.
        /// After a registry read failure, or when TopQulity differs, it writes new values and stays
        /// in CheckImgQuality; the next pass reads them back and moves on only once they match. If
        /// the ini check or the service readiness check fails, it waits and then moves to working
        /// anyway.
        /// </summary>
        void StateProcess_CheckImgQuality(int CountTimes)
        {
            //Check SMI Quality
            dockQuality.getSMI_TopQulity();
            if (mSTCtrlDock.mMLMSSrvClient.CheckIniFile() && mSTCtrlDock.mMLMSSrvClient.IsSeverReady())
            {
                CMSSrvState srvState = mSTCtrlDock.mMLMSSrvClient.GetServiceState();
                CSM768Quality_Public smiQuality = new CSM768Quality_Public();
                if (srvState.m_status == CPipeMsg.MLMSStatus.fail_getRegErr)
                {
                    // Fills the new object from dockQuality before sending it, because the service
                    // could not supply its own values.
                    dockQuality.CheckImgQuality_tmp(smiQuality);
                    Console.WriteLine("[INFO] fail_getRegErr_SetSMI768Quality");
                    //set
                    mSTCtrlDock.mMLMSSrvClient.SetSMI768Quality(smiQuality);
                }
                else
                {
                    smiQuality = mSTCtrlDock.mMLMSSrvClient.GetSMI768Quality();

                    dockQuality.getSMI_TopQulity();
                    System.Console.WriteLine("[INFO] tmp.TopQulity:" + smiQuality.TopQulity + "/ dockQuality.SMI_TopQulity:" + dockQuality.SMI_TopQulity);

                    if (smiQuality.TopQulity != dockQuality.SMI_TopQulity)
                    {
                        smiQuality.TopQulity = dockQuality.SMI_TopQulity;
                        dockQuality.CheckImgQuality_tmp(smiQuality);
                        Console.WriteLine("[INFO] update_SetSMI768Quality");
                        //set
                        mSTCtrlDock.mMLMSSrvClient.SetSMI768Quality(smiQuality);
                    }
                    else
                    {
                        Console.WriteLine("[INFO] No need to set Quality...");

                        Console.WriteLine("[INFO] StateProcess_CheckImgQuality, statehandler: " + statehandler.ToString());
                        // The state is checked again so that a change made by another thread
                        // during this pass is not overwritten.
                        if (CStateMachine.DockState.CheckImgQuality == statehandler)
                        {
                            SetState(CStateMachine.DockState.working);
                            return;
                        }
                    }
                }
                Console.WriteLine("[INFO] StateProcess_CheckImgQuality, statehandler: " + statehandler.ToString());
            }
            else
            {
                // A false result means the state changed during the wait, so nothing is set here.
                if (false == Delay_function(CountTimes, statehandler))
                {
                    Console.WriteLine("[INFO] state change StateProcess_CheckImgQuality -> " + statehandler.ToString());
                    return;
                }
                else
                {
                    Console.WriteLine("StateProcess_connecting_server_connected, statehandler: " + statehandler.ToString());
                    if (CStateMachine.DockState.CheckImgQuality == statehandler)
                    {
                        SetState(CStateMachine.DockState.working);
                    }
                }
            }
        }

        /// <summary>
        /// Sleeps 20 ms per loop while watching for a state change. It returns false as soon as the
        /// state differs from curStatehandler and true when the wait ends. The counter steps by
        /// two, so CountTimes 25 runs i = 0, 2, ..., 24, which is 13 sleeps or about 260 ms.
        /// </summary>
        bool Delay_function(int localCountTimes, CStateMachine.DockState curStatehandler)
        {
            for (int i = 0; i < localCountTimes; i++, i++)
            {
                if (Statehandler_StateChanged(in curStatehandler))
                {
                    Console.WriteLine("[INFO] state change in Delay_function");
                    return false;
                }
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Returns true when the state differs, the opposite sense of the base
        /// Statehandler_StateCheck, and logs both states.
        /// </summary>
        bool Statehandler_StateChanged(in CStateMachine.DockState stateHand)
        {
            if (stateHand != statehandler)
            {
                Console.WriteLine("[INFO] statehandler Changed");
                Console.WriteLine("[INFO] OriginalState:" + stateHand.ToString() +
                                " ChangeToState:" + statehandler.ToString());
                return true;
            }
            return false;
        }


        /// <summary>
        /// Appends one line to the IP record file, creating the file if it does not exist.
        /// </summary>
        public static void SetCableDockIPRecord(string setStr)
        {
            using (StreamWriter writer = new StreamWriter(SetupIni.IPRecordfilepath, true))
            {
                writer.WriteLine(setStr);
                writer.Close();
            }
        }
        /// <summary>
        /// The "u" format gives "yyyy-MM-dd HH:mm:ssZ"; removing the separators and the Z leaves a
        /// 14-digit yyyyMMddHHmmss stamp, computed once when the type is first used.
        /// </summary>
        static private string timeStamp = DateTime.Now.ToString("u").Replace(":", "").Replace(" ", "").Replace("-", "").Replace("Z", "");

        private static void AddText(FileStream fs, string value)
        {
            // GetBytes returns only the text's bytes, so the byte-order mark enabled by
            // UTF8Encoding(true) is not written here.
            byte[] info = new UTF8Encoding(true).GetBytes(value);
            fs.Write(info, 0, info.Length);
        }


        void DockStateMachine_close()
        {
            // Logs on every 10 ms pass for as long as the state stays close.
            Console.WriteLine("close state ");
        }

        /// <summary>
        /// Stops the server once, then hands over to the delay step with its counter starting from
        /// zero.
        /// </summary>
        void DockStateMachine_stop()/*Delay_Ctrl*/
        {
            mSTCtrlDock.StopServer();
            Counter_stopDelay = 0;
            SetState(CStateMachine.DockState.stop | CStateMachine.DockState.Stop_Delay);
        }

        void DockStateMachine_stopDelay() /*Delay_Ctrl*/
        {
            // mDCDelay 13 gives 13 * 1000 / 20 = 650 ticks, about 13 s.
            if (false == StateProcess_Delay_stop(CStateMachine.mDCDelay * 1000 / 20))
            {
                CStateMachine.DockState Cur_DockState = CStateMachine.DockState.stop | CStateMachine.DockState.Stop_Delay;

                // Same state-change check as in the server_connected step.
                bool IsState_Unchanged = Statehandler_StateCheck(in Cur_DockState);

                if (IsState_Unchanged == false)
                {
                    Console.WriteLine("State Changed");
                    Counter_serverconnected = 0;
                }
                return;
            }

            // Once the wait is over, the interface is marked available and the machine rests in
            // idle.
            mSTCtrlDock.mCtrlInterface.IsAviable = true;
            SetState(CStateMachine.DockState.idle);
        }

        /// <summary>
        /// Does nothing, so the loop keeps sleeping 10 ms per pass while working.
        /// </summary>
        void DockStateMachine_working()
        {

        }

        void DockStateMachine_idle()
        {
            // Adds to the loop's 10 ms sleep, so each idle pass takes about 30 ms.
            Thread.Sleep(20);
        }

        /// <summary>
        /// Ends a failed connection attempt without retrying: it frees the interface and goes idle.
        /// </summary>
        void DockStateMachine_connecting_USBServerFail()
        {
            mSTCtrlDock.mCtrlInterface.IsAviable = true;
            SetState(CStateMachine.DockState.idle);
        }


        /// <summary>
        /// Does one 20 ms tick per call. It returns false while counting and true once CountTimes
        /// ticks have passed, clearing the counter for the next use.
        /// </summary>
        bool StateProcess_Delay_serverconnected(int CountTimes)/*Delay_Ctrl*/
        {
            if (Counter_serverconnected < CountTimes)
            {
                Thread.Sleep(20);
                Counter_serverconnected++;
                return false;
            }
            else
            {
                Counter_serverconnected = 0;
                return true;
            }
        }

        /// <summary>
        /// Works the same way with Counter_stopDelay, which DockStateMachine_stop also clears
        /// before the wait.
        /// </summary>
        bool StateProcess_Delay_stop(int CountTimes)/*Delay_Ctrl*/
        {
            if (Counter_stopDelay < CountTimes)
            {
                Thread.Sleep(20);
                Counter_stopDelay++;
                return false;
            }
            else
            {
                Counter_stopDelay = 0;
                return true;
            }
        }

        /// <summary>
        /// Public version of the USBServerFail step, for callers on other threads.
        /// </summary>
        public void RecoverUSBServerFail()
        {
            Console.WriteLine("RecoverUSBServerFail");
            mSTCtrlDock.mCtrlInterface.IsAviable = true;
            SetState(CStateMachine.DockState.idle);
        }

    }
}
