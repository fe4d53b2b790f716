namespace MLDockLib
{
    /// <summary>
    /// Commands queued to the UI and dock state machines.
    /// </summary>
    public enum UICtrlCmd
    {
        start,
        stop,
        SetConfig,
        reboot,
        ScanByPing,
        ScanByUSBService,
        SM768_Recover
    }
}
