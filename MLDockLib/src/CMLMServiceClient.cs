/*
 * Talks to a separate service through a shared ini file. The service publishes availability,
 * readiness and status keys, and this client writes a command number for the service to pick up.
 * SendControlCmd polls every 200 ms until the file exists, the service is on and ready, and no
 * command is pending, then writes the command; the public setters are thin wrappers around it. The
 * readers return the service state and the SM768 quality straight from the file.
 */
using System;
using System.Linq;

using MLMsg;     //CPipeMsg
using MLMSIIni;
using System.Threading;

namespace MLDockLib
{
    public class CMLMServiceClient
    {
        /// <summary>
        /// All instances and static methods share this one ini path.
        /// </summary>
        private static String ini_path = CIfINI.ini_path_MLMS_pipe;

        #region Properties
        public CPipeMsg.MLMSStatus mSrvStatus;
        #endregion


        #region Public -Method for Service control SM768 register

        public static void SendCmd(CPipeMsg.MLPipeMsgType in_cmd)
        {
            // Clears the ready flag before writing the command, so IsSeverReady reports false
            // until the flag is set true again, and a second command cannot follow at once.
            CIfINI.SetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsReady, false, ini_path);

            // Send command
            CIfINI.SetIniInt(CMSSrvIni.Section_AppCtrl, CMSSrvIni.Key_CmdType, (int)in_cmd, ini_path);
          
        }
        #endregion


        #region Method

        /// <summary>
        /// The number of 200 ms polls: 50 gives about 10 s before giving up.
        /// </summary>
        public static int setTimeOutCounter = 50;
        public bool SetSM768MicDisabled()
        {
            return SendControlCmd(setTimeOutCounter, CPipeMsg.MLPipeMsgType.DeviceDisableMic);
        }

        public bool CheckNicPowerConfig()
        {
            return SendControlCmd(setTimeOutCounter, CPipeMsg.MLPipeMsgType.CheckNicPowerConfig);
        }

        public bool ResetVirtualHub()
        {
            return SendControlCmd(setTimeOutCounter, CPipeMsg.MLPipeMsgType.VirtualHubInit);
        }

        private bool SendControlCmd(int TimeoutCounter, CPipeMsg.MLPipeMsgType tarPipeMsg)
        {
            int counter = 0;
            bool cmdStatus = false;
            // Example: with 50, the loop tries at most 50 times, and every pass sleeps 200 ms,
            // including the one that sends.
            while (counter++ < TimeoutCounter && cmdStatus == false)
            {
    
                // CheckIniFile also updates mSrvStatus, so after a timeout it holds the reason
                // from the last attempt.
                if (CheckIniFile() && IsSeverReady())
                {
                    SendCmd(tarPipeMsg);
                    cmdStatus = true;
                }
                Thread.Sleep(200);
            }

            if (cmdStatus == true)
            {
                Console.WriteLine("[INFO] Send " + tarPipeMsg.ToString() + " cmd to service ini!!");
            }
            else
            {
                Console.WriteLine("[WARN] Wait timeout for Service ini setting, Fail to send " + tarPipeMsg.ToString() + " to service");
            }

            return cmdStatus;
        }

        public bool CheckIniFile()
        {

            if (CIfINI.IsIniFileExist(ini_path))
            {
                if (IsServerOn())
                {
                    mSrvStatus = CPipeMsg.MLMSStatus.RUNG_NORM;
                    return true;
                }
                else
                {
                    mSrvStatus = CPipeMsg.MLMSStatus.NotOnly;
                }
            }
            else
            {
                mSrvStatus = CPipeMsg.MLMSStatus.NotFound_INI;
            }

            return false;
        }


        public bool IsServerOn()
        {
            return CIfINI.GetIniBool(CMSSrvIni.Section_SrvCtrl,CMSSrvIni.key_IsAviable, ini_path);

        }


        public bool IsSeverReady()
        {
            if (
                CIfINI.GetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsReady, ini_path)
                && 0 == CIfINI.GetIniInt(CMSSrvIni.Section_AppCtrl, CMSSrvIni.Key_CmdType, 1, ini_path)
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A missing status key reads as Unknown.
        /// </summary>
        public CMSSrvState GetServiceState()
        {

                CMSSrvState mCMSSrvState = new CMSSrvState
                {   // Read from service state ini

                    m_aviable = CIfINI.GetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsAviable, ini_path),
                    m_ready = CIfINI.GetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsReady, ini_path),
                    m_status = (CPipeMsg.MLMSStatus)CIfINI.GetIniInt(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_Status, (int)CPipeMsg.MLMSStatus.Unknown, ini_path)

                };

                return mCMSSrvState;
            }
        #endregion

        #region Public -Method for Service control SM768 register

        public void SetSMI768Quality(CSM768Quality_Public in_Quality)
        {
            // The value is written at once, before the service is ready; only the notifying
            // command waits, and its result is not returned.
            CIfINI.SetIniInt(CMSSrvIni.ini_SM768Public_sectionName, CMSSrvIni.Key_TopQuality, in_Quality.TopQulity, ini_path);
            // The command waits, as the others do, until the service is ready and no command is
            // pending.
            SendControlCmd(setTimeOutCounter, CPipeMsg.MLPipeMsgType.SetSM768Quality);
        }

        public CSM768Quality_Public GetSMI768Quality()
        {
            CSM768Quality_Public mQuality = new CSM768Quality_Public();

            // 83 is used when the key is absent.
            mQuality.TopQulity = CIfINI.GetIniInt(CMSSrvIni.ini_SM768Public_sectionName, 
                                                                      CMSSrvIni.Key_TopQuality, 
                                                                      83,
                                                                      ini_path);
            return mQuality;
        }
        #endregion
    }
}
