namespace MLMsg
{
    /// <summary>
    /// Values exchanged with the background service through its INI file.
    /// </summary>
    public class CPipeMsg
    {
        /// <summary>
        /// The service's state; Unknown is read when the file holds none.
        /// </summary>
        public enum MLMSStatus
        {
            RUNG_NORM,
            NotOnly,
            NotFound_INI,
            fail_getRegErr,
            Unknown = 6
        }

        /// <summary>
        /// Command numbers written to CmdType. 0 means no command is pending, so none is 0.
        /// </summary>
        public enum MLPipeMsgType
        {
            DeviceDisableMic = 1,
            CheckNicPowerConfig,
            VirtualHubInit,
            SetSM768Quality
        }
    }

    public class CMSSrvState
    {
        public bool m_aviable;
        public bool m_ready;
        public CPipeMsg.MLMSStatus m_status;
    }

    public class CSM768Quality_Public
    {
        public int TopQulity;
    }
}
