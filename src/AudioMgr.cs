/*
 * Plays background music through one AudioSource and sound effects through a pool of AudioSources,
 * as a single shared instance reached through Instance. A music change fades the current track to
 * silence, then swaps the clip and plays it at bgmVol. Effects can be played at once or sent
 * through a subject that Start subscribes with a 32 ms throttle. Volume changes are applied to the
 * sources, and the saving of settings is handed to SaveMgr.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class AudioMgr : MonoBehaviour
{
    /// <summary>
    /// The first instance to run Awake keeps this reference; any later copy destroys its whole
    /// GameObject.
    /// </summary>
    private static AudioMgr instance = null;

    public static AudioMgr Instance { get { return instance; } }

    [Header("Audio Clips")]
    [SerializeField] private AudioClip[] bgms;
    /// <summary>
    /// Indexed by SfxType values cast to int, as saveSoundVol does with SfxType.click.
    /// </summary>
    [EnumLabel(typeof(SfxType))]
    [SerializeField] private AudioClip[] sounds;

    [Header("Audio Sources")]
    [SerializeField] private AudioSource bgmAS;
    /// <summary>
    /// playSfx takes the first idle source here, while playSoundAsync picks a source by its
    /// position in the list.
    /// </summary>
    [SerializeField] private List<AudioSource> soundASs = new List<AudioSource>();

    [SerializeField] private int crntBgm;
    [SerializeField] private int crntSound;

    private Subject<int> sfxSbj = new Subject<int>();

    [Range(0, 1f)]
    public float bgmVol = 0.5f;
    [Range(0, 1f)]
    public float soundVol = 0.5f;
    [Range(0, 1f)]
    [SerializeField] private float fadeTime = 0.4f;

    public Slider soundSlider;
    public Slider bgmSlider;

    // Use this for initialization
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        // ThrottleFirst lets the first index through and drops others for 32 ms, so requests at 0,
        // 10 and 40 ms play only the first and the third.
        sfxSbj.ThrottleFirst(TimeSpan.FromMilliseconds(32)).Subscribe(x => playSfx(x));
    }

    public void playBGM(int bgmNum, bool force = false)
    {
        // If the requested track is already the current one, nothing happens unless force is set,
        // so the music does not restart.
        if (crntBgm == bgmNum && force == false)
            return;

        crntBgm = bgmNum;
        if (bgms.Length <= bgmNum)
        {
            Debug.Log("wrong soundNum");
            return;
        }
        else
        {
            // The clip is swapped only once the fade to zero completes, and the new track starts
            // at bgmVol with no fade-in.
            bgmAS.DOFade(0, fadeTime).OnComplete(() =>
            {
                bgmAS.clip = bgms[bgmNum];
                bgmAS.volume = bgmVol;
                bgmAS.Play();
            });
        }

    }

    public void stopBGM()
    {
        bgmAS.DOFade(0, fadeTime).OnComplete(() =>
        {
            // Volume is restored after the fade so that the next Play is not silent.
            bgmAS.volume = bgmVol;
            bgmAS.Stop();
        });
    }

    public void requestSfx(int sfxIndex, bool withThrottle = false)
    {
        if (withThrottle)
        {
            sfxSbj.OnNext(sfxIndex);
        }
        else
        {
            playSfx(sfxIndex);
        }
    }

    private void playSfx(int soundIndex)
    {
        if (soundIndex < 0 || sounds.Length  <= soundIndex)
        {
            Debug.Log("wrong index:" + soundIndex);
            return;
        }

        // If every pooled source is playing, the effect is dropped.
        foreach (AudioSource audioS in soundASs)
        {
            if (audioS.isPlaying == false)
            {
                // The clip's volume is scaled by soundVol on top of the source volume, which
                // changeSoundVol also sets to soundVol.
                audioS.PlayOneShot(sounds[soundIndex], soundVol);
                return;
            }
        }
    }



    private void playSound(string soundName)
    {

    }

    public void playSoundAsync(int soundNum, int sourceNum, float waitTime)
    {
        // With 5 clips, soundNum 5 is rejected because 5 < 6.
        if (sounds.Length < soundNum + 1)
        {
            Debug.Log("wrong soundNum");
            return;
        }
        StartCoroutine(tPlaySoundAsync(sounds[soundNum], sourceNum,  waitTime));
    }

    /// <summary>
    /// Applied to bgmAS at once; stored only when saveBgmVol runs.
    /// </summary>
    public void changeBgmVol(float vol)
    {
        bgmVol = vol;
        bgmAS.volume = bgmVol;
    }

    public void changeSoundVol(float vol)
    {
        soundVol = vol;
        foreach(AudioSource a in soundASs)
        {
            a.volume = soundVol;
        }
    }

    public void saveBgmVol()
    {
        SaveMgr.Instance.saveSettingData();
    }

    public void saveSoundVol()
    {
        SaveMgr.Instance.saveSettingData();

        //test sound
        requestSfx((int)SfxType.click);
    }

    /// <summary>
    /// Only copies the stored volumes into the sliders and does not touch the sources.
    /// </summary>
    public void setSliders()
    {
        soundSlider.value = soundVol;
        bgmSlider.value = bgmVol;
    }

    IEnumerator tPlaySoundAsync( AudioClip ac, int sourceNum, float waitTime)
    {
        // WaitForSeconds counts scaled game time, and PlayOneShot here plays the clip at the
        // source's own volume.
        yield return new WaitForSeconds(waitTime);
        soundASs[sourceNum].PlayOneShot(ac);
        yield return null;
    }
}
