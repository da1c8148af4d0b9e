/*
 * Plays audio clips, each on its own AudioSource added to one persistent object, and tracks them
 * so sound and music volumes and fades can be driven from one place. PlaySound creates and
 * registers a source, PlaySoundFadeOut marks a source for fading, and the two volume setters push
 * new levels to sources that are not fading. UpdateFadeState must run every frame: it steps the
 * fades and removes finished or destroyed sources from the shared list. Sources created with
 * bOwnSource are not registered, so none of this touches them until they are passed to
 * PlaySoundFadeOut.
 */
using System.Collections.Generic;
using UnityEngine;

// 音效播放: 每個音效一個 AudioSource (放在常駐物件 SoundPlayer 上), 音量分音效/音樂兩類, 支援淡入淡出
public static class SoundPlayer
{
    public enum FadeType
    {
        None,
        In,
        Out,
    }

    public enum SoundType
    {
        Sound,
        Music,
    }

    // 淡入淡出: 音量由 0 到 1 (或 1 到 0) 所需秒數
    public const float FadeTime = 1f;

    /// <summary>
    /// One registered source, with the volume class it follows and its current fade direction; None
    /// means it sits at the class volume.
    /// </summary>
    private class PlayingSound
    {
        public AudioSource m_Source;
        public SoundType m_Type;
        public FadeType m_Fade;
    }

    private static GameObject m_Root;
    private static List<PlayingSound> m_Sounds = new List<PlayingSound>();
    private static float m_SoundVolume = 1f;
    private static float m_MusicVolume = 1f;

    private static GameObject Root
    {
        get
        {
            // Unity's overloaded null check also catches a root destroyed elsewhere, so a new root
            // is built on next use. The list is cleared then because its entries pointed at
            // sources on the old root.
            if (m_Root == null)
            {
                m_Root = new GameObject("SoundPlayer");
                Object.DontDestroyOnLoad(m_Root);
                m_Root.AddComponent<SoundFadeUpdate>();
                m_Sounds.Clear();
            }
            return m_Root;
        }
    }

    private static float TypeVolume(SoundType Type)
    {
        return Type == SoundType.Music ? m_MusicVolume : m_SoundVolume;
    }

    // 播放音效, 回傳播放中的 AudioSource (clip 為 null 時回傳 null) bOwnSource
    public static AudioSource PlaySound(AudioClip Clip, bool bLoop = false, FadeType Fade = FadeType.None, SoundType Type = SoundType.Sound, bool bOwnSource = false)
    {
        if (Clip == null)
        {
            return null;
        }
        AudioSource source = Root.AddComponent<AudioSource>();
        source.clip = Clip;
        source.loop = bLoop;
        // A fade-in starts silent and UpdateFadeState raises it to the class volume. Other sources
        // start at the class volume.
        source.volume = (Fade == FadeType.In) ? 0f : TypeVolume(Type);
        source.Play();
        // Owned sources are not registered, so the fade update never destroys them and volume
        // changes never reach them.
        if (!bOwnSource)
        {
            PlayingSound sound = new PlayingSound();
            sound.m_Source = source;
            sound.m_Type = Type;
            sound.m_Fade = Fade;
            m_Sounds.Add(sound);
        }
        return source;
    }

    // 淡出後停止
    public static void PlaySoundFadeOut(AudioSource Source)
    {
        if (Source == null)
        {
            return;
        }
        PlayingSound sound = m_Sounds.Find((PlayingSound s) => s.m_Source == Source);
        if (sound == null)
        {
            // A source not yet tracked, such as an owned one, is registered here as the Sound
            // class. The class only sets the target of a fade-in, so a fade-out is not affected by
            // it.
            sound = new PlayingSound();
            sound.m_Source = Source;
            sound.m_Type = SoundType.Sound;
            m_Sounds.Add(sound);
        }
        sound.m_Fade = FadeType.Out;
    }

    public static void SetSoundVolumn(float Volume)
    {
        m_SoundVolume = Mathf.Clamp01(Volume);
        ApplyVolume(SoundType.Sound);
    }

    public static void SetMusicVolumn(float Volume)
    {
        m_MusicVolume = Mathf.Clamp01(Volume);
        ApplyVolume(SoundType.Music);
    }

    private static void ApplyVolume(SoundType Type)
    {
        foreach (PlayingSound sound in m_Sounds)
        {
            // Fading sources are skipped. A fade-in reads the new class volume each frame anyway,
            // and a fade-out ignores it.
            if (sound.m_Source != null && sound.m_Type == Type && sound.m_Fade == FadeType.None)
            {
                sound.m_Source.volume = TypeVolume(Type);
            }
        }
    }

    // 每個 frame 更新淡入淡出; 淡出完的音效停止並移除, 已停止或已刪除的音效移出清單
    public static void UpdateFadeState()
    {
        // Volume moves by one unit per FadeTime seconds. At 60 fps the step is about 0.0167, so
        // fading in to a target of 0.5 takes about 30 frames.
        float step = Time.deltaTime / FadeTime;
        // Walks backwards so that RemoveAt does not shift entries that are still to be visited.
        for (int i = m_Sounds.Count - 1; i >= 0; --i)
        {
            PlayingSound sound = m_Sounds[i];
            AudioSource source = sound.m_Source;
            // A clip that has finished playing, or a source destroyed elsewhere, ends its entry.
            // The component is destroyed so the root does not pile up AudioSources.
            if (source == null || !source.isPlaying)
            {
                if (source != null)
                {
                    Object.Destroy(source);
                }
                m_Sounds.RemoveAt(i);
                continue;
            }
            float target = TypeVolume(sound.m_Type);
            switch (sound.m_Fade)
            {
            case FadeType.In:
                // If the target was lowered below the current volume, Min snaps the volume
                // straight down to the new target.
                source.volume = Mathf.Min(target, source.volume + step);
                if (source.volume >= target)
                {
                    sound.m_Fade = FadeType.None;
                }
                break;
            case FadeType.Out:
                source.volume = Mathf.Max(0f, source.volume - step);
                if (source.volume <= 0f)
                {
                    source.Stop();
                    Object.Destroy(source);
                    m_Sounds.RemoveAt(i);
                }
                break;
            }
        }
    }
}
