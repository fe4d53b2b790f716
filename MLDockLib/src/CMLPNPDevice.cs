/*
 * Tracks one plug-and-play device ID with connected and recovered flags; the device is waiting for
 * reset while its ID is set and it is connected but not yet recovered.
 */
namespace MLDockLib
{
    public class CMLPNPDevice
    {
        public string PNPDeviceID;
        public bool isConnected = false;
        public bool isRecovered = false;

        public CMLPNPDevice()
        { }
        /// <summary>
        /// A device created with an ID starts connected and not recovered, so isSMIWaitingReset
        /// stays true until SetRecovered is called.
        /// </summary>
        public CMLPNPDevice(string in_PNPID)
        {
            PNPDeviceID = in_PNPID;
            isConnected = true;
        }

        public void SetRecovered()
        {
            isConnected = true;
            isRecovered = true;
        }
        public void SetRemoved()
        {
            isConnected = false;
            isRecovered = false;
        }

        public bool isSMIWaitingReset()
        {
            return (PNPDeviceID != null &&
                     isConnected == true &&
                     isRecovered == false);

        }
    }
}
