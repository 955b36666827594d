/*
 * Does the same lookup and screen handling as GimmicGroup, but for item close-up screens. Awake
 * gathers ObjGroup components, Start stores and hides the direct children, and GimmicItemDisp
 * shows one by name.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

// 基本GimmicGroupと同じ
public class GimmicItemGroup : MonoBehaviour
{
	private GameObject GameManager;

	public GameObject[] GimmicObj;

	private List<ObjGroup> obj_group = new List<ObjGroup>();

	private string GimmicUpName = string.Empty;

	// ステージ名参照する為に作っておいたモノ
	private string StageName = string.Empty;


	public void GimmicItemDisp(string ItemBoxName)
	{
		// 切り替えからのタップに備えて全部閉じる
		GimmicItemUnDisp();
		for(int i=0; i<GimmicObj.Length; i++)
		{
			if(!GimmicObj[i].activeSelf && ItemBoxName == GimmicObj[i].name)
			{
				GimmicObj[i].SetActive(true);
				break;
			}
		}
	}

	public void GimmicItemUnDisp()
	{
		for(int i=0; i<GimmicObj.Length; i++)
		{
			if(GimmicObj[i].activeSelf)
			{
				GimmicObj[i].SetActive(false);
				// ギミックアイテム閉じたから名前渡しておく
				NGUIManager.Instance.GimmicItemName(GimmicObj[i].name);
			}		
		}
	}

	// GimmicGroupからゲームオブジェクト取るのと同じ
	public List<ObjGroup> eventlist
	{
		get{return obj_group;}
	}

	void Awake()
	{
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
	}
	
	// 子ずっと配下からGimmicEventを返す
	public GimmicEventBase GetGimmicEvent(string name)
	{
		// Returns the first event with that name in sorted group order, or null.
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
