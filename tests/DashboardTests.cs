using System.Windows.Forms;
using MediaServerCenter;
using Xunit;
using static Tests.TestEnv;

namespace Tests
{
    /// <summary>
    /// The dashboard's jobs, each on a DockForm driven as its user drives it.
    /// </summary>
    public class DashboardTests
    {
        [Fact]
        public void StartConnectsTheDockAndStopDisconnectsIt()
        {
            Setup("Scan/net100M=1");
            Dock("127.0.0.2", "70:B3:D5:53:00:02");
            DockForm form = OpenDashboard();
            try
            {
                form.AddDockListitem(form.mDockManagement.AddDockHandlerToList("127.0.0.2"));
                Select(form, "127.0.0.2");
                Button action = RowButton(form, 0);
                Assert.True(WaitFor(() => Row(form, "127.0.0.2")[3] == "Ready" && action.Text == "Start"));

                action.PerformClick();
                Assert.True(WaitFor(() => Row(form, "127.0.0.2")[3] == "Online" && action.Text == "Stop" && action.Enabled));
                Assert.Equal("127.0.0.2", Servers("Connected"));
                // net100M asks for U2: the dock's U3 is changed and the dock rebooted.
                Assert.Equal("U2", DockValue("127.0.0.2", "USBV"));
                Assert.Equal("1", DockValue("127.0.0.2", "REBOOTS"));

                action.PerformClick();
                Assert.True(WaitFor(() => action.Text == "Start" && action.Enabled, 40000));
                Assert.Equal("", Servers("Connected"));
                Assert.Equal("127.0.0.2", Servers("Registered"));
            }
            finally
            {
                CloseDashboard(form);
            }
        }
    }
}
