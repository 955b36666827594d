/*
 * Collects the GimmicEventBase components on this object's children and grandchildren into
 * eventlist during Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

// オブジェクトグループを表現するクラス
public class ObjGroup : MonoBehaviour
{

    private List<GimmicEventBase> gimmic_group = new List<GimmicEventBase>();
    // 設定されたタグから取得(read only)
    public List<GimmicEventBase> eventlist { get { return gimmic_group; } }

    // Awakeはスクリプトがインスタンス化された時に呼ばれます
    void Awake()
    {

        // Children are visited in name order, and each child's own children, also in name order,
        // are added right after it; with children A (holding A1) and B, the list is A, A1, B.
        // Deeper descendants are not scanned, and each component is added only once.
        foreach (Transform child in transform.Cast<Transform>().OrderBy(t => t.name))
        {
            GimmicEventBase gimmic_event = child.GetComponent<GimmicEventBase>();
            if (gimmic_event != null)
            {
                if (!gimmic_group.Contains(gimmic_event))
                    gimmic_group.Add(gimmic_event);
            }

            //----子以降を考慮
            foreach (Transform t in child.Cast<Transform>().OrderBy(t => t.name))
            {
                gimmic_event = t.GetComponent<GimmicEventBase>();
                if (gimmic_event != null)
                {
                    if (!gimmic_group.Contains(gimmic_event))
                        gimmic_group.Add(gimmic_event);
                }
            }
        }
    }
}
