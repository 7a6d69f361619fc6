/*
 * Plays music and sound effects on two AudioSources taken from a prefab that InitializeManager
 * loads, and saves each mute flag in PlayerPrefs. PlayOnce loads a clip by id through
 * ResourceManager the first time and caches it. Music is reloaded whenever the track changes, and
 * its bundle is unloaded when it is replaced or muted. PlayOnceSingle ignores repeat calls for an
 * id until a delay that OnUpdate counts down has run out. InitializeManager must run before
 * anything else, because the properties use the AudioSource fields directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using echo.common.structures;

public class AudioManager : Manager<AudioManager>
{
    public const string AUDIO_AB_NAME = "Prefab/System/AudioManager";
    public const string AUDIO_PATH = "Audio/";
    public const string AUDIO_MUTE_KEY_NAME = "Audio_AudioMuteKey";
    public const string Music_MUTE_KEY_NAME = "Audio_MusicMuteKey";

    private AudioSource m_audioSource;
    private AudioSource m_musicSource;
    private string m_curPlayingMusic;
    /// <summary>
    /// Mirrors the keys of m_audioSingleDict so OnUpdate can walk them by index while removing
    /// expired ones.
    /// </summary>
    private List<string> m_audioSingleList = new List<string>();
    /// <summary>
    /// Seconds left before each id may play again through PlayOnceSingle.
    /// </summary>
    private Dictionary<string, float> m_audioSingleDict = new Dictionary<string, float>();
    /// <summary>
    /// Clip cache filled by PlayOnce; entries are never removed.
    /// </summary>
    private Dictionary<string, AudioClip> m_loadedAudioClipDict = new Dictionary<string, AudioClip>();
    public bool IsAudioMute
    {
        set
        {
            m_audioSource.mute = value;
            PlayerPrefs.SetInt(AUDIO_MUTE_KEY_NAME, value ? 1 : 0);
        }
        get { return m_audioSource.mute; }
    }
    public bool IsMusicMute
    {
        set
        {
            m_musicSource.mute = value;
            PlayerPrefs.SetInt(Music_MUTE_KEY_NAME, value ? 1 : 0);
            // Unmuting replays the remembered track. forcePlay is required because the id equals
            // m_curPlayingMusic, which PlayMusic would otherwise skip.
            if (!value)
            {
                if (m_curPlayingMusic != null)
                {
                    PlayMusic(m_curPlayingMusic, true);
                }
            }               
            else
            {
                // Muting clears the clip and unloads its bundle, but keeps m_curPlayingMusic so
                // unmuting can restore it.
                m_musicSource.clip = null;
                ResourceManager.UnloadAssetBundle(AudioManager.AUDIO_PATH + m_curPlayingMusic, true);
            }
        }
        get { return m_musicSource.mute; }
    }

    public void InitializeManager(GameBase gameBase)
    {
        var go = ResourceManager.AllocObjectSync(AUDIO_AB_NAME);
        go.transform.SetParent(gameBase.transform);
        m_audioSource = go.transform.Find("Audio").GetComponent<AudioSource>();
        m_musicSource = go.transform.Find("Music").GetComponent<AudioSource>();
        InitMessage();
        // A missing key reads as 0, which leaves the source unmuted. Setting through the
        // properties applies the stored flags to the sources.
        IsAudioMute = PlayerPrefs.GetInt(AUDIO_MUTE_KEY_NAME) == 1;
        IsMusicMute = PlayerPrefs.GetInt(Music_MUTE_KEY_NAME) == 1;
    }

    public void PlayMusic(string id, bool forcePlay = false)
    {
        // When music is muted, or the same id is requested without forcePlay, only the id is
        // remembered. A later unmute then starts that track.
        if (!IsMusicMute && (forcePlay || id != m_curPlayingMusic))
        {
            if (m_curPlayingMusic != null)
            {
                ResourceManager.UnloadAssetBundle(AudioManager.AUDIO_PATH + m_curPlayingMusic, true);
            }
            AudioClip clip = ResourceManager.LoadPrefabSync(AUDIO_PATH + id) as AudioClip;
            // The new bundle is released with false right after the clip is taken. The previous
            // track's bundle was released with true above.
            ResourceManager.UnloadAssetBundle(AUDIO_PATH + id, false);
            m_musicSource.clip = clip;
            m_musicSource.Play();
            m_curPlayingMusic = id;
        }
        else
        {
            m_curPlayingMusic = id;
        }
    }


    public void PlayOnce(string id)
    {
        if (!IsAudioMute)
        {
            // Only the first play of an id loads from ResourceManager; later plays reuse the
            // cached clip.
            if (!m_loadedAudioClipDict.ContainsKey(id))
            {
                AudioClip audioClip = ResourceManager.LoadPrefabSync(AUDIO_PATH + id) as AudioClip;
                m_loadedAudioClipDict.Add(id, audioClip);
                ResourceManager.UnloadAssetBundle(AUDIO_PATH + id, false);
            }
            m_audioSource.PlayOneShot(m_loadedAudioClipDict[id]);
        }
    }

    public void PlayOnceSingle(string id, float delay)
    {
        // The id is recorded even when audio is muted, so it stays blocked for the delay. Example:
        // two coin messages 0.1 s apart with delay 0.2 play only once.
        if (!m_audioSingleDict.ContainsKey(id))
        {
            PlayOnce(id);
            m_audioSingleList.Add(id);
            m_audioSingleDict.Add(id, delay);
        }
    }

    public void PlayOnceSingle(string[] ids, float delay)
    {
        // ids must not be empty; Random.Range(0, 0) returns 0, and indexing an empty array throws.
        string id = ids[UnityEngine.Random.Range(0, ids.Length)];
        PlayOnceSingle(id, delay);
    }

    public bool CheckAudioSingle(string id)
    {
        return m_audioSingleDict.ContainsKey(id);
    }

    /// <summary>
    /// Only ends the repeat block early; a clip that is already playing is not stopped.
    /// </summary>
    public void StopAudioSingle(string id)
    {
        if (m_audioSingleDict.ContainsKey(id))
        {
            m_audioSingleList.Remove(id);
            m_audioSingleDict.Remove(id);
        }
    }


    public void OnUpdate(float deltaTime)
    {
        if (m_audioSingleList.Count > 0)
        {
            for (int i = 0; i < m_audioSingleList.Count; i++)
            {
                string id = m_audioSingleList[i];
                m_audioSingleDict[id] -= deltaTime;
                if (m_audioSingleDict[id] <= 0)
                {
                    // Swap-remove: the last id is moved into slot i and i is decremented so that
                    // id is checked this same frame. Example: [a,b,c] with a expired at i=0
                    // becomes [c,b], and c is checked next. Order is not kept.
                    m_audioSingleList[i--] = m_audioSingleList[m_audioSingleList.Count - 1];
                    m_audioSingleDict.Remove(id);
                    m_audioSingleList.RemoveAt(m_audioSingleList.Count - 1);
                }
            }
        }
    }

    private void InitMessage()
    {
        // Each message name maps to one clip. Only the UI_GetCoin handler goes through
        // PlayOnceSingle, so bursts of that message play at most once per 0.2 s.
        MsgManager.Instance.AddObserver("消耗金币", obj => PlayOnce("UI_Purchase"));
        MsgManager.Instance.AddObserver("获得金币", obj => PlayOnceSingle("UI_GetCoin", 0.2f));
        MsgManager.Instance.AddObserver("获得经验", obj => PlayOnce("UI_GetExp"));
        MsgManager.Instance.AddObserver("行为阻挡", obj => PlayOnce("UI_Refused"));
        MsgManager.Instance.AddObserver("BattleStateEnterAttack", obj => PlayOnce("Battle_Start"));
    }
}
