/*
 * Carries one command for the UI state machine or a dock's control queue: the target dock address,
 * the command kind, flags and optional data.
 */
namespace MLDockLib
{
    public class CUICmdMessage
    {
        public string DockIP;
        public string ID = null;
        public bool IsForce = false;
        public bool IsRequireOrder = true;
        public UICtrlCmd mUICtrlCmd;
        public CCmdPayload CmdData = null;

    }

    public class CCmdPayload
    {
        public string strdata;
        public bool boolingData;
        public int intData;
        
    }
}
