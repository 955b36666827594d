/*
 * Runs a stage with two puzzles. In the first, frozen rice placed in the microwave cooks after
 * three StageArrow calls and becomes item_rice1_s, which Rice1Tap trades for a ziplock. In the
 * second, five keys toggle between 0 and 90 degrees; matching ClearCheckInt sets TenkeyClear, and
 * TenkeyCleraAnime then reveals Item[2]. Picking up Item[2] shows text 223, and closing that text
 * starts ClearBtnAnime. TextUnDisp chains the opening texts 215 to 219.
 */
using System.Collections;
using UnityEngine;

public class GM_St16 : GM_Base {
	[ SerializeField ] private Animation[ ] Shine;
	[ SerializeField ] private SpriteRenderer[ ] Item;
	[ SerializeField ] private SpriteRenderer ReitouRice;
	[ SerializeField ] private GameObject[ ] TenkeyBtn;
	private bool TenkeyClear;
	private bool firsttext;
	/// <summary>
	/// riceflg means the rice has been placed in the microwave, and rice_chin_flg means it has
	/// finished cooking. cnt counts StageArrow calls after placement.
	/// </summary>
	private bool riceflg;
	private bool rice_chin_flg;
	private int cnt;
	private int[ ] StoreInt = new int[ 5 ];
	/// <summary>
	/// Target index into TenkeyRote for each key, which means rotations of 0, 90, 90, 90 and 0
	/// degrees.
	/// </summary>
	private int[ ] ClearCheckInt = new int[]{ 0, 1, 1, 1, 0 };
	private int[ ] TenkeyRote = new int[]{ 0, 90 };
	public GM_St16() {
	}
	public override void Awake() {
		base.Awake();
	}
	public override void Start() {
		base.Start();
		gimmic_group.GetGimmicEvent( "TenkeyBtn0" ).DownEvent = TenkeyBtnPush0;
		gimmic_group.GetGimmicEvent( "TenkeyBtn1" ).DownEvent = TenkeyBtnPush1;
		gimmic_group.GetGimmicEvent( "TenkeyBtn2" ).DownEvent = TenkeyBtnPush2;
		gimmic_group.GetGimmicEvent( "TenkeyBtn3" ).DownEvent = TenkeyBtnPush3;
		gimmic_group.GetGimmicEvent( "TenkeyBtn4" ).DownEvent = TenkeyBtnPush4;
		gimmic_item_group.GetGimmicEvent( "Rice1" ).DownEvent = Rice1Tap;
		gimmic_group.GetGimmicEvent( "Item0" ).DownEvent = ItemGet0;
		gimmic_group.GetGimmicEvent( "Item1" ).DownEvent = ItemGet1;
		gimmic_group.GetGimmicEvent( "Item2" ).DownEvent = ItemGet2;
		gimmic_group.GetGimmicEvent( "MonitorBtn0" ).DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent( "MonitorBtn1" ).DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent( "MonitorBtn2" ).DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent( "MonitorBtn3" ).DownEvent = MonitorBtnTap;
	}
	private void MonitorBtnTap() {
		AudioController.Play( "クリック" );
	}
	public override void StartFeadEnd() {
		Singleton<NGUIManager>.Instance.TextDisp( 215, 3, 0 );
	}
	/// <summary>
	/// Each closed text opens the next one, from 215 through 218. firsttext lets 218 lead to 219
	/// only once, so when NeetTap replays 218 later the chain stops there. Closing 219 reveals the
	/// navigation buttons.
	/// </summary>
	public override void TextUnDisp( int OldTextNo ) {
		if( OldTextNo == 215 ) {
			Singleton<NGUIManager>.Instance.TextDisp( 216, 3, 0 );
		}
		if( OldTextNo == 216 ) {
			Singleton<NGUIManager>.Instance.TextDisp( 217, 3, 0 );
		}
		if( OldTextNo == 217 ) {
			Singleton<NGUIManager>.Instance.TextDisp( 218, 3, 0 );
		}
		if( OldTextNo == 218 && !firsttext ) {
			firsttext = true;
			Singleton<NGUIManager>.Instance.TextDisp( 219, 1, 0 );
		}
		if( OldTextNo == 219 ) {
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
			toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
			toolB.RightBtn.GetComponent<UISprite>().enabled = true;
		}
		if( OldTextNo == 223 ) {
			StartCoroutine( ClearBtnAnime() );
		}
	}
	public override void NeetTap() {
		Singleton<NGUIManager>.Instance.TextDisp( 218, 3, 0 );
	}
	/// <summary>
	/// Key colliders are locked before the half-second wait so the solved pattern stays fixed, and
	/// the text close button is blocked meanwhile. The sequence then calls the override below and
	/// reveals Item[2] with its collider.
	/// </summary>
	private IEnumerator TenkeyCleraAnime() {
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
		int num = 0;
		while( num < TenkeyBtn.Length ) {
			TenkeyBtn[ num ].GetComponent<Collider2D>().enabled = false;
			num++;
		}
		yield return new WaitForSeconds( 0.5f );
		BedShlefBottomCloseTap();
		Item[ 2 ].enabled = true;
		Item[ 2 ].GetComponent<Collider2D>().enabled = true;
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
	}
	/// <summary>
	/// Does not call the base version; it only activates BedShlefBottomOpenObj.
	/// </summary>
	public override void BedShlefBottomCloseTap() {
		BedShlefBottomOpenObj.SetActive( true );
	}
	/// <summary>
	/// Clears only when all five keys match. This check itself sets no lock; TenkeyCleraAnime
	/// disables the key colliders right after.
	/// </summary>
	private void TenkeyCleraCheck() {
		int num = 0;
		for( int i = 0; i < ClearCheckInt.Length; i = i + 1 ) {
			if( ClearCheckInt[ i ] == StoreInt[ i ] ) {
				num++;
			}
		}
		if( num == ClearCheckInt.Length ) {
			TenkeyClear = true;
			int num2 = UnityEngine.Random.Range( 131, 134 );
			Singleton<NGUIManager>.Instance.TextDisp( num2, num2 - 131, 0 );
			AudioController.Play( "クリア" );
			StartCoroutine( TenkeyCleraAnime() );
		}
	}
	/// <summary>
	/// Each key has two states. StoreInt goes from 0 to 1, then resets to 0 on reaching
	/// TenkeyRote.Length (2), and the key's local z rotation is taken from TenkeyRote.
	/// </summary>
	private void TenkeyBtnPush( int No ) {
		AudioController.Play( "テンキー" );
		StoreInt[ No ]++;
		if( StoreInt[ No ] == TenkeyRote.Length ) {
			StoreInt[ No ] = 0;
		}
		TenkeyBtn[ No ].transform.localRotation = Quaternion.Euler( 0f, 0f, ( float )TenkeyRote[ StoreInt[ No ] ] );
		TenkeyCleraCheck();
	}
	private void TenkeyBtnPush0() {
		TenkeyBtnPush( 0 );
	}
	private void TenkeyBtnPush1() {
		TenkeyBtnPush( 1 );
	}
	private void TenkeyBtnPush2() {
		TenkeyBtnPush( 2 );
	}
	private void TenkeyBtnPush3() {
		TenkeyBtnPush( 3 );
	}
	private void TenkeyBtnPush4() {
		TenkeyBtnPush( 4 );
	}
	/// <summary>
	/// KitchenRangeOpenObj.enabled serves as the door state. In this branch, if text 330 was the
	/// last one shown, a random text from 102 to 104 appears. Before cooking, a tap with
	/// item_rice0_s selected consumes it, shows the rice and returns early, leaving the door state
	/// as it was. After cooking, Item[1] is hidden. In every other case the rice sprite is hidden
	/// and the door state switches.
	/// </summary>
	public override void KitchenRangeOpenTap() {
		if( KitchenRangeOpenObj.enabled ) {
			if( toolB.OldTextNo == 330 ) {
				int num = UnityEngine.Random.Range( 102, 105 );
				Singleton<NGUIManager>.Instance.TextDisp( num, num - 102, 0 );
			}
			if( !rice_chin_flg ) {
				AudioController.Play( "電子レンジ" );
				if( !riceflg ) {
					bool flag = false;
					for( int i = 0; i < toolT.ItemBox.Length; i = i + 1 ) {
						if( toolT.ItemPushFlg[ i ] && toolT.SpriteName[ i ] == "item_rice0_s" ) {
							flag = true;
						}
					}
					if( flag ) {
						riceflg = true;
						Singleton<NGUIManager>.Instance.ItemDelete( "item_rice0_s" );
						ReitouRice.enabled = true;
						return;
					}
				}
				else {
					ReitouRice.enabled = true;
				}
			}
			else {
				AudioController.Play( "電子レンジ" );
				Item[ 1 ].enabled = false;
				Item[ 1 ].GetComponent<Collider2D>().enabled = false;
			}
			if( ReitouRice.enabled ) {
				ReitouRice.enabled = false;
			}
			KitchenRangeOpenObj.enabled = false;
		}
		else {
			// In this state, placed rice that is not yet cooked is shown with text 330, while
			// cooked rice appears as the pickable Item[1] with a different sound.
			if( !rice_chin_flg ) {
				AudioController.Play( "電子レンジ" );
				if( riceflg ) {
					ReitouRice.enabled = true;
					Singleton<NGUIManager>.Instance.TextDisp( 330, 1, 0 );
				}
			}
			else {
				AudioController.Play( "電子レンジチン" );
				Item[ 1 ].enabled = true;
				Item[ 1 ].GetComponent<Collider2D>().enabled = true;
			}
			KitchenRangeOpenObj.enabled = true;
		}
	}
	/// <summary>
	/// The direction argument is ignored. After the rice is placed and before it cooks, each call
	/// adds to cnt, and on the third call the rice counts as cooked. If the frozen sprite is
	/// visible at that moment, it is swapped for Item[1] at once; otherwise Item[1] appears on the
	/// next KitchenRangeOpenTap.
	/// </summary>
	public override void StageArrow( string vectol ) {
		if( !rice_chin_flg && riceflg ) {
			cnt++;
			if( cnt == 3 ) {
				rice_chin_flg = true;
				if( ReitouRice.enabled ) {
					ReitouRice.enabled = false;
					Item[ 1 ].enabled = true;
					Item[ 1 ].GetComponent<Collider2D>().enabled = true;
				}
			}
		}
	}
	/// <summary>
	/// Item[0] and its collider are shown only while ReizokoTopObj is disabled.
	/// </summary>
	public override void ReizokoTopTap() {
		if( ReizokoTopObj.enabled ) {
			ReizokoTopObj.enabled = false;
			Item[ 0 ].enabled = true;
			Item[ 0 ].GetComponent<Collider2D>().enabled = true;
		}
		else {
			ReizokoTopObj.enabled = true;
			Item[ 0 ].enabled = false;
			Item[ 0 ].GetComponent<Collider2D>().enabled = false;
		}
	}
	private void Rice1Tap() {
		Singleton<NGUIManager>.Instance.ItemDelete( "item_rice1_s" );
		Singleton<NGUIManager>.Instance.ItemGet( "item_ziplock_s" );
		Singleton<NGUIManager>.Instance.TextDisp( 222, 1, 0 );
	}
	private void ItemGet0() {
		Item[ 0 ].gameObject.SetActive( false );
		Shine[ 0 ].Stop();
		Shine[ 0 ].gameObject.SetActive( false );
		Singleton<NGUIManager>.Instance.ItemGet( "item_rice0_s" );
		Singleton<NGUIManager>.Instance.TextDisp( 220, 0, 0 );
	}
	/// <summary>
	/// Before the keys are solved, shows text 134 with a random variant from 0 to 2; afterwards,
	/// one of the texts 131 to 133.
	/// </summary>
	public override void BedShelfUp() {
		if( !TenkeyClear ) {
			int num = UnityEngine.Random.Range( 0, 3 );
			Singleton<NGUIManager>.Instance.TextDisp( 134, num, 0 );
		}
		else {
			int num2 = UnityEngine.Random.Range( 131, 134 );
			Singleton<NGUIManager>.Instance.TextDisp( num2, num2 - 131, 0 );
		}
	}
	private void ItemGet1() {
		Item[ 1 ].gameObject.SetActive( false );
		Singleton<NGUIManager>.Instance.ItemGet( "item_rice1_s" );
		Singleton<NGUIManager>.Instance.TextDisp( 221, 2, 0 );
	}
	/// <summary>
	/// Disables the item box colliders through ItemBoxColliderFlase, then grants item_pc_s and
	/// shows text 223.
	/// </summary>
	private void ItemGet2() {
		ItemBoxColliderFlase();
		Item[ 2 ].gameObject.SetActive( false );
		Shine[ 1 ].Stop();
		Shine[ 1 ].gameObject.SetActive( false );
		Singleton<NGUIManager>.Instance.ItemGet( "item_pc_s" );
		Singleton<NGUIManager>.Instance.TextDisp( 223, 0, 0 );
	}
}
