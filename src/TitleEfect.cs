/*
 * Scrolls three rows of film strips upward on the title screen in an endless five-second cycle,
 * each row keeping the x of one of the two FilmC objects.
 */
using UnityEngine;
using System.Collections;

public class TitleEfect : MonoBehaviour
{
    [SerializeField]
    GameObject[] FilmT;
    [SerializeField]
    GameObject[] FilmC;
    [SerializeField]
    GameObject[] FilmB;

    Vector3[] pos = new Vector3[2];
    /// <summary>
    /// Start and end y for each row, in pairs: top -640 to -320, centre 0 to 320, bottom 640 to
    /// 960, so each row moves 320 units per cycle.
    /// </summary>
    int[] targetpos = new int[] { -640, -320, 0, 320, 640, 960 };
    int[] targetcnt = new int[] { 3,4,1,2,5,0 };

    public void Start()
    {
        pos[0] = FilmC[0].transform.localPosition;
        pos[1] = FilmC[1].transform.localPosition;
        StartCoroutine(Anime());
    }

    IEnumerator Anime()
    {
        // Each cycle advances every targetcnt entry by one and wraps at 6, so 5 becomes 0.
        for(int i=0;i<targetcnt.Length;i++)
        {
            targetcnt[i]++;
            if(targetcnt[i]==targetcnt.Length)
            {
                targetcnt[i]=0;
            }
        }
        
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float interbal = 5f;

        while (diff <= interbal)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            // At diff 2.5 the top row is at -480, the centre at 160 and the bottom at 800.
            float top= Mathf.Lerp(targetpos[0], targetpos[1], diff / interbal);
            float center= Mathf.Lerp(targetpos[2], targetpos[3], diff / interbal);
            float bottom = Mathf.Lerp(targetpos[4], targetpos[5],diff/interbal);
            // All z values are forced to 0.
            FilmT[0].transform.localPosition = new Vector3(pos[0].x, top, 0);
            FilmT[1].transform.localPosition = new Vector3(pos[1].x, top, 0);
            FilmC[0].transform.localPosition = new Vector3(pos[0].x, center, 0);
            FilmC[1].transform.localPosition = new Vector3(pos[1].x, center, 0);
            FilmB[0].transform.localPosition = new Vector3(pos[0].x, bottom, 0);
            FilmB[1].transform.localPosition = new Vector3(pos[1].x,bottom,0);
            yield return null;
        }

        // A new run of the coroutine snaps every row back to its start y and repeats indefinitely.
        StartCoroutine(Anime());
    }
}
