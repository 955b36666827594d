/*
 * Runs one puzzle stage. Start binds tap handlers that show numbered texts through NGUIManager and
 * move items in and out of the inventory. Two goals share state. Matching all four color keys to
 * ClearCheckInt sets tenkeyclear, and cracking the egg from the inventory sets eggdrop. Whichever
 * goal finishes second starts TenkeyCleraAnime, which grants the fryingpan item and shows text
 * 214. Closing text 214 then starts ClearBtnAnime.
 */
using System.Collections;
using UnityEngine;

public class GM_St15 : GM_Base {
	[ SerializeField ] private Animation[ ] Shine;
	[ SerializeField ] private SpriteRenderer[ ] Item;
	[ SerializeField ] private GameObject TvGameObj;
	[ SerializeField ] private GameObject TvGameUpObj;
	[ SerializeField ] private SpriteRenderer Egg;
	private bool eggdrop = false;
	[ SerializeField ] private SpriteRenderer[ ] TenkeyBtn;
	private bool tenkeyclear;
	/// <summary>
	/// Current color index of each of the four keys. All start at zero, which is the white entry of
	/// TenkeyColor.
	/// </summary>
	private int[ ] StoreInt = new int[ 4 ];
	private int[ ] ClearCheckInt = new int[ ]{ 3, 1, 4, 5 };
	/// <summary>
	/// The length of this palette (7) is where StoreInt entries wrap, so each key's index stays
	/// between 0 and 6.
	/// </summary>
	private Color[ ] TenkeyColor = new Color[ ]{ new Color( 1f, 1f, 1f, 1f ), new Color( 0f, 0.21f, 1f, 1f ), new Color( 0.74f, 0f, 1f, 1f ), new Color( 1f, 1f, 0f, 1f ), new Color( 0f, 0.53f, 0f, 1f ), new Color( 1f, 0f, 0f, 1f ), new Color( 0f, 0f, 0f, 1f ) };
	public GM_St15() {
	}
	public override void Awake() {
		base.Awake( );
	}
	public override void Start() {
		base.Start( );
		stage_group.GetGimmicEvent( "TvBottom" ).DownEvent = TvBottomUp;
		gimmic_group.GetGimmicEvent( "TvGame" ).DownEvent = TvGameTap;
		gimmic_group.GetGimmicEvent( "Egg" ).DownEvent = EggTap;
		gimmic_group.GetGimmicEvent( "TenkeyBtn0" ).DownEvent = TenkeyBtnPush0;
		gimmic_group.GetGimmicEvent( "TenkeyBtn1" ).DownEvent = TenkeyBtnPush1;
		gimmic_group.GetGimmicEvent( "TenkeyBtn2" ).DownEvent = TenkeyBtnPush2;
		gimmic_group.GetGimmicEvent( "TenkeyBtn3" ).DownEvent = TenkeyBtnPush3;
		gimmic_group.GetGimmicEvent( "Item0" ).DownEvent = ItemGet0;
		gimmic_group.GetGimmicEvent( "MonitorBtn0" ).DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent( "MonitorBtn1" ).DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent( "MonitorBtn2" ).DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent( "MonitorBtn3" ).DownEvent = MonitorBtnTap;
	}
	private void MonitorBtnTap() {
		AudioController.Play( "クリック" );
	}
	public override void StartFeadEnd() {
		Singleton<NGUIManager>.Instance.TextDisp( 210, 3, 0 );
	}
	/// <summary>
	/// Text 210 is the opening text from StartFeadEnd. Closing it reveals and enables the left and
	/// right navigation buttons.
	/// </summary>
	public override void TextUnDisp( int OldTextNo ) {
		if( OldTextNo == 210 ) {
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
			toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
			toolB.RightBtn.GetComponent<UISprite>().enabled = true;
		}
		if( OldTextNo == 214 ) {
			StartCoroutine( ClearBtnAnime() );
		}
	}
	/// <summary>
	/// The text close button is blocked for the half-second wait. The sequence then hides the Egg
	/// sprite, grants item_fryingpan_egg_s and shows text 214.
	/// </summary>
	private IEnumerator TenkeyCleraAnime() {
		AudioController.Play( "クリア" );
		ItemBoxColliderFlase();
		Shine[ 2 ].Stop();
		Shine[ 2 ].gameObject.SetActive( false );
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
		yield return new WaitForSeconds( 0.5f );
		Egg.enabled = false;
		Singleton<NGUIManager>.Instance.ItemGet( "item_fryingpan_egg_s" );
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
		Singleton<NGUIManager>.Instance.TextDisp( 214, 1, 0 );
	}
	/// <summary>
	/// Clears only when all four keys match at once. On clear, the key colliders are disabled so
	/// StoreInt can no longer change, and a random text from 131 to 133 is shown; for example, 132
	/// gives TextDisp(132, 1, 0). The reward starts here only if the egg was already cracked.
	/// </summary>
	private void TenkeyCleraCheck() {
		int num = 0;
		for( int i = 0; i < ClearCheckInt.Length; i = i + 1 ) {
			if( ClearCheckInt[ i ] == StoreInt[ i ] ) {
				num++;
			}
		}
		if( num == ClearCheckInt.Length ) {
			tenkeyclear = true;
			for( int j = 0; j < TenkeyBtn.Length; j = j + 1 ) {
				TenkeyBtn[ j ].GetComponent<Collider2D>().enabled = false;
			}
			int num2 = UnityEngine.Random.Range( 131, 134 );
			Singleton<NGUIManager>.Instance.TextDisp( num2, num2 - 131, 0 );
			if( tenkeyclear && eggdrop ) {
				StartCoroutine( TenkeyCleraAnime() );
			}
		}
	}
	/// <summary>
	/// Once the keys are solved, the base response is replaced by one of the random texts 131 to
	/// 133.
	/// </summary>
	public override void ConroUp() {
		if( tenkeyclear ) {
			int num = UnityEngine.Random.Range( 131, 134 );
			Singleton<NGUIManager>.Instance.TextDisp( num, num - 131, 0 );
		}
		else {
			base.ConroUp();
		}
	}
	/// <summary>
	/// A key at index 6 becomes 7, which equals TenkeyColor.Length, so it resets to 0 (white).
	/// Every push rechecks the whole code.
	/// </summary>
	private void TenkeyBtnPush( int No ) {
		AudioController.Play( "テンキー" );
		StoreInt[ No ]++;
		if( StoreInt[ No ] == TenkeyColor.Length ) {
			StoreInt[ No ] = 0;
		}
		TenkeyBtn[ No ].color = TenkeyColor[ StoreInt[ No ] ];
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
	private void TvBottomUp() {
		Singleton<NGUIManager>.Instance.TextDisp( 212, 0, 0 );
	}
	/// <summary>
	/// Swaps the TV to its raised view. GimmicUnDisp with the name TvBottomUp restores the lowered
	/// view.
	/// </summary>
	private void TvGameTap() {
		TvGameObj.SetActive( false );
		TvGameUpObj.SetActive( true );
		Shine[ 0 ].Stop();
		Shine[ 0 ].gameObject.SetActive( false );
		Singleton<NGUIManager>.Instance.TextDisp( 213, 2, 0 );
	}
	public override void GimmicUnDisp( string Name ) {
		if( Name == "TvBottomUp" ) {
			TvGameObj.SetActive( true );
			TvGameUpObj.SetActive( false );
		}
	}
	/// <summary>
	/// Item[0] and its collider are shown only while ReizokoBottomObj is disabled.
	/// </summary>
	public override void ReizokoBottomTap() {
		if( ReizokoBottomObj.enabled ) {
			ReizokoBottomObj.enabled = false;
			Item[ 0 ].enabled = true;
			Item[ 0 ].GetComponent<Collider2D>().enabled = true;
		}
		else {
			ReizokoBottomObj.enabled = true;
			Item[ 0 ].enabled = false;
			Item[ 0 ].GetComponent<Collider2D>().enabled = false;
		}
	}
	/// <summary>
	/// Needs some inventory slot that is pushed and holds item_egg_s. Consuming the egg sets
	/// eggdrop so the egg can be used only once. If the keys were solved first, this call starts
	/// the reward.
	/// </summary>
	private void EggTap() {
		if( !eggdrop ) {
			bool flag = false;
			for( int i = 0; i < toolT.ItemBox.Length; i = i + 1 ) {
				if( toolT.ItemPushFlg[ i ] && toolT.SpriteName[ i ] == "item_egg_s" ) {
					flag = true;
				}
			}
			if( flag ) {
				AudioController.Play( "卵割る" );
				Singleton<NGUIManager>.Instance.ItemDelete( "item_egg_s" );
				eggdrop = true;
				Egg.enabled = true;
				if( tenkeyclear && eggdrop ) {
					StartCoroutine( TenkeyCleraAnime() );
				}
			}
		}
	}
	/// <summary>
	/// Adds item_egg_s, which EggTap later consumes.
	/// </summary>
	private void ItemGet0() {
		Item[ 0 ].gameObject.SetActive( false );
		Shine[ 1 ].Stop();
		Shine[ 1 ].gameObject.SetActive( false );
		Singleton<NGUIManager>.Instance.ItemGet( "item_egg_s" );
		Singleton<NGUIManager>.Instance.TextDisp( 211, 1, 0 );
	}
}
