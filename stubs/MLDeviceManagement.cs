// Stand-in for MLDeviceManagement, which checks the virtual USB hub driver that the USB service
// installs. The driver counts as installed when the service stand-in's usbservice.ini says
// VirtualHub=1 (see MLUSBService.cs).
using MLMSIIni;

namespace MLDeviceManagement
{
    public class CMLDeviceManagement
    {
        public bool CheckMLHub()
        {
            return CIfINI.GetIniBool("Service", "VirtualHub", MLUSBService.CUSBService.StateFile);
        }
    }
}
