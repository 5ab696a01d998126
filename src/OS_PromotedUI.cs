/*
 * Shows a level-passed message for a given level. When onAnimtionEnd is called, it hands that
 * level back through the stored callback.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class OS_PromotedUI : GameWindow
{
    private Text promotedText;
    private Localize localize;
    private System.Action<int> actionCallBack;

    private int level;
    public OS_PromotedUI() { }

    //初始化
    public override void init()
    {
        promotedText = transform.Find("Text").GetComponent<Text>();
        localize = transform.Find("Text").GetComponent<Localize>();
    }

    public void showPromoted(int level, System.Action<int> callBack)
    {
        this.level = level;
        this.actionCallBack = callBack;
        this.gameObject.SetActive(true);

        localize.SetTerm("Battle_LevelPass", null);

        // The text set by the Battle_LevelPass term is used as a format string, so its {0}
        // placeholder receives the level.
        promotedText.text = string.Format(promotedText.text, level);
    }

    public void onAnimtionEnd()
    {
        // Without a callback, the window stays open here.
        if (actionCallBack != null)
        {
            actionCallBack.Invoke(level);
            this.gameObject.SetActive(false);
        }
    }
}
