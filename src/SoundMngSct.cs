/*
 * Plays background music and sound effects through the AudioSource on its own object, picking
 * clips by index from bgmSound and seSound. The static inst is set in Awake, so it is usable only
 * after this object has woken. A value of 1 in UserMng's sound settings turns that kind of sound
 * off.
 */
using UnityEngine;

public class SoundMngSct : MonoBehaviour
{
    private static SoundMngSct instance; // SoundMng 인스턴스 선언
    private AudioSource _audio; // AudioSounce 컴포넌트

    public AudioClip[] seSound; // AudioClip seClips 오디오파일(사운드파일) 리스트
    public AudioClip[] bgmSound; // AudioClip BGMClips 오디오파일(사운드파일) 리스트

    public bool m_bIsEffectSound = true;

    // 인스턴스 반환
    public static SoundMngSct inst
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;

        _audio = gameObject.GetComponent<AudioSource>();
} 

    public void PlayerBGM(short soundNumber, bool isLoop = true)
    {
        if(UserMng.Instance.m_nIsBgmSound == 1 )
            return;

        _audio.clip = bgmSound[soundNumber];
        _audio.loop = isLoop;
        _audio.Play();
    }

    public void ShotSound(short soundName)
    {
        if(UserMng.Instance.m_nIsEffectSound == 1)
            return;

        // PlayOneShot lets effects overlap each other and the music on the same source.
        _audio.PlayOneShot(seSound[soundName]);
    }

    public void StopBGM()
    {
        _audio.Stop();
    }



}
