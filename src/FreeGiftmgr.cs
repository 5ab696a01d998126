/*
 * The daily online gift: it can run while today's gift is not yet taken.
 */

public class FreeGiftmgr
{
    static FreeGiftmgr _instance;

    public static FreeGiftmgr Instance()
    {
        if (_instance == null)
        {
            _instance = new FreeGiftmgr();
        }
        return _instance;
    }

    public bool isCanStart
    {
        get { return !new GameSettingManager().getHasget(); }
    }
}
