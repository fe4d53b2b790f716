namespace MLDockLib
{
    /// <summary>
    /// Commands queued to the UI and dock state machines. DockForm sends Active and Sleep, which
    /// the state machines read as start and stop.
    /// </summary>
    public enum UICtrlCmd
    {
        start,
        stop,
        SetConfig,
        reboot,
        ScanByPing,
        ScanByUSBService,
        SM768_Recover,
        Active = start,
        Sleep = stop
    }
}
