/*
 * Tracks the screens under this object. Awake gathers ObjGroup components from children and
 * grandchildren, sorted by name, so GetGimmicEvent can find events by name. Start records every
 * direct child as a screen and hides them all. Screens are shown and hidden by name, and
 * RedisplayCheck with Redisplay brings back a linked screen.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

// セリフの対象となる画面外のギミック等を管理
public class GimmicGroup : MonoBehaviour
{
    // リザルトで表示される親子構造をした画面を特定するために入れたゲームオブジェクト↓
    public GameObject[] GimmicObj;
	// GimmicGroup配下のオブジェクトを格納してる（ギミック名と文字列比較で取れるように入れてたよ）
    private List<ObjGroup> obj_group = new List<ObjGroup>();
	// 再表示判定するために前後の関係性をString入れてほっとく
	public string GimmicUpName = string.Empty;
	// ステージ名参照する為に作っておいたモノ
	private string StageName = string.Empty;

	// 前後と連動しているギミック（引き出し、棚、ハコとハコテンキーなど）が表示される場合trueで呼ぶ
	public bool RedisplayCheck()
	{
		// If several children are active the last one wins; if none is, GimmicUpName keeps its
		// earlier value. Linked names are then mapped: for example, ShelfTenkey becomes
		// DrawerShelf and true is returned.
		for(int i=0; i<GimmicObj.Length; i++)
		{
			// どこか開いてる奴の名前を入れてほっとく
			if(GimmicObj[i].activeSelf)
			{
				GimmicUpName = GimmicObj[i].name;
			}
		}
		// 前後関係してる奴は表示して、表示切替のボタンも表示する
		if(GimmicUpName == "DrawerBottom" || GimmicUpName == "ShelfTenkey")
		{
			GimmicUpName = "DrawerShelf";
			return true;
		}
		if(GimmicUpName == "BoxTenkey")
		{
			GimmicUpName = "BoxTenkeyUp";
			return true;
		}
		return false;
	}

	// 前後の関係切り替わったのを教える
	public void Redisplay()
	{
		for(int i=0; i<GimmicObj.Length; i++)
		{
			// Shows the child named by GimmicUpName, records it on the game manager and clears the
			// name, so a repeat call finds nothing.
			if(GimmicObj[i].name == GimmicUpName)
			{
				GimmicObj[i].SetActive(true);
				GM_Base.Instance.GimmicName = GimmicUpName;
				GimmicUpName = string.Empty;
			}
		}

		// 棚を元に戻したので前後切り替えのボタンを表示
		NGUIManager.Instance.GimmicDisp();
	}
	
	public void GimmicDisp(string Name)
	{
		for(int i=0; i<GimmicObj.Length; i++)
		{
			if(GimmicObj[i].name == Name)
			{
				GimmicObj[i].SetActive(true);
				break;
			}
		}
	}
	
	public void GimmicUnDisp()
	{
		for(int i=0; i<GimmicObj.Length; i++)
		{
			if(GimmicObj[i].activeSelf)
			{
				GimmicObj[i].SetActive(false);
			}
		}
	}

	// 子ずっと配下のスクリプトを取る
	public List<ObjGroup> eventlist
	{
		get{return obj_group;}
	}

	void Awake()
	{
		// Filled in Awake so stage managers can look up events in their Start. Contains skips a
		// component that is already in the list.
		foreach(var c in transform.Cast<Transform>().OrderBy(t => t.name))
		{
			var ogComponent = c.GetComponent<ObjGroup>();
			if(ogComponent != null && !obj_group.Contains(ogComponent))
			{
				obj_group.Add(ogComponent);
			}
			foreach(var p in c.Cast<Transform>().OrderBy(t => t.name))
			{
				ogComponent = p.GetComponent<ObjGroup>();
				if(ogComponent != null && !obj_group.Contains(ogComponent))
				{
					obj_group.Add(ogComponent);
				}
			}
		}
	}

	void Start()
	{
		GimmicObj = new GameObject[transform.childCount];
		for(int i=0; i<GimmicObj.Length; i++)
		{
			GimmicObj[i] = transform.GetChild(i).gameObject;
			GimmicObj[i].SetActive(false);
		}
		// Drops the first two characters of the scene name, so the name must be at least two
		// characters long.
		StageName = Application.loadedLevelName.Substring(2);
	}

	// スクリプト配下から該当するモノを探す（特定のGimmicEventしか使わないのでObjectとか吐けたら良かったのが心残り）
	public GimmicEventBase GetGimmicEvent(string name)
	{
		// Returns the first event with that name in sorted group order, or null if none matches.
		for(int i=0; i<obj_group.Count; i++)
		{
			for(int k=0; k<obj_group[i].eventlist.Count; k++)
			{
				if(obj_group[i].eventlist[k].name == name)
				{
					return obj_group[i].eventlist[k];
				}
			}
		}
		return null;
	}
}
