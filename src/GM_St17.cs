/*
 * Runs a stage whose items chain together. The override that reveals Item[0] makes the piggy bank
 * available. Using it while NGUIManager reports the action item_icon2, then tapping again, yields
 * a coin. Tapping each of the four nails with the coin selected unlocks the cover, and tapping the
 * cover reveals AmidaObj. Four sprite keys clear when StoreInt matches either ClearCheckInt0 or
 * ClearCheckInt1; the key panel then disappears and Item[1] can be picked up, which shows text
 * 232, and closing that text starts ClearBtnAnime. The flags nailok, kashitukicover and
 * TenkeyClear decide which hint texts appear.
 */
using System.Collections;
using UnityEngine;

public class GM_St17 : GM_Base {
	[ SerializeField ] private Animation[ ] Shine;
	[ SerializeField ] private SpriteRenderer[ ] Item;
	[ SerializeField ] private GameObject[ ] PiggyObj;
	[ SerializeField ] private SpriteRenderer[ ] Nail;
	[ SerializeField ] private GameObject AmidaObj;
	[ SerializeField ] private GameObject TenkeyBase;
	[ SerializeField ] private SpriteRenderer[ ] TenkeyBtn;
	[ SerializeField ] private Sprite[ ] TenkeySprite;
	private bool nailok;
	private bool TenkeyClear;
	private bool kashitukicover;
	private Color Black = new Color( 0f, 0f, 0f, 1f );
	private int[ ] StoreInt = new int[ 4 ];
	/// <summary>
	/// Two accepted key patterns. Only the last key differs, so its sprite index may be either 0 or
	/// 2.
	/// </summary>
	private int[ ] ClearCheckInt0 = new int[]{ 1, 1, 1, 0 };
	private int[ ] ClearCheckInt1 = new int[]{ 1, 1, 1, 2 };
	public GM_St17() {
	}
	public override void Awake() {
		base.Awake();
	}
	public override void Start() {
		base.Start();
		stage_group.GetGimmicEvent( "PCOpen" ).DownEvent = PCOpenTap;
		gimmic_group.GetGimmicEvent( "Amida" ).DownEvent = AmidaTap;
		gimmic_group.GetGimmicEvent( "Nail0" ).DownEvent = NailTap0;
		gimmic_group.GetGimmicEvent( "Nail1" ).DownEvent = NailTap1;
		gimmic_group.GetGimmicEvent( "Nail2" ).DownEvent = NailTap2;
		gimmic_group.GetGimmicEvent( "Nail3" ).DownEvent = NailTap3;
		gimmic_group.GetGimmicEvent( "TenkeyBtn0" ).DownEvent = TenkeyBtnPush0;
		gimmic_group.GetGimmicEvent( "TenkeyBtn1" ).DownEvent = TenkeyBtnPush1;
		gimmic_group.GetGimmicEvent( "TenkeyBtn2" ).DownEvent = TenkeyBtnPush2;
		gimmic_group.GetGimmicEvent( "TenkeyBtn3" ).DownEvent = TenkeyBtnPush3;
		gimmic_item_group.GetGimmicEvent( "Piggy0" ).DownEvent = PiggyTap0;
		gimmic_item_group.GetGimmicEvent( "Piggy1" ).DownEvent = PiggyTap1;
		gimmic_group.GetGimmicEvent( "Item0" ).DownEvent = ItemGet0;
		gimmic_group.GetGimmicEvent( "Item1" ).DownEvent = ItemGet1;
		gimmic_group.GetGimmicEvent( "MonitorBtn0" ).DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent( "MonitorBtn1" ).DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent( "MonitorBtn2" ).DownEvent = MonitorBtnTap;
		gimmic_group.GetGimmicEvent( "MonitorBtn3" ).DownEvent = MonitorBtnTap;
	}
	private void MonitorBtnTap() {
		AudioController.Play( "クリック" );
	}
	public override void StartFeadEnd() {
		Singleton<NGUIManager>.Instance.TextDisp( 224, 3, 0 );
	}
	/// <summary>
	/// Text 224 leads to 225. Closing 225, whether it was shown at the start or by NeetTap, reveals
	/// the navigation buttons.
	/// </summary>
	public override void TextUnDisp( int OldTextNo ) {
		if( OldTextNo == 224 ) {
			Singleton<NGUIManager>.Instance.TextDisp( 225, 3, 0 );
		}
		if( OldTextNo == 225 ) {
			toolB.LeftBtn.GetComponent<Collider2D>().enabled = true;
			toolB.RightBtn.GetComponent<Collider2D>().enabled = true;
			toolB.LeftBtn.GetComponent<UISprite>().enabled = true;
			toolB.RightBtn.GetComponent<UISprite>().enabled = true;
		}
		if( OldTextNo == 232 ) {
			StartCoroutine( ClearBtnAnime() );
		}
	}
	public override void NeetTap() {
		Singleton<NGUIManager>.Instance.TextDisp( 225, 3, 0 );
	}
	private void PCOpenTap() {
	}
	/// <summary>
	/// Key colliders are disabled before the half-second wait so the pattern cannot change, and the
	/// text close button is blocked for that span. The sequence then hides the panel and the keys
	/// and reveals Item[1].
	/// </summary>
	private IEnumerator TenkeyCleraAnime() {
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = false;
		{
			int num = 0;
			while( num < TenkeyBtn.Length ) {
				TenkeyBtn[ num ].GetComponent<Collider2D>().enabled = false;
				num++;
			}
		}
		yield return new WaitForSeconds( 0.5f );
		TenkeyBase.SetActive( false );
		{
			int num = 0;
			while( num < TenkeyBtn.Length ) {
				TenkeyBtn[ num ].SetActive( false );
				num++;
			}
		}
		Item[ 1 ].enabled = true;
		Item[ 1 ].GetComponent<Collider2D>().enabled = true;
		toolB.TextCloseBtn.GetComponent<Collider2D>().enabled = true;
	}
	/// <summary>
	/// Counts matches against each pattern separately, and a full count for either one clears. For
	/// example, starting from all zeros, one push each on keys 0, 1 and 2 gives {1, 1, 1, 0}, which
	/// fully matches ClearCheckInt0. A clear plays a sound and shows a random text from 131 to 133.
	/// </summary>
	private void TenkeyCleraCheck() {
		int num = 0;
		int num2 = 0;
		for( int i = 0; i < ClearCheckInt0.Length; i = i + 1 ) {
			if( ClearCheckInt0[ i ] == StoreInt[ i ] ) {
				num++;
			}
		}
		for( int j = 0; j < ClearCheckInt1.Length; j = j + 1 ) {
			if( ClearCheckInt1[ j ] == StoreInt[ j ] ) {
				num2++;
			}
		}
		if( num == ClearCheckInt1.Length || num2 == ClearCheckInt1.Length ) {
			TenkeyClear = true;
			int num3 = UnityEngine.Random.Range( 131, 134 );
			Singleton<NGUIManager>.Instance.TextDisp( num3, num3 - 131, 0 );
			AudioController.Play( "クリア" );
			StartCoroutine( TenkeyCleraAnime() );
		}
	}
	/// <summary>
	/// Each push moves one key to its next sprite and resets the index to 0 when it reaches
	/// TenkeySprite.Length. Index 2 in ClearCheckInt1 can be reached only if there are at least
	/// three sprites.
	/// </summary>
	private void TenkeyBtnPush( int No ) {
		AudioController.Play( "クリック" );
		StoreInt[ No ]++;
		if( StoreInt[ No ] == TenkeySprite.Length ) {
			StoreInt[ No ] = 0;
		}
		TenkeyBtn[ No ].sprite = TenkeySprite[ StoreInt[ No ] ];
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
	/// <summary>
	/// Shows text 134 with a random variant from 0 to 2 until the keys are solved, and one of the
	/// texts 131 to 133 afterwards.
	/// </summary>
	private void AmidaTap() {
		if( !TenkeyClear ) {
			int num = UnityEngine.Random.Range( 0, 3 );
			Singleton<NGUIManager>.Instance.TextDisp( 134, num, 0 );
		}
		else {
			int num2 = UnityEngine.Random.Range( 131, 134 );
			Singleton<NGUIManager>.Instance.TextDisp( num2, num2 - 131, 0 );
		}
	}
	/// <summary>
	/// Hides every nail, shows AmidaObj and sets kashitukicover, so KashitsukiUp shows text 231
	/// from now on.
	/// </summary>
	public override void KashitsukiCoverTap() {
		base.KashitsukiCoverTap();
		for( int i = 0; i < Nail.Length; i = i + 1 ) {
			Nail[ i ].gameObject.SetActive( false );
		}
		AmidaObj.SetActive( true );
		kashitukicover = true;
		Singleton<NGUIManager>.Instance.TextDisp( 231, 0, 0 );
	}
	/// <summary>
	/// Needs some inventory slot that is pushed and holds item_coin_s. A tapped nail loses its
	/// collider and turns black, and the disabled collider marks it as done. When every nail is
	/// done, the cover collider is enabled and text 230 is shown.
	/// </summary>
	private void NailTap( int No ) {
		bool flag = false;
		for( int i = 0; i < toolT.ItemBox.Length; i = i + 1 ) {
			if( toolT.ItemPushFlg[ i ] && toolT.SpriteName[ i ] == "item_coin_s" ) {
				flag = true;
			}
		}
		if( flag ) {
			AudioController.Play( "ネジ" );
			Nail[ No ].GetComponent<Collider2D>().enabled = false;
			Nail[ No ].color = Black;
			int num = 0;
			for( int i = 0; i < Nail.Length; i = i + 1 ) {
				if( !Nail[ i ].GetComponent<Collider2D>().enabled ) {
					num++;
				}
			}
			if( num == Nail.Length ) {
				nailok = true;
				KashitsukiCoverObj.GetComponent<Collider2D>().enabled = true;
				Singleton<NGUIManager>.Instance.TextDisp( 230, 1, 0 );
			}
		}
	}
	private void NailTap0() {
		NailTap( 0 );
	}
	private void NailTap1() {
		NailTap( 1 );
	}
	private void NailTap2() {
		NailTap( 2 );
	}
	private void NailTap3() {
		NailTap( 3 );
	}
	/// <summary>
	/// This override shows Item[0] with its collider, and the Open override below hides it again.
	/// </summary>
	public override void BedShlefBottomCloseTap() {
		base.BedShlefBottomCloseTap();
		Item[ 0 ].enabled = true;
		Item[ 0 ].GetComponent<Collider2D>().enabled = true;
	}
	public override void BedShlefBottomOpenTap() {
		base.BedShlefBottomOpenTap();
		Item[ 0 ].enabled = false;
		Item[ 0 ].GetComponent<Collider2D>().enabled = false;
	}
	/// <summary>
	/// Acts only while NGUIManager reports an action item named item_icon2. It then swaps
	/// PiggyObj[0] for PiggyObj[1].
	/// </summary>
	private void PiggyTap0() {
		if( Singleton<NGUIManager>.Instance.action_item && Singleton<NGUIManager>.Instance.action_name == "item_icon2" ) {
			AudioController.Play( "戦士" );
			PiggyObj[ 0 ].SetActive( false );
			PiggyObj[ 1 ].SetActive( true );
			Singleton<NGUIManager>.Instance.TextDisp( 227, 2, 0 );
		}
	}
	/// <summary>
	/// Replaces the piggy bank in the inventory with the coin that NailTap requires.
	/// </summary>
	private void PiggyTap1() {
		PiggyObj[ 1 ].SetActive( false );
		Singleton<NGUIManager>.Instance.ItemDelete( "item_piggybank_s" );
		Singleton<NGUIManager>.Instance.ItemGet( "item_coin_s" );
		Singleton<NGUIManager>.Instance.TextDisp( 228, 0, 0 );
	}
	/// <summary>
	/// Chooses the hint by progress: 229 until every nail is done, 230 until the cover is opened,
	/// and 231 after that.
	/// </summary>
	public override void KashitsukiUp() {
		if( !nailok ) {
			Singleton<NGUIManager>.Instance.TextDisp( 229, 1, 0 );
		}
		else if( !kashitukicover ) {
			Singleton<NGUIManager>.Instance.TextDisp( 230, 1, 0 );
		}
		else {
			Singleton<NGUIManager>.Instance.TextDisp( 231, 0, 0 );
		}
	}
	private void ItemGet0() {
		Item[ 0 ].gameObject.SetActive( false );
		Shine[ 0 ].Stop();
		Shine[ 0 ].gameObject.SetActive( false );
		Singleton<NGUIManager>.Instance.ItemGet( "item_piggybank_s" );
		Singleton<NGUIManager>.Instance.TextDisp( 226, 2, 0 );
	}
	/// <summary>
	/// Disables the item box colliders through ItemBoxColliderFlase before granting item_adapta_s.
	/// Text 232 is the text whose closing starts ClearBtnAnime.
	/// </summary>
	private void ItemGet1() {
		ItemBoxColliderFlase();
		Item[ 1 ].gameObject.SetActive( false );
		Shine[ 1 ].Stop();
		Shine[ 1 ].gameObject.SetActive( false );
		Singleton<NGUIManager>.Instance.ItemGet( "item_adapta_s" );
		Singleton<NGUIManager>.Instance.TextDisp( 232, 1, 0 );
	}
}
