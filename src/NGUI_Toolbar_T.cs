/*
 * Drives the in-stage item toolbar and the hint panel. Awake sizes the per-slot arrays to
 * UseItemBox and asks the hint view to prepare the page for the current stage. ItemBox and
 * UseItemBox are parallel arrays: an enabled ItemBox sprite is a held item, and the matching
 * UseItemBox frame shows its selection state, mirrored by ItemPushFlg and ItemUpFlg. Pickups fill
 * the first free slot, taps move a slot through its states and report them to GM_Base, and
 * HintDisp and HintUnDisp swap the hint view with the menu ad.
 */
using UnityEngine;

public class NGUI_Toolbar_T : MonoBehaviour {

    public UISprite[] UseItemBox;
    public UISprite[] ItemBox;
    public string[] SpriteName;
    public bool[] ItemPushFlg;
    public bool[] ItemUpFlg;

    Camera ui_camera;
    public GameObject MenuBtn;
    public GameObject BtnHint;

    [SerializeField]
    GameObject MenuCloseBtn;
    [SerializeField]
    GameObject BtnHintClose;
    [SerializeField]
    GameObject HintCollider;
    [SerializeField]
    AdWebViewHint hintview;

    /// <summary>
    /// Index of the last tapped slot, stored as text; empty means no slot has been tapped yet.
    /// </summary>
    string OldUseItemNo = string.Empty;
    // Use this for initialization
    void Awake()
    {
        ui_camera = GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<Camera>();
        
        // The ItemBox loops index these arrays and UseItemBox with the same i, so ItemBox must not
        // be longer than UseItemBox.
        SpriteName = new string[UseItemBox.Length];
        ItemPushFlg = new bool[UseItemBox.Length];
        ItemUpFlg = new bool[UseItemBox.Length];

        //ヒント表示
        //現在のシーンが[s1～s16]であるか判定する
        if (Application.loadedLevelName.Substring(0, 2) == "st")
        {
            // A scene named "st12" asks for hint 12; any other scene falls back to hint 1.
            int num = int.Parse(Application.loadedLevelName.Substring(2));
            // The hint view's own transform and the UI camera supply the screen position that
            // becomes the page's top offset.
            hintview.HintShow(num, hintview.transform, ui_camera);
        }
        else
        {
            hintview.HintShow(1, hintview.transform, ui_camera);
        }

        for (int i = 0; i < SpriteName.Length; i++)
        {
            SpriteName[i] = string.Empty;
        }
    }

    //アイテムを選択検査用
    public void UseItem(int No)
    {
        // Taps on an empty slot are ignored.
        if (!ItemBox[No].enabled)
            return;
        //間を入れるため
        if (OldUseItemNo == string.Empty)
        {
            //一番最初に試しに使用したものを
            OldUseItemNo = No.ToString();
        }
        else if (OldUseItemNo != No.ToString())
        {
            // Picking a different slot resets every slot to off before the new one is handled, so
            // at most one slot stays on; the very first tap skips this reset.
            for (int i = 0; i < UseItemBox.Length; i++)
            {
                UseItemBox[i].spriteName = "item_box_off";
                ItemPushFlg[i] = false;
                ItemUpFlg[i] = false;
            }

            OldUseItemNo = No.ToString();
        }

        // SpriteName keeps the sprite of the slot tapped last.
        SpriteName[No] = ItemBox[No].spriteName;
        // A slot cycles over three taps: the first marks it pushed and calls GimmicItemUse, the
        // second marks it up and displays the item, and the third turns it off and calls
        // GimmicItemUnUse.
        if (ItemPushFlg[No] == false)
        {
            AudioController.Play("ボタン");
            UseItemBox[No].spriteName = "item_box_on";
            ItemPushFlg[No] = true;
			GM_Base.Instance.GimmicItemUse (ItemBox[No].spriteName);
        }
        else
        {
            AudioController.Play("アイテムゲット");
            if (ItemUpFlg[No] == false)
            {
                //ここで現在使用しているアイテムが何かを教える
                UseItemBox[No].spriteName = "item_box_on";
                ItemUpFlg[No] = true;
			    NGUIManager.Instance.GimmicItemDisp(ItemBox[No].spriteName);
			    GM_Base.Instance.GimmicItemDisp (ItemBox[No].spriteName);
            }
            else
            {
                AudioController.Play("ボタン");
                UseItemBox[No].spriteName = "item_box_off";
                ItemPushFlg[No] = false;
                ItemUpFlg[No] = false;

				GM_Base.Instance.GimmicItemUnUse (ItemBox[No].spriteName);
            }
        }
    }

    public void GimmicItemUnDisp(string ItemBoxName)
    {
        // Only the first enabled slot holding that sprite is reset, and GM_Base is told once.
        for (int i = 0; i < ItemBox.Length; i++)
        {
            if (ItemBox[i].enabled)
            {
                if (ItemBox[i].spriteName == ItemBoxName)
                {
                    UseItemBox[i].spriteName = "item_box_off";
                    ItemPushFlg[i] = false;
                    ItemUpFlg[i] = false;
					GM_Base.Instance.GimmicItemUnDisp (ItemBoxName);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Places the item in the first empty slot without telling GM_Base or NGUIManager; when every
    /// slot is full, the item is not stored.
    /// </summary>
    public void FirstItemGet(string GetItemName)
    {
        for (int i = 0; i < ItemBox.Length; i++)
        {
            if (ItemBox[i].enabled == false)
            {
                ItemBox[i].spriteName = GetItemName;
                SpriteName[i] = GetItemName;
                ItemBox[i].enabled = true;
                ItemBox[i].MakePixelPerfect();
                break;
            }
        }
    }

    public void ItemGet(string GetItemName)
    {
        int no = 0;
        for (int i = 0; i < ItemBox.Length; i++)
        {
            if (ItemBox[i].enabled == false)
            {
                ItemBox[i].spriteName = GetItemName;
                SpriteName[i] = GetItemName;
                ItemBox[i].enabled = true;
                ItemBox[i].MakePixelPerfect();
				// Unlike FirstItemGet, this also records the item name on GM_Base and shows it
				// through NGUIManager.
				GM_Base.Instance.GimmicItemName=GetItemName;
				NGUIManager.Instance.GimmicItemDisp(GetItemName);
                break;
            }
        }
    }

    public void ItemDelete(string UseItemName)
    {
        for (int i = 0; i < ItemBox.Length; i++)
        {
            // Every matching slot is cleared, not only the first; the ItemBox sprite name stays in
            // place and is only hidden.
            if (ItemBox[i].spriteName == UseItemName)
            {
                SpriteName[i] = string.Empty;
                ItemBox[i].enabled = false;
                ItemPushFlg[i] = false;
                ItemUpFlg[i] = false;
                UseItemBox[i].spriteName = "item_box_off";
            }
        }
    }

    public void HintDisp()
    {
        MenuCloseBtn.SetActive(false);
        HintCollider.SetActive(true);
        // The web view appears only if it was initialised, but the collider, close button and ad
        // changes happen either way.
        hintview.SetVisibilityOn();

        Singleton<AdManager>.Instance.RectangleHide("メニュー");
    }

    public void HintUnDisp()
    {
        MenuCloseBtn.SetActive(true);
        HintCollider.SetActive(false);
        hintview.SetVisibilityOff();

        Singleton<AdManager>.Instance.RectangleShow("メニュー");
    }
}
