namespace MLDockLib
{
    /// <summary>
    /// Events raised by the state machines. DockForm reads the raised names under their UI
    /// names: a scan updates the dock list, and an added server or a USB server error updates the
    /// dock's status.
    /// </summary>
    public enum CStateMachineEvent
    {
        ScanDone = 0,
        DockListUpdate = ScanDone,
        DockStatusUpdate,
        AddServerDone = DockStatusUpdate,
        DockUSBServerErr = DockStatusUpdate,
        DockStart,
        DockIsStart = DockStart,
        DockStop,
        DockIsStop = DockStop
    }
}
