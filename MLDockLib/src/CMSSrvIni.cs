namespace MLMSIIni
{
    /// <summary>
    /// Section and key names of the file shared with the background service.
    /// </summary>
    public static class CMSSrvIni
    {
        public const string Section_SrvCtrl = "SrvCtrl";
        public const string key_IsAviable = "IsAviable";
        public const string key_IsReady = "IsReady";
        public const string key_Status = "Status";
        public const string Section_AppCtrl = "AppCtrl";
        public const string Key_CmdType = "CmdType";
        public const string ini_SM768Public_sectionName = "SM768Public";
        public const string Key_TopQuality = "TopQuality";
    }
}
