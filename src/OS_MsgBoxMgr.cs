/*
 * Short messages to the player, shown as a native toast.
 */

public class OS_MsgBoxMgr
{
    static OS_MsgBoxMgr _instance;

    public static OS_MsgBoxMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OS_MsgBoxMgr();
            }
            return _instance;
        }
    }

    public void ShowGemDialog(string text)
    {
        NativeConnect.Connect.showToast(text);
    }
}
