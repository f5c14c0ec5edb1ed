/*
 * Shows the Japanese or the English text object of one tutorial panel for the given language; any
 * other language value leaves both as they were.
 */
using UnityEngine;

public class TutorialPnlCtrl : MonoBehaviour
{
    public GameObject jaTMP;
    public GameObject enTMP;

    public void setLang(LangType lType)
    {
        switch (lType)
        {
            case LangType.ja:
                jaTMP.SetActive(true);
                enTMP.SetActive(false);
                break;
            case LangType.en:
                jaTMP.SetActive(false);
                enTMP.SetActive(true);
                break;
        }
    }
}
