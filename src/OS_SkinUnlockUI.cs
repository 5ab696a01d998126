/*
 * Announces an unlocked skin and lets the player equip it or go back. show loads the skin's sprite
 * by index, optionally shows a localized hint term and stores the callback. Both buttons close
 * through closeUI, which after the animation returns to the previous window layer and passes
 * skinIndex to the callback before hiding. Equip raises PlayChangeSkin and saves the index as the
 * used skin. Back replaces skinIndex with the skin already in use, so either way the callback gets
 * the skin now equipped.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OS_SkinUnlockUI : GameWindow
{
    private Animation anim;
    private Transform guangTm;
    private Image icon;
    private Localize nextLocalize;
    private Text nextText;

    private System.Action<int> actionCallBack;

    private int skinIndex;
    public OS_SkinUnlockUI() { }

    //初始化
    public override void init()
    {
        anim = transform.GetComponent<Animation>();
        guangTm = transform.Find("guang");
        icon = transform.Find("Item/Icon").GetComponent<Image>();
        nextLocalize = transform.Find("nextGet").GetComponent<Localize>();
        nextText = transform.Find("nextGet").GetComponent<Text>();
        Button btnEquip = transform.Find("EquipBtn").GetComponent<Button>();
        btnEquip.onClick.AddListener(btnCallBack_Equip);
        Button btnBack = transform.Find("BackBtn").GetComponent<Button>();
        btnBack.onClick.AddListener(btnCallBack_Back);
    }

    public void show(int index, string message, System.Action<int> actionCallBack = null)
    {
        // With index 3, the path is Ball/Sprite/OS_Ball_3; the sprite must sit under a Resources
        // folder.
        icon.sprite = Resources.Load<Sprite>(string.Format("Ball/Sprite/OS_Ball_{0:D}", index));
        icon.SetNativeSize();
        this.actionCallBack = actionCallBack;

        skinIndex = index;

        if (string.IsNullOrEmpty(message))
        {
            nextLocalize.gameObject.SetActive(false);
        }
        else
        {
            nextLocalize.gameObject.SetActive(true);
            nextLocalize.SetTerm(message, null);
            // Turns literal backslash-n pairs in the localized text into real line breaks.
            nextText.text = nextText.text.Replace("\\n", "\n");
        }

        this.gameObject.SetActive(true);
    }

    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        skinIndex = OS_User.Manage._useSkin;
        closeUI();
    }

    public void btnCallBack_Equip()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayChangeSkin, skinIndex);
        OS_User.Manage._useSkin = skinIndex;
        closeUI();
    }

    private void closeUI()
    {
        playFinishAnimation(anim, "SkinUnlock", delegate ()
        {
            WindowManage.Manage.onReturnToThePreviousLayer();

            if (actionCallBack != null)
            {
                actionCallBack.Invoke(skinIndex);
            }

            gameObject.SetActive(false);
        }); 
    }

    private void Update()
    {
        // Spins guang every frame at a rate tied to the frame rate.
        guangTm.Rotate(-guangTm.forward);
    }
}
