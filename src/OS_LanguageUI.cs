/*
 * Lets the player pick a language from a list of toggles and confirm it before it is used. Turning
 * a toggle on stores its code and opens the confirmation panel. OK passes the stored code to
 * OS_GameManage.Interface.setLanguage. NO and Back reset the toggles to
 * LocalizationManager.CurrentLanguage and hide the window, so an unconfirmed choice leaves no
 * trace. show needs the panels that init looks up, so init must run first.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OS_LanguageUI : GameWindow
{
    private GameObject catalogue;
    private GameObject really;

    private Toggle[] tgAry;
    private string[] languageAry;

    private string language = string.Empty;

    public OS_LanguageUI() { }

    //初始化
    public override void init()
    {
        // This order must match the order of the toggle children under Content, because toggle i
        // is paired with code i by its child index.
        languageAry = new string[12] { "CN", "TW", "EN", "JP", "KO", "DE", "FR", "RU", "SV", "PT", "ES", "TH" };
        tgAry = new Toggle[languageAry.Length];

        catalogue = transform.Find("Catalogue").gameObject;
        really = transform.Find("Really").gameObject;

        Transform contentTm = catalogue.transform.Find("Scroll View/Viewport/Content");
        for (int index = 0; index < languageAry.Length; index++)
        {
            // Declared inside the loop, so each listener captures its own code and not the last
            // one.
            string language = languageAry[index];
            Toggle tg = contentTm.GetChild(index).GetComponent<Toggle>();
            if (languageAry[index].Equals(LocalizationManager.CurrentLanguage))
            {
                // Set before the listener is added, so marking the current language does not open
                // the confirmation panel.
                tg.isOn = true;
            }
            tg.onValueChanged.AddListener(delegate(bool isOn) {
                if (isOn)
                {
                    onValueChanged_Language(language);
                }
            });
            tgAry[index] = tg;
        }

        Button btn_Ok = really.transform.Find("OK").GetComponent<Button>();
        btn_Ok.onClick.AddListener(btnCallBack_Ok);
        Button btn_no = really.transform.Find("NO").GetComponent<Button>();
        btn_no.onClick.AddListener(btnCallBack_no);

        Button btnBack = transform.Find("BackBtn").GetComponent<Button>();
        btnBack.onClick.AddListener(btnCallBack_Back);
    }

    private void onValueChanged_Language(string language)
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        this.language = language;
        really.SetActive(true);
    }

    private void btnCallBack_Ok()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        OS_GameManage.Interface.setLanguage(language);
        this.gameObject.SetActive(false);
    }

    private void btnCallBack_no()
    {
        btnCallBack_Back();
    }

    private void btnCallBack_Back()
    {
        for (int index = 0; index < languageAry.Length; index++)
        {
            if (languageAry[index].Equals(LocalizationManager.CurrentLanguage))
            {
                if (!tgAry[index].isOn) { tgAry[index].isOn = true; }
            }
            else
            {
                // Turning a toggle off calls its listener with false, which the listener ignores.
                tgAry[index].isOn = false;
            }
        }
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        this.gameObject.SetActive(false);
    }

    public void show()
    {
        catalogue.SetActive(true);
        really.SetActive(false);
        this.gameObject.SetActive(true);
    }
}
