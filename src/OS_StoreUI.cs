/*
 * Runs the skin store window. The window builds one page per shop category on its first show, with
 * one item per skin in that category, and uses a page indicator dot for each page. Gems can buy a
 * random skin from the current page, where a highlight runs across the items before one is chosen,
 * and a rewarded video gives gems. Winning a skin hands the item's data back to the window, which
 * opens either an unlock window or a gift window, and refreshes every item when the unlock window
 * reports the chosen skin. The window's Update drives the icon spin and the page snapping each
 * frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

public class OS_StoreUI : GameWindow
{
    /// <summary>
    /// Kept false while the pages are built so that setting the item toggles during setup plays no
    /// click sound; items read it before playing one.
    /// </summary>
    public static bool playButtonClip = false;

    private Animation anim;
    private GameObject scrollGo;
    private RectTransform content;
    private GameObject pagingPrefab;
    private GameObject mask;
    private GameObject payFailed;
    private Text randomPrice;
    private Transform dotParent;
    private GameObject dotPrefab;
    private I2.Loc.Localize failedText;
    private RectTransform titleRtm;
    private GameObject moveObj;


    /// <summary>
    /// While true, the mask blocks input and the back and random buttons do nothing; the setter
    /// keeps the mask in step with the flag.
    /// </summary>
    private bool isRandomIng
    {
        get { return _isRandomIng; }
        set { _isRandomIng = value;mask.SetActive(_isRandomIng); }
    }

    /// <summary>
    /// The setter shows the current page's random price and turns on only the matching dot, so dots
    /// must exist before the first assignment.
    /// </summary>
    private int pagingIndex
    {
        get { return _pagingIndex; }
        set
        {
            _pagingIndex = value;
            randomPrice.text = storePagingAry[pagingIndex].randomPrice + string.Empty;
            for (int i = 0; i < dots.Length; i++)
            {
                dots[i].SetActive(i == _pagingIndex);
            }
        }
    }

    private PageView pageView;
    private StorePaging[] storePagingAry;
    private GameObject[] dots;

    private bool _isRandomIng;
    private int _pagingIndex;

    /// <summary>
    /// Moves the title down 15 units for full-screen displays; it runs once, on the first show.
    /// </summary>
    private void onFullScreenAdaptation()
    {
        Vector2 anchoredPosition = titleRtm.anchoredPosition;
        anchoredPosition.y = anchoredPosition.y-15;
        titleRtm.anchoredPosition = anchoredPosition;
    }

    /// <summary>
    /// Looks up child objects by fixed paths and wires the buttons; the first child of the content
    /// and of the dots holder are kept as templates for cloning.
    /// </summary>
    public override void init()
    {
        anim = transform.GetComponent<Animation>();
        scrollGo = transform.Find("Scroll View").gameObject;
        content = scrollGo.transform.Find("Viewport/Content") as RectTransform;


        pagingPrefab = content.GetChild(0).gameObject;

        mask = transform.Find("Mask").gameObject;
        payFailed = transform.Find("Failed").gameObject;
        randomPrice = transform.Find("Down/Btn/price").GetComponent<Text>();
        moveObj = transform.Find("Down/Move").gameObject;

        dotParent = scrollGo.transform.Find("Dots");
        dotPrefab = dotParent.GetChild(0).gameObject;

        failedText = payFailed.GetComponent<I2.Loc.Localize>();
        titleRtm = transform.Find("Store") as RectTransform;

        Button moveBtn = moveObj.GetComponent<Button>();
        moveBtn.onClick.AddListener(btnCallBack_Move);

        Button backBtn = transform.Find("BackBtn").GetComponent<Button>();
        backBtn.onClick.AddListener(btnCallBack_Back);

        Button randomBtn = transform.Find("Down/Btn").GetComponent<Button>();
        randomBtn.onClick.AddListener(btnCallBack_RandomUnlock);

    }

    /// <summary>
    /// The first call builds all pages and dots; later calls only refresh item states against the
    /// skin in use.
    /// </summary>
    public void show()
    {
        playButtonClip = false;
        // The page count comes from the size of the ShopSortData table.
        if (storePagingAry == null)
        {

            storePagingAry = new StorePaging[DataManage.Manage.getTable<ShopSortData>().table.Count];


            // Extra layout tweak for an exact 1536x2048 screen: wider grid spacing and a raised
            // hint text.
            if (Screen.width == 1536&& Screen.height == 2048)
            {
                GridLayoutGroup gridLayoutGroup = pagingPrefab.GetComponent<GridLayoutGroup>();
                gridLayoutGroup.spacing = new Vector2(40, 20);

                RectTransform textTf = transform.Find("Down/Text") as RectTransform;
                textTf.anchoredPosition = new Vector2(0, 60);

            }
            RectTransform prefabRtm = pagingPrefab.GetComponent<RectTransform>();
            RectTransform rtf = transform as RectTransform;
            // Each page is set to the window's width before cloning so every copy fills one screen
            // of the scroll view, which is what the page snap positions in PageView assume.
            prefabRtm.sizeDelta = new Vector2(rtf.rect.size.x, prefabRtm.sizeDelta.y);
            // The template itself becomes page one and gets its StorePaging added here, so clones
            // made from it afterwards already carry the component.
            for (int i = 1; i <= storePagingAry.Length; i++)
            {
                GameObject go = null;
                if (i == 1)
                {
                    go = pagingPrefab;
                    go.AddComponent<StorePaging>();
                }
                else
                {
                    go = Instantiate(pagingPrefab);
                    go.transform.SetParent(content, false);
                }
                storePagingAry[i - 1] = go.GetComponent<StorePaging>();
            }

            dots = new GameObject[storePagingAry.Length];

            for (int i = 0; i < storePagingAry.Length; i++)
            {

                // Category ids are looked up as i + 1, so the table is expected to hold ids 1 to
                // the page count.
                ShopSortData shopSortData = DataManage.Manage.getTable<ShopSortData>().getData(i + 1);
                storePagingAry[i].init(shopSortData, onBuySkinCallBack);


                GameObject go = null;
                if (i == 0)
                {
                    go = dotPrefab;
                }
                else
                {
                    go = Instantiate(dotPrefab);
                    go.transform.SetParent(dotParent, false);
                }
                // The dot's first child is the highlighted part that the page index setter
                // toggles.
                dots[i] = go.transform.GetChild(0).gameObject;
            }

            // PageView reports page changes through the callback, which moves the price and dot
            // display to the new page.
            pageView = scrollGo.AddComponent<PageView>();

            pageView.init((index) =>
            {
                pagingIndex = index;
            });
            // Setting 0 here shows the first page's price and dot; PageView's own index also
            // starts at 0, so it reports no change until the page moves.
            pagingIndex = 0;

            if (BaseManage<FullScreenAdaptation>.Manage.isFullScreen)
            {
                onFullScreenAdaptation();
            }
        }
        else
        {
            // Reapplies the equipped skin to every item, picking up skins gained while the store
            // was hidden.
            onLockTheSkin(OS_User.Manage._useSkin);
        }

        // Item toggles may click from here on.
        playButtonClip = true;

        payFailed.SetActive(false);
        gameObject.SetActive(true);
        AdMgr.Instance.HideBannerAd();
    }

    /// <summary>
    /// Spends the current page's random price and starts the roll; with too few gems it shows the
    /// failure hint instead.
    /// </summary>
    public void btnCallBack_RandomUnlock()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);

        // A second press during a roll is ignored.
        if (isRandomIng)
        {
            return;
        }

        if (storePagingAry[pagingIndex].randomPrice > OS_GemManage.Instance.PlayerGem)
        {
            onBuyFailed();
        }
        else
        {
            // Gems are taken before the roll starts; isRandomIng then shows the mask for the whole
            // roll.
            OS_GemManage.Instance.onGemChange(-storePagingAry[pagingIndex].randomPrice,new Vector2(0,0));
            isRandomIng = true;
            storePagingAry[pagingIndex].randomSkin(() =>
            {
                // The won skin's window closes the store with the mask on; its return clears it.
                _isRandomIng = false;
            });
        }


    }


    /// <summary>
    /// Called by an item when the roll lands on it; the item's resource is the skin id.
    /// </summary>
    private void onBuySkinCallBack(ShopData itemData)
    {
        //itemData.resource 解锁的皮肤
        bool isHave = false;
        // Ownership is a linear search of the user's skin list.
        for (int i = 0; i < OS_User.Manage.UserSkinArray.Length; i++)
        {
            if (OS_User.Manage.UserSkinArray[i].Equals(itemData.resource))
            {
                isHave = true;
                break;
            }
        }

        // An already owned skin is paid out as gems through the gift window instead of being
        // unlocked again.
        if (isHave)
        {
            mask.SetActive(true);
            playFinishAnimation(anim, "Store", ()=> {

                // Registers what to do when the player returns to the store: hide the mask and
                // failure text and show the window again.
                WindowManage.Manage.addPreviousLayer(()=> {
                    mask.SetActive(false);
                    payFailed.SetActive(false);
                    gameObject.SetActive(true);
                });


                // Half the item price, or 200 when the price is -1; for example a price of 300
                // gives (int)(300 * 0.5f) = 150.
                int num =(int)(itemData.ItemPrice == -1 ? 200 : itemData.ItemPrice*0.5f);

                WindowManage.Manage.createWindow<OS_ShowGiftUI>(WindowID.OS_ShowGiftUI, (showGiftUI) => {
                    showGiftUI.show(num, true);
                });

                gameObject.SetActive(false);

            });

        }
        else
        {
            // A new skin is added to the user before the unlock window opens, so the later refresh
            // finds it owned.
            OS_User.Manage.addSkin(itemData.resource);
            lockTheSkin(itemData.resource);
        }
    }

    /// <summary>
    /// Plays the store's closing animation with input masked, then opens the unlock window for the
    /// skin and hides the store.
    /// </summary>
    private void lockTheSkin(int skinId)
    {
        mask.SetActive(true);

        playFinishAnimation(anim, "Store", () => {

            WindowManage.Manage.addPreviousLayer(() => {
                mask.SetActive(false);
                payFailed.SetActive(false);
                gameObject.SetActive(true);
            });

            WindowManage.Manage.createWindow<OS_SkinUnlockUI>(WindowID.OS_SkinUnlockUI,(unlockManage)=> {
                // The unlock window calls onLockTheSkin with a skin id, which refreshes all pages.
                unlockManage.show(skinId, string.Empty, onLockTheSkin);
            });
            gameObject.SetActive(false);

        });
    }

    /// <summary>
    /// isBuy true selects the not-enough-gems text, false the no-ads text; the failure animation
    /// shows it.
    /// </summary>
    private void onBuyFailed(bool isBuy = true)
    {
        if (isBuy)
        {
            failedText.SetTerm("Store_Hint");
        }
        else
        {
            failedText.SetTerm("Store_Noads");
        }
        anim.Play("failedAnimation");
    }

    /// <summary>
    /// Passes the skin id to every page so each item updates its lock state and which toggle is on.
    /// </summary>
    private void onLockTheSkin(int skinId)
    {
        for (int i = 0; i < storePagingAry.Length; i++)
        {
            storePagingAry[i].upDateItemState(skinId);
        }
    }

    /// <summary>
    /// Closing is ignored during a roll; otherwise it animates out, returns to the previous window
    /// and restores the banner ad.
    /// </summary>
    public void btnCallBack_Back()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);

        if (!isRandomIng)
        {
            playFinishAnimation(anim, "Store", () =>
            {
                WindowManage.Manage.onReturnToThePreviousLayer();
                gameObject.SetActive(false);
                AdMgr.Instance.ShowBannerAd();
            });
        }
    }

    /// <summary>
    /// Plays a rewarded video only when one is loaded; otherwise the no-ads message is shown.
    /// </summary>
    public void btnCallBack_Move()
    {
        if (SingleClass<OS_GameManage>.Interface.IsRewardVideoAdLoaded)
        {
            AdMgr.Instance.ShowRewardVideoAd(watchMoveResult);
        }
        else
        {
            onBuyFailed(false);
        }
    }

    /// <summary>
    /// The ad callback reports success as the string "True"; only then are 50 gems granted.
    /// </summary>
    private void watchMoveResult(string result)
    {
        if (result.Equals("True"))
        {
            GA_Ctrl.RewardCount("SkinVideoWatch");
            OS_GemManage.Instance.onGemChange(50, new Vector2(108, 365));
        }
    }

    /// <summary>
    /// Spins the equipped icon on every page and advances the page snap each frame.
    /// </summary>
    void Update()
    {
        for (int i = 0; i < storePagingAry.Length; i++)
        {
            storePagingAry[i].rotateItem();
        }

        pageView.doMove();

    }
}

/// <summary>
/// Holds one page of store items and runs the random roll that picks one of them.
/// </summary>
public class StorePaging : MonoBehaviour
{
    public int randomPrice
    {
        get { return _randomPrice; }
    }

    private StoreItem[] itemArray;


    private int _randomPrice;

    /// <summary>
    /// The first child is the item template: it gets a StoreItem and becomes item 0, and clones of
    /// it fill the rest, one per id in the category's item list.
    /// </summary>
    public void init(ShopSortData sortData, Action<ShopData> onBuySkinCallBack)
    {
        GameObject prefab = transform.GetChild(0).gameObject;
        prefab.AddComponent<StoreItem>();

        // The category's random price, read by the store for the price label and the gem check.
        _randomPrice = sortData.randomprice;

        itemArray = new StoreItem[sortData.ItemAry.Length];



        for (int i = 0; i < itemArray.Length; i++)
        {
            GameObject go = null;
            StoreItem storeItem = null;
            if (i == 0)
            {
                go = prefab;
            }
            else
            {
                go = Instantiate(prefab);
                go.transform.SetParent(this.transform, false);
            }
            storeItem = go.GetComponent<StoreItem>();


            ShopData itemData = DataManage.Manage.getTable<ShopData>().getData(sortData.ItemAry[i]);

            storeItem.init(itemData, onBuySkinCallBack);

            itemArray[i] = storeItem;
        }
    }

    public void upDateItemState(int skinId)
    {
        for (int i = 0; i < itemArray.Length; i++)
        {
            itemArray[i].upDateState(skinId);
            itemArray[i].setLabel();
        }
    }

    public void randomSkin(Action randomCallBack)
    {
        StartCoroutine(doRandomSkin(randomCallBack));
    }
    /// <summary>
    /// Moves a highlight over 15 items chosen in advance; the last one is the win. The first 11
    /// steps wait 0.1 s and the last four wait 0.3, 0.5, 0.7 and 0.9 s, about 3.5 s in total, so
    /// the roll slows down before it stops.
    /// </summary>
    public IEnumerator doRandomSkin(Action randomCallBack)
    {
        int count = 15;
        float intervalTime = 0.1f;
        int[] indexAry = new int[count];
        indexAry = getIntAry(ref indexAry, 0);
        for (int i = 0; i < count; i++)
        {

            int index = indexAry[i];

            SoundManager.Manage.playEffectById((int)SoundClip.RandomTurn);

            itemArray[index].showChecked();

            if (i >= count - 4)
            {
                intervalTime += 0.2f;
            }

            yield return new WaitForSeconds(intervalTime);

            // The win is reported after the last wait and before its highlight is cleared.
            if (i == count - 1)
            {
                itemArray[index].getTheSkin();
            }

            itemArray[index].hideChecked();

        }
        // The callback runs once the highlight is gone, after the win has been handed on.
        if (randomCallBack != null)
        {
            randomCallBack.Invoke();
        }
    }

    /// <summary>
    /// Fills the array with random item indices, recursing once per slot and redrawing on a clash.
    /// No index repeats the one before it, and the final slot must be an item whose isPitchOn is
    /// set, so only such items can be won. The retries end only if the page has at least two items
    /// and one of them has isPitchOn set.
    /// </summary>
    private int[] getIntAry(ref int[] intAry, int aryIndex)
    {
        int ran = Random.Range(0, itemArray.Length);

        if (aryIndex != 0)
        {
            if (intAry[aryIndex - 1] == ran)
            {
                return getIntAry(ref intAry, aryIndex);
            }
            else if (aryIndex == intAry.Length - 1 && !itemArray[ran].isPitchOn)
            {
                return getIntAry(ref intAry, aryIndex);
            }
        }
        intAry[aryIndex] = ran;
        aryIndex++;
        if (aryIndex == intAry.Length)
        {
            return intAry;
        }
        else
        {
            return getIntAry(ref intAry, aryIndex);
        }
    }


    public void rotateItem()
    {
        for (int i = 0; i < itemArray.Length; i++)
        {
            itemArray[i].rotateItem();
        }
    }

}


/// <summary>
/// One skin slot: it shows the locked or unlocked look, a toggle for equipping, and a highlight
/// used by the roll.
/// </summary>
public class StoreItem : MonoBehaviour
{
    /// <summary>
    /// Taken from the item's isRandom data; the roll only ends on items where this is true.
    /// </summary>
    public bool isPitchOn {
        get { return _isPitchOn; }
    }

    private GameObject checkedGo;
    private GameObject unlock;
    private GameObject notUnlock;
    private Transform iconTm;

    private Toggle ballTg;
    private GameObject graphic;

    /// <summary>
    /// The setter switches between the locked and unlocked views. Equip also makes this skin the
    /// user's skin in use, firing the skin change event and analytics only if it differs from the
    /// current one.
    /// </summary>
    private StoreItemState State
    {
        get { return _state; }
        set
        {
            switch (value)
            {
                case StoreItemState.Equip:
                    notUnlock.SetActive(false);
                    unlock.SetActive(true);
                    if (!OS_User.Manage._useSkin.Equals(data.resource))
                    {
                        BaseManage<EventManage>.Manage.InvokeEvent(EventKey.PlayChangeSkin, data.resource);
                        OS_User.Manage._useSkin = data.resource;
                        GA_Ctrl.click_SkinUse(data.resource + string.Empty);
                    }
                    break;
                case StoreItemState.NotUnlock:
                    notUnlock.SetActive(true);
                    unlock.SetActive(false);
                    break;
                case StoreItemState.Unlock:
                    notUnlock.SetActive(false);
                    unlock.SetActive(true);
                    break;
            }
            _state = value;

        }
    }

    private StoreItemState _state;
    private ShopData data;
    private Action<ShopData> onBuySkinCallBack;
    private Text labeltext;
    private I2.Loc.Localize localize;

    enum StoreItemState
    {
        NotUnlock = 1,
        Unlock = 2,
        Equip = 3,
    }
    private bool _isPitchOn = true;

    /// <summary>
    /// Finds child objects by fixed paths, loads the icon sprite by resource id into both the
    /// unlocked and locked views, and sets the label. Every item starts as NotUnlock and is then
    /// brought up to date against the skin in use.
    /// </summary>
    public void init(ShopData data,Action<ShopData> onBuySkinCallBack)
    {
        checkedGo = transform.Find("Checked").gameObject;
        unlock = transform.Find("Unlock").gameObject;
        notUnlock = transform.Find("NotUnlock").gameObject;
        iconTm = transform.Find("Unlock/Icon");

        ballTg = transform.Find("Unlock/BallTg").GetComponent<Toggle>();
        graphic = ballTg.transform.GetChild(0).gameObject;
        ballTg.gameObject.SetActive(true);

        ballTg.onValueChanged.AddListener(onValueChanged_tg);

        Image icon = iconTm.GetComponent<Image>();
        icon.sprite = Resources.Load<Sprite>(string.Format("Ball/Sprite/OS_Ball_{0:D}", data.resource));
        icon.SetNativeSize();

        

        Image notIcon = notUnlock.transform.GetChild(0).GetComponent<Image>();
        notIcon.sprite = icon.sprite;
        notIcon.SetNativeSize();

        labeltext = notUnlock.transform.GetChild(1).GetComponent<Text>();
        localize = notUnlock.transform.GetChild(1).GetComponent<I2.Loc.Localize>();
        localize.gameObject.SetActive(false);
        if (!string.IsNullOrEmpty(data.localization))
        {
            labeltext.gameObject.SetActive(true);
            localize.SetTerm(data.localization);

            // Translations may hold a literal backslash-n, which is turned into a real line break.
            if (labeltext.text.Contains("\\n"))
            {
                labeltext.text = labeltext.text.Replace("\\n", "\n");
            }
        }

        this.data = data;
        this.onBuySkinCallBack = onBuySkinCallBack;

        _isPitchOn = data.isRandom;

        State = StoreItemState.NotUnlock;
        upDateState(OS_User.Manage._useSkin);

    }


    /// <summary>
    /// Repeats the label setup from init, so a refreshed item shows its term again.
    /// </summary>
    public void setLabel()
    {

        if (!string.IsNullOrEmpty(data.localization))
        {
            labeltext.gameObject.SetActive(true);
            localize.SetTerm(data.localization);
            if (labeltext.text.Contains("\\n"))
            {
                labeltext.text = labeltext.text.Replace("\\n", "\n");
            }
        }
        
    }


    /// <summary>
    /// On marks the item equipped; off puts it back to unlocked. The click sound only plays after
    /// the store has finished building.
    /// </summary>
    private void onValueChanged_tg(bool isOn)
    {
        graphic.SetActive(isOn);

        if (isOn)
        {
            if (OS_StoreUI.playButtonClip)
            {
                SoundManager.Manage.playEffectById((int)SoundClip.Button);
            }
            State = StoreItemState.Equip;
        }
        else
        {
            State = StoreItemState.Unlock;
        }
    }

    /// <summary>
    /// Hands this item's data to the store's win handler; the roll calls it for its final pick.
    /// </summary>
    public void getTheSkin()
    {
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        if (onBuySkinCallBack != null)
        {
            onBuySkinCallBack.Invoke(data);
        }
    }

    /// <summary>
    /// Only locked items check ownership again, so an item never goes back to locked once unlocked.
    /// Owned items then set their toggle from whether skinId matches. The handler is called
    /// directly as well, because setting a toggle to the value it already has raises no change
    /// event.
    /// </summary>
    public void upDateState(int skinId)
    {

        if (State.Equals(StoreItemState.NotUnlock))
        {
            bool isHave = false;
            for (int i = 0; i < OS_User.Manage.UserSkinArray.Length; i++)
            {
                if (OS_User.Manage.UserSkinArray[i].Equals(data.resource))
                {
                    isHave = true;
                    break;
                }
            }
            

            if (isHave)
            {
                State = StoreItemState.Unlock;
            }
            else
            {
                State = StoreItemState.NotUnlock;
            }

        }

        if (!State.Equals(StoreItemState.NotUnlock))
        {
            bool isOn = skinId.Equals(data.resource);
            ballTg.isOn = isOn;
            onValueChanged_tg(isOn);
        }


    }

    /// <summary>
    /// The equipped icon spins about its z axis at 60 degrees per second.
    /// </summary>
    public void rotateItem()
    {
        if (State.Equals(StoreItemState.Equip))
        {
            Vector3 angle = iconTm.eulerAngles;
            angle.z += Time.deltaTime * 60;
            iconTm.eulerAngles = angle;
        }
    }



    public void showChecked()
    {
        checkedGo.SetActive(true);
    }

    public void hideChecked()
    {
        checkedGo.SetActive(false);
    }


}

/// <summary>
/// Snaps a horizontal scroll view to whole pages after a drag or an arrow press and shows the left
/// and right arrows only where a further page exists.
/// </summary>
public class PageView : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{

    private ScrollRect rect; //ScrollRect
    /// <summary>
    /// Normalized scroll position of each page; for four pages: 0, 1/3, 2/3, 1.
    /// </summary>
    private List<float> posList = new List<float>();  //求出每页的首位适配坐标

    private bool stopMove = true;
    private float smoothing = 1f; //滑动速度

    private float startTime;

    private float startDragHorizontal;

    private GameObject leftGo;
    private GameObject rightGo;
    private bool _btnShow;
    private float targetHorizontal;
    private bool _isDrag;
    private int _currentPageIndex;
    private float mouseDownX;
    private float pointDownTime;

    /// <summary>
    /// When shown, the left arrow hides on the first page and the right arrow on the last.
    /// </summary>
    private bool btnShow {
        get { return _btnShow; }
        set
        {
            _btnShow = value;
            if ( _btnShow)
            {
                leftGo.SetActive(currentPageIndex != 0);
                rightGo.SetActive(posList.Count - 1 != currentPageIndex);
            }else
            {
                leftGo.SetActive(false);
                rightGo.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Arrows are hidden while dragging and shown again when the drag ends.
    /// </summary>
    private bool isDrag
    {
        get { return _isDrag; }
        set
        {
            _isDrag = value;
            btnShow = !_isDrag;
        }
    }
    /// <summary>
    /// Setting the page also refreshes the arrows.
    /// </summary>
    private int currentPageIndex
    {
        get { return _currentPageIndex; }
        set {
            _currentPageIndex = value;
            btnShow = true ;
        }
    }

    private Action<int> onPageChanged;
    float sensitivity = 0.3f;
    /// <summary>
    /// The left arrow starts hidden because the view opens on page 0.
    /// </summary>
    public void init(Action<int> onPageChanged)
    {
        
        leftGo = transform.Find("Btns/Left").gameObject;
        leftGo.SetActive(false);
        Button btnLeft = leftGo.GetComponent<Button>();
        btnLeft.onClick.AddListener(() => { btnCallBack(-1); });

        rightGo = transform.Find("Btns/Right").gameObject;
        Button btnRight = rightGo.GetComponent<Button>();
        btnRight.onClick.AddListener(() => { btnCallBack(1); });



        this.onPageChanged = onPageChanged;
        rect = GetComponent<ScrollRect>();
        float width = GetComponent<RectTransform>().rect.width;
        // Content spans (pages - 1) viewport widths of scrolling, so page i sits at i / (pages -
        // 1); the first and last positions are added as exact 0 and 1.
        float contentWidth = (rect.content.transform.childCount - 1) * width;

        posList.Add(0);
        for (int i = 1; i < rect.content.transform.childCount - 1; i++)    //计算出每页的适配坐标位置
        {
            posList.Add(width * i / contentWidth );
        }
        posList.Add(1);
    }

    /// <summary>
    /// Arrow presses are ignored while a snap is moving. Otherwise the scroll jumps straight to the
    /// next page, clamped to the ends, with no easing.
    /// </summary>
    void btnCallBack(int value)
    {
        if (!stopMove)
        {
            return;
        }
        SoundManager.Manage.playEffectById((int)SoundClip.Button);
        int tmp = currentPageIndex + value;
        tmp = Mathf.Clamp(tmp, 0, posList.Count - 1);
        if(tmp != currentPageIndex)
        {
            rect.horizontalNormalizedPosition = posList[tmp];
            SetPageIndex(tmp);
        }

    }


    /// <summary>
    /// The press time is taken only when a new drag begins and is used later to detect a quick
    /// flick.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        
        if (!isDrag)
        {
            pointDownTime = Time.realtimeSinceStartup;
        }
        mouseDownX = Input.mousePosition.x;

        isDrag = true;
        startDragHorizontal = rect.horizontalNormalizedPosition;
    }

    /// <summary>
    /// Pushes the release position further along the drag direction by 30% of its travel, clamps it
    /// to 0..1, and picks the nearest page. For example, with pages at 0, 1/3, 2/3 and 1, a drag
    /// from 0.333 to 0.5 ends at 0.55 and snaps to page 2.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {


        float endHorizontal = rect.horizontalNormalizedPosition;

        endHorizontal = endHorizontal + (endHorizontal - startDragHorizontal) * sensitivity;

        endHorizontal = endHorizontal < 1 ? endHorizontal : 1;
        endHorizontal = endHorizontal > 0 ? endHorizontal : 0;



        //求取最小差值 求出最靠近的页数
        int tempIndex = 0;
        float offset = Mathf.Abs(posList[tempIndex] - endHorizontal);
        for (int i = 1; i < posList.Count; i++)
        {
            float tempOffset = Mathf.Abs(posList[i] - endHorizontal);
            if (tempOffset < offset)
            {
                tempIndex = i;
                offset = tempOffset;
            }
        }

        float dragTime =Time.realtimeSinceStartup - pointDownTime;
        float x= Input.mousePosition.x - mouseDownX;
        // A drag shorter than 0.2 s that moves the pointer more than 100 pixels counts as a flick
        // and shifts the choice one more page against the drag direction, so dragging right goes
        // back a page.
        if (dragTime < 0.2f && Mathf.Abs(x) > 100)
        {
            tempIndex += x > 0 ? -1 : 1;
            tempIndex = Mathf.Clamp(tempIndex, 0, posList.Count - 1);
        }

        SetPageIndex(tempIndex);
        targetHorizontal = posList[tempIndex];

        // Starts the snap toward the chosen page's position with a fresh timer.
        isDrag = false;
        startTime = 0;
        stopMove = false;
    }


    /// <summary>
    /// The callback fires only when the index really changes.
    /// </summary>
    void SetPageIndex(int index)
    {
        if(currentPageIndex != index)
        {
            currentPageIndex = index;
            if (onPageChanged != null) {
                onPageChanged.Invoke(index);
            }

        }
    }

    /// <summary>
    /// Called each frame by the store. It lerps toward the target using the elapsed time times
    /// smoothing, so with smoothing 1 the snap reaches the target after one second and then stops.
    /// </summary>
    public void doMove()
    {
        if (isDrag) {
            return;
        }

        if (!stopMove)
        {
            startTime += Time.deltaTime;
            float t = startTime * smoothing;
            rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition, targetHorizontal, t);
            if (t >= 1)
            {
                stopMove = true;
            }

        }


    }

}
