using System.Net.NetworkInformation;
using System.Management;


using MLMSIIni;
using MLNetwork;
using MLUSBService;
using MLDockCtrl;


using Status = MLUSBService.CUSBServerInfo.USBServiceStatus;

namespace MLDockLib
{
}
