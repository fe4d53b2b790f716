using MLMsg;

namespace MLDockLib
{
    /// <summary>
    /// The SM768 image quality wanted by Setting.ini ([SMI] SMI_TopQulity).
    /// </summary>
    public class DockQuality
    {
        public int SMI_TopQulity = 83;

        public void getSMI_TopQulity()
        {
            SMI_TopQulity = MLMSIIni.CIfINI.GetIniInt("SMI", "SMI_TopQulity", SMI_TopQulity, SetupIni.Fullfilepath);
        }

        /// <summary>
        /// Puts the wanted quality into the value sent to the service.
        /// </summary>
        public void CheckImgQuality_tmp(CSM768Quality_Public In_Quality)
        {
            In_Quality.TopQulity = SMI_TopQulity;
        }
    }
}
