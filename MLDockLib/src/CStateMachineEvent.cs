namespace MLDockLib
{
    /// <summary>
    /// Events raised by the state machines. A scan updates DockForm's dock list, and an added
    /// server or a USB server error updates the dock's status.
    /// </summary>
    public enum CStateMachineEvent
    {
        ScanDone = 0,
        DockStatusUpdate,
        DockStart,
        DockStop
    }
}
