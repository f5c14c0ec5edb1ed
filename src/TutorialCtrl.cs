/*
 * Steps through a list of tutorial page objects, showing one page at a time and keeping crntIndex
 * and UIMgr's menu toggle in step with it. startTutorial opens the overlay, applies the current
 * language to every panel and resets the index to 0. showTutorial jumps to a page and nextTutorial
 * advances by one. An out-of-range index, including a step past the last page, logs and closes the
 * whole tutorial.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TutorialCtrl : MonoBehaviour
{
    public GameObject ttrlBase;
    public GameObject ttrlIndex;

    //何ページ
    public int crntIndex;
    public List<GameObject> tutorials = new List<GameObject>();
    public List<TutorialPnlCtrl> ttrlPnls = new List<TutorialPnlCtrl>();

    //Main
    public void startTutorial()
    {
        ttrlBase.SetActive(true);
        ttrlIndex.SetActive(true);
        tSetLang();
        crntIndex = 0;
    }

    public void showTutorial(int index)
    {
        //Debug
        if (index < 0 || tutorials.Count <= index)
        {
            Debug.Log("wrong index:" + index);
            endTutorial();
            return;
        }

        hideAllTutorial();
        tutorials[index].SetActive(true);
        crntIndex = index;
        UIMgr.Instance.changeMenuTgl(index, true);
    }

    public void hideAllTutorial()
    {
        for (int i = 0; i < tutorials.Count; ++i)
        {
            tutorials[i].SetActive(false);
        }
        // The page index indicator is hidden along with the pages, and showTutorial calls this
        // before showing its page, so it leaves the indicator off.
        ttrlIndex.SetActive(false);
    }

    public void nextTutorial()
    {
        //Debug
        if (crntIndex < 0 || tutorials.Count <= crntIndex)
        {
            Debug.Log("wrong index:" + crntIndex);
            endTutorial();
            return;
        }

        //closeで
        tutorials[crntIndex].SetActive(false);
        // Example: with 3 pages and crntIndex 2, nextIndex is 3, which fails the check below and
        // ends the tutorial after hiding page 2.
        var nextIndex = crntIndex + 1;

        //Debug
        if (nextIndex < 0 || tutorials.Count <= nextIndex)
        {
            Debug.Log("wrong index:" + nextIndex);
            endTutorial();
            return;
        }

        tutorials[nextIndex].SetActive(true);
        crntIndex = nextIndex;
        UIMgr.Instance.changeMenuTgl(crntIndex, true);
    }


    public void endTutorial()
    {
        hideAllTutorial();
        ttrlBase.SetActive(false);
    }

    private void tSetLang()
    {
        for (var i = 0; i < ttrlPnls.Count; i++)
        {
            ttrlPnls[i].setLang(GameMgr.Instance.crntLang);
        }
    }


    [ContextMenu("ResetInspector")]
    private void resetInspector()
    {
        // Editor menu action that refills ttrlPnls from every TutorialPnlCtrl component in the
        // children.
        ttrlPnls = GetComponentsInChildren<TutorialPnlCtrl>().ToList();
    }
}
