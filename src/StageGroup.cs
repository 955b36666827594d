/*
 * Gathers the ObjGroup components on its children and grandchildren in Awake, then looks up
 * gimmick events by object name across them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// オブジェクトグループを表現するクラス
public class StageGroup : MonoBehaviour
{

    private List<ObjGroup> obj_group = new List<ObjGroup>();
    // 設定されたタグから取得(read only)
    public List<ObjGroup> eventlist { get { return obj_group; } }

    //Tagで検索が利かなくなるため取得に時間を有する
    private Dictionary<string, GimmicEventBase> _eventlist = new Dictionary<string, GimmicEventBase>();
    public Dictionary<string, GimmicEventBase> EventList { get { return _eventlist; } }


    // Awakeはスクリプトがインスタンス化された時に呼ばれます
    void Awake()
    {
        // Uses the same walk as ObjGroup.Awake: name order, each child followed by its own
        // children, no deeper levels and no duplicates.
        foreach (Transform child in transform.Cast<Transform>().OrderBy(t => t.name))
        {
            ObjGroup obj = child.GetComponent<ObjGroup>();
            if (obj != null)
            {
                if (!obj_group.Contains(obj))
                    obj_group.Add(obj);
            }

            //子以降を考慮
            foreach (Transform t in child.Cast<Transform>().OrderBy(t => t.name))
            {
                obj = t.GetComponent<ObjGroup>();
                if (obj != null)
                {
                    if (!obj_group.Contains(obj))
                        obj_group.Add(obj);
                }
            }
        }
    }

    /// <summary>
    /// Searches each group's eventlist in group order and returns the first event whose GameObject
    /// name matches, or null; the lists are read at call time, so the groups' own Awake must
    /// already have run.
    /// </summary>
    public GimmicEventBase GetGimmicEvent(string name)
    {
        for (int i = 0; i < obj_group.Count; i++)
        {
            for (int j = 0; j < obj_group[i].eventlist.Count; j++)
            {
                if (obj_group[i].eventlist[j].name == name)
                {
                    return obj_group[i].eventlist[j];
                }
            }
        }

        return null;
    }

    public GimmicEventBase _GetGimmicEvent( string name )
    {
        // Unlike GetGimmicEvent, the Dictionary indexer throws KeyNotFoundException for a name
        // never added to EventList.
        return _eventlist[name];
    }
}
