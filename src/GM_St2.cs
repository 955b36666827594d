/*
 * Runs a stage in which two items are found and combined. Tapping BedFloor while the action item
 * "item_icon2" is selected removes the floor and makes Item0 collectable; opening the shoe box
 * cover makes Item1 collectable. Tapping either item's docking gimmick while the other item is
 * selected replaces both with the combined item and shows text 121. Closing that text starts
 * ClearBtnAnime through TextUnDisp. Intro texts chain from 116 to 117, and closing 117 re-enables
 * the toolbar arrows.
 */
using UnityEngine;

public class GM_St2 : GM_Base {
	[SerializeField]
	//リングアニメーション
	private Animation[] Shine;

	[SerializeField]
	//ゲットアイテム
	private SpriteRenderer[] Item;

	[SerializeField]
	//ベッドフロア
	private GameObject BedFloor;

	/// <summary>
	/// Set by BedFloorTap; once true, BedBottomUp stops showing its hint.
	/// </summary>
	private bool bedup = false;

	public override void Awake() {
		base.Awake();
	}
	
	public override void Start() {
		base.Start();
		stage_group.GetGimmicEvent("BedBottom").DownEvent = BedBottomUp;
		this.gimmic_group.GetGimmicEvent("BedFloor").DownEvent = BedFloorTap;
		this.gimmic_group.GetGimmicEvent("Item0").DownEvent = ItemGet0;
		this.gimmic_group.GetGimmicEvent("Item1").DownEvent = ItemGet1;
		this.gimmic_item_group.GetGimmicEvent("Hokori").DownEvent = ItemDocking0;
		this.gimmic_item_group.GetGimmicEvent("HokoriFeather").DownEvent = ItemDocking1;
		this.gimmic_group.GetGimmicEvent("MonitorBtn0").DownEvent = MonitorBtnTap;
		this.gimmic_group.GetGimmicEvent("MonitorBtn1").DownEvent = MonitorBtnTap;
		this.gimmic_group.GetGimmicEvent("MonitorBtn2").DownEvent = MonitorBtnTap;
		this.gimmic_group.GetGimmicEvent("MonitorBtn3").DownEvent = MonitorBtnTap;
	}
	
	private void MonitorBtnTap() {
		AudioController.Play ("クリック");
	}

	public override void StartFeadEnd () {
		Singleton<NGUIManager>.Instance.TextDisp (116, 3, 0);
	}
	
	public override void TextUnDisp (int OldTextNo) {
		if (OldTextNo == 116) {
			Singleton<NGUIManager>.Instance.TextDisp (117, 3, 0);
		}
		if (OldTextNo == 117) {
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
			toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
			toolB.RightBtn.GetComponent<UISprite>().enabled = true;
		}
		if (OldTextNo == 121) {
			StartCoroutine(ClearBtnAnime());
		}
	}
	
	public override void NeetTap () {
		Singleton<NGUIManager>.Instance.TextDisp (116, 3, 0);
	}

	/// <summary>
	/// ベッドした
	/// </summary>
	void BedBottomUp() {
		if (!bedup) {
			Singleton<NGUIManager>.Instance.TextDisp (118, 2, 0);
		}
	}
	
	/// <summary>
	/// ベッドフロア
	/// </summary>
	void BedFloorTap() {
		// Acts only while an action item is active and its name matches; otherwise the tap does
		// nothing.
		if (Singleton<NGUIManager>.Instance.action_item && Singleton<NGUIManager>.Instance.action_name == "item_icon2") {
			AudioController.Play ("戦士");
			bedup = true;
			BedFloor.SetActive (false);
			// Item0's collider is enabled here, so it cannot be picked up before the floor is
			// removed.
			Item [0].GetComponent<Collider2D> ().enabled = true;
		}
	}
	
	public override void BoxShoesCoverTap0() {
		base.BoxShoesCoverTap0 ();
		// Runs the base handling first, then lets Item1 be picked up.
		Item [1].GetComponent<Collider2D> ().enabled = true;
	}
	
	void ItemDocking() {
		// Item box colliders are disabled before the swap. Both source items are deleted and the
		// combined item is added in their place.
		ItemBoxColliderFlase ();
		Singleton<NGUIManager>.Instance.ItemDelete ("item_hokori_feather_s");
		Singleton<NGUIManager>.Instance.ItemDelete ("item_hokori_s");
		Singleton<NGUIManager>.Instance.ItemGet ("item_hokoritori_s");
		Singleton<NGUIManager>.Instance.TextDisp (121, 0, 0);
	}
	
	/// <summary>
	/// Attached to the Hokori gimmick, it requires the feather to be selected. ItemDocking1 is the
	/// mirror case, so the two items combine in either order.
	/// </summary>
	void ItemDocking0() {
		bool ret = false;
		for (int i = 0; i < toolT.ItemBox.Length; i++) {
			if(toolT.ItemPushFlg[i]==true&&toolT.SpriteName[i]=="item_hokori_feather_s"){
				ret = true;
			}
		}
		if (ret) {
			ItemDocking ();
		}
	}
	
	void ItemDocking1() {
		bool ret = false;
		for (int i = 0; i < toolT.ItemBox.Length; i++) {
			if(toolT.ItemPushFlg[i]==true&&toolT.SpriteName[i]=="item_hokori_s"){
				ret = true;
			}
		}
		if (ret) {
			ItemDocking ();
		}
	}
	
	void ItemGet0() {
		Item [0].gameObject.SetActive (false);
		Shine [0].Stop();
		Shine [0].gameObject.SetActive (false);
		Singleton<NGUIManager>.Instance.ItemGet ("item_hokori_s");
		Singleton<NGUIManager>.Instance.TextDisp (119, 1, 0);
	}
	
	void ItemGet1() {
		Item [1].gameObject.SetActive (false);
		Shine [1].Stop();
		Shine [1].gameObject.SetActive (false);
		Singleton<NGUIManager>.Instance.ItemGet ("item_hokori_feather_s");
		Singleton<NGUIManager>.Instance.TextDisp (120, 1, 0);
	}
}
