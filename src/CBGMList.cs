/*
 * Drives game audio through a set of Unity AudioSources. Start takes the first source as the
 * single background-music player and the rest as sound channels indexed by eSOUNDCHANNEL, so it
 * must run before any play, mute or stop call. PlayBGM switches the music by index into the clip
 * list given to SetupBGMList. The PlaySound overloads, StopSound, StopAllSound and soundmute act
 * only on the channel sources.
 */
using UnityEngine;

public class CBGMList {
    public enum eSOUNDCHANNEL
    {
        NORMAL = 0,
        UI,
        WEAPON,
        HURT,
        NUM,
    }

    public AudioClip[] m_BGMs;

    private AudioSource m_BGMPlayer;
    /// <summary>
    /// Sized by the NUM member, so there is one slot per channel from NORMAL to HURT; a channel
    /// added before NUM grows it.
    /// </summary>
    private AudioSource[] SoundPlayer = new AudioSource[(int)eSOUNDCHANNEL.NUM];
    private int m_CurrentIndex = -1;

    public CBGMList()
    {
    }

    /// <summary>
    /// 設定背景音樂與音軌
    /// 因為背景音樂其實只有一個會運作，所以我把其他AudioSource，都當成音軌，
    /// 可以播放背景以外的音樂。
    /// </summary>
    public void Start(AudioSource[] source)
    {
        m_BGMPlayer = source[0];

        // source[1] fills channel 0 (NORMAL), source[2] channel 1, and so on. The method expects
        // at most NUM + 1 sources: extra ones would index past the array, and fewer leave the
        // later channels null.
        for (int i = 1; i < source.Length; ++i)
        {
            SoundPlayer[i - 1] = source[i];
        }
    }

    public void SetupBGMList(AudioClip[] BGMs)
    {
        m_BGMs = BGMs;
    }

    void Update()
    {

    }

    public void PlayBGM(int idx)
    {
        // A negative index stops the music and clears the current index, so the same track can be
        // started again later.
        if (idx < 0)
        {
            m_BGMPlayer.Stop();
            m_CurrentIndex = -1;
        }
        else if ((m_BGMs != null) &&
                (idx < m_BGMs.GetLength(0)) &&
                (m_CurrentIndex != idx) &&
                (m_BGMs[idx] != null))
        {
            m_BGMPlayer.clip = m_BGMs[idx];
            m_CurrentIndex = idx;
            m_BGMPlayer.Play();
        }
    }

    public bool bgmmute
    {
        get { return m_BGMPlayer.mute; }
        set { m_BGMPlayer.mute = value; }
    }

    public bool soundmute
    {
        // Reads only the NORMAL channel, because the setter always gives every channel the same
        // value.
        get { return SoundPlayer[0].mute; }
        set
        {
            for (int i = 0; i < SoundPlayer.Length; ++i)
                SoundPlayer[i].mute = value;
        }
    }

    /// <summary>
    /// 使用第一個AudioSource播放音效
    /// </summary>
    /// <param name="clip"></param>
    public void PlaySound(AudioClip clip)
    {
		if (clip == null)
			return;
        SoundPlayer[0].PlayOneShot(clip);
    }

    /// <summary>
    /// 使用額外的AudioSource播放音效 (ex 武器，血量)
    /// </summary>
    /// <param name="channel"></param>
    /// <param name="clip"></param>
    /// <param name="bLoop"></param>
    public void PlaySound(eSOUNDCHANNEL channel, AudioClip clip, bool bLoop)
    {
        if (clip == null)
            return;

        // A looping sound replaces the channel's clip and keeps playing until StopSound or
        // StopAllSound. A one-shot plays over whatever the channel holds without replacing its
        // clip, and the loop flag set here stays on the source.
        if (bLoop)
        {
            SoundPlayer[(int)channel].loop = true;
            SoundPlayer[(int)channel].clip = clip;
            SoundPlayer[(int)channel].Play();
        }
        else
        {
            SoundPlayer[(int)channel].PlayOneShot(clip);
        }
    }

    public void StopSound(eSOUNDCHANNEL channel)
    {
        string s = string.Format("stopsound {0}", (int)channel);
        DebugConsole.Log(s, DebugConsole.MessageType.NORMAL);
        SoundPlayer[(int)channel].Stop();
    }

    public void StopAllSound()
    {
        for (int i = 0; i < SoundPlayer.Length; ++i)
            SoundPlayer[i].Stop();
    }

    public bool IsSoundPlaying(eSOUNDCHANNEL channel)
    {
        return SoundPlayer[(int)channel].isPlaying;
    }
}
