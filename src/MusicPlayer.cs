/*
 * Keeps one background-music AudioSource in static state. Play stops and destroys the previous
 * source, then loads Music/Music{index} from Resources and starts it through SoundPlayer as music.
 * The loop and mute flags are stored apart from the source, so they carry over to the next Play.
 */
using UnityEngine;

// 背景音樂: 設定頁選的第 index 首 (Resources/Music/Music{index}), 以 SoundPlayer 的音樂音量播放; 進遊戲時靜音, 回來取消靜音
public static class MusicPlayer
{
    private static AudioSource m_Source;
    private static int m_Index = -1;
    private static bool m_bLoop = true;
    private static bool m_bMute;

    // 單曲循環
    public static bool loop
    {
        get
        {
            return m_bLoop;
        }
        set
        {
            m_bLoop = value;
            if (m_Source != null)
            {
                m_Source.loop = value;
            }
        }
    }

    public static void Play(int index)
    {
        if (m_Source != null)
        {
            m_Source.Stop();
            // Only the AudioSource component is destroyed, not the GameObject that holds it.
            Object.Destroy(m_Source);
            m_Source = null;
        }
        m_Index = index;
        AudioClip clip = Resources.Load("Music/Music" + m_Index) as AudioClip;
        m_Source = SoundPlayer.PlaySound(clip, m_bLoop, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Music, false);
        if (m_Source != null)
        {
            // Because m_bMute outlives the source, a track started while muted starts silent.
            m_Source.mute = m_bMute;
        }
    }

    public static void Mute()
    {
        m_bMute = true;
        if (m_Source != null)
        {
            m_Source.mute = true;
        }
    }

    public static void Unmute()
    {
        m_bMute = false;
        if (m_Source != null)
        {
            m_Source.mute = false;
        }
    }
}
