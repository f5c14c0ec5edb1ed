/*
 * Title screen wiring: the start button loads the main scene, and a pointer click that leaves a
 * language toggle on saves that language through SaveMgr. The toggles are then set from the saved
 * setting, with Japanese as the fallback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;

public class TitlePnlCtrl : MonoBehaviour
{
    public Button startBtn;
    public Toggle jaTgl;
    public Toggle enTgl;

    //Unity
    void Start()
    {
        startBtn.OnClickAsObservable().Subscribe(x =>
        {
            SceneManager.LoadScene("main");
        });

        //Setting
        jaTgl.OnPointerClickAsObservable().Where(x => jaTgl.isOn == true)
            .Subscribe(x =>
            {
                SaveMgr.Instance.saveLangSetting(LangType.ja);
            });
        enTgl.OnPointerClickAsObservable().Where(x => enTgl.isOn == true)
            .Subscribe(x =>
            {
                SaveMgr.Instance.saveLangSetting(LangType.en);
            });

        // Setting isOn from code raises no pointer click, so this initial selection does not save
        // the language again.
        switch (SaveMgr.Instance.getLangSetting())
        {
            case LangType.ja:
                setLangTgl(true, false);
                break;
            case LangType.en:
                setLangTgl(false, true);
                break;
            default:
                setLangTgl(true, false);
                break;
        }

    }

    //Main
    private void setLangTgl(bool ja, bool en)
    {
        jaTgl.isOn = ja;
        enTgl.isOn = en;
    }
}
