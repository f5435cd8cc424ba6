/*
 * Plays background music on the AudioSource attached to this object, and plays sound effects
 * through a second AudioSource that Start adds. Every effect is scaled by a shared effect volume,
 * which the on/off methods set to 0 or 1. Effects requested by path are loaded through
 * AssetManager once and kept in a dictionary keyed by that path. Positional effects take
 * AudioSources from an object pool, which activates them when taken and deactivates them when
 * returned after playback. Start must run before any effect plays, because Start creates the
 * effect source and the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    /// <summary>
    /// Background-music source, fetched from this same GameObject in Awake, so one must be attached
    /// there.
    /// </summary>
    public AudioSource asource;
    /// <summary>
    /// 音频状态
    /// </summary>
    public static bool audioStauts=true;
    /// <summary>
    /// 最大发声体
    /// </summary>
    public int MaxSourceCount;
    /// <summary>
    /// 最小发声体
    /// </summary>
    public int MinSourceCount;
    /// <summary>
    /// 背景音乐音量
    /// </summary>
    private float bgmVolume = 1;
    //音效音量
    private float seVolume = 1;
    //对象池
    private HObjectPool<AudioSource> pool;
    //单个音效播放器
    private AudioSource soundEffectSource;
    //音频缓存
    Dictionary<string, AudioClip> audioCache = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Assigned in Awake, so the most recently awakened AudioManager is the one other scripts
    /// reach.
    /// </summary>
    public static AudioManager Instance;
    void Awake()
    {
        asource = GetComponent<AudioSource>();
        Instance = this;
    }
    /// <summary>
    /// 设置音频状态
    /// </summary>
    public void SetAudioStatus(bool status)
    {
        // Kept in a static field, so the chosen state outlives this instance and is re-applied by
        // the next one's Start.
        audioStauts = status;
        // False silences both music and effects; true restores music to bgmVolume (1 unless
        // changed) and effects to 1.
        if (status == false)
        {
            AudioClose();
        }
        else
        {
            AudioOpen();
        }
    }
    /// <summary>
    /// 关闭音效音量
    /// </summary>
    public void SEClose()
    {
        // Affects only effects started afterwards, because PlayOneShot takes its volume at the
        // moment of the call.
        seVolume = 0;
    }
    /// <summary>
    /// 开启音效音量
    /// </summary>
    public void SEOpen()
    {
        seVolume = 1;
    }
    /// <summary>
    /// 关闭背景音乐音量
    /// </summary>
    public void BGMClose()
    {
        // Writes the source volume directly and leaves bgmVolume untouched, so a later AudioOpen
        // still restores the stored level.
        asource.volume =0;
    }
    /// <summary>
    /// 启动背景音乐音量
    /// </summary>
    public void BGMOpen()
    {
        asource.volume = 1;
    }

    /// <summary>
    /// 关闭音频
    /// </summary>
    public void AudioClose()
    {
        asource.volume = 0;
        seVolume = 0;
    }
    /// <summary>
    /// 开启音频
    /// </summary>
    public void AudioOpen()
    {
        asource.volume = bgmVolume;
        seVolume = 1;
    }

    void Start()
    {
        // Kept separate from asource, so one-shot effects never replace or stop the music clip.
        soundEffectSource = gameObject.AddComponent<AudioSource>();//初始化单个播放器
        pool = BerryObjectPool.CreateObjectPool<AudioSource>("audiopool");
        // The recycle and get callbacks toggle the GameObject's active state, so idle pooled
        // sources stay disabled.
        pool.SetOnRecycleEvent(OnRecely);
        pool.SetOnGetEvent(OnGet);
        // Re-applies the static state, so a mute chosen under an earlier instance still holds.
        SetAudioStatus(audioStauts);
    }

    void OnRecely(AudioSource source)
    {
        source.gameObject.SetActive(false);
    }
    void OnGet(AudioSource source)
    {
        source.gameObject.SetActive(true);
    }
    private void InitAudioSource()
    {
    }
    /// <summary>
    /// 改变背景音乐
    /// </summary>
    public void ChangeBackgroundM(string audioName)
    {
        // Music clips are loaded on every change and are not put into audioCache, unlike effects.
        AudioClip ab = AssetManager.Instance.LoadAudioClip(audioName, "");
        asource.clip = ab;
        asource.Play();
    }
    /// <summary>
    /// 播放音频
    /// </summary>
    public void PlayAudioClip(AudioClip clip)
    {
        // PlayOneShot lets several effects overlap on the single effect source.
        soundEffectSource.PlayOneShot(clip, seVolume);
    }
    public void PlayAudioClip(AudioClip clip, float volume)
    {
        // The volumes multiply: with effects on (1) and volume 0.5, the clip plays at 0.5; with
        // effects off (0), it is silent whatever volume is passed.
        soundEffectSource.PlayOneShot(clip, seVolume * volume);
    }
    public void PlayAudioClip(string clipPath)
    {
        // On a cache hit the stored clip plays without another load, and the early return keeps
        // Add below from meeting a duplicate key.
        if (audioCache.ContainsKey(clipPath))
        {
            PlayAudioClip(audioCache[clipPath]);
            return;
        }
        AudioClip ab = AssetManager.Instance.LoadAudioClip(clipPath, "");
        PlayAudioClip(ab);
        // Cached only after playing, so the first request for a path both loads and plays.
        audioCache.Add(clipPath, ab);
    }

    public void PlayAudioClip(string clipPath, float volume)
    {
        if (audioCache.ContainsKey(clipPath))
        {
            PlayAudioClip(audioCache[clipPath], volume);
            return;
        }
        AudioClip ab = AssetManager.Instance.LoadAudioClip(clipPath, "");
        PlayAudioClip(ab, volume);
        audioCache.Add(clipPath, ab);
    }
    /// <summary>
    /// 在制定位置播放音效
    /// </summary>
    public void PlayAudioClip(AudioClip clip, Vector3 audioPos)
    {
        AudioSource source = null;
        // Creates a new GameObject when the pool has nothing to hand out; that source is also
        // recycled once it finishes, so the pool grows to the peak number of overlapping
        // positional effects.
        if (pool.HasNext())
        {
            source = pool.GetObject();
        }
        else
        {
            GameObject SourceObj = new GameObject("AudioSource");
            source = SourceObj.AddComponent<AudioSource>();
        }
        source.gameObject.transform.position = audioPos;
        source.PlayOneShot(clip, seVolume);
        // Makes the sound fully 3D (spatialBlend 1), with no Doppler shift and a fall-off between
        // 1 and 1.7 units.
        source.dopplerLevel = 0;
        source.minDistance = 1f;
        source.maxDistance = 1.7f;
        source.spatialBlend = 1;
        RecycleAudio(source);
    }
    /// <summary>
    /// Starts a coroutine from HTimer.InTiming with an empty tick action, a condition returning
    /// source.isPlaying, and a final action that hands the source back to the pool.
    /// </summary>
    private void RecycleAudio(AudioSource source)
    {
        StartCoroutine(HTimer.InTiming(() =>
        {

        }, () =>
        {
            return source.isPlaying;
        }, () =>
        {
            pool.RecycleObject(source);
        }));

    }

    void Update()
    {

    }
    void OnDestroy()
    {
        // Pool is still null if this object is destroyed before its Start ran.
        if (pool != null)
        {
            pool.ClearPool();
        }
    }
}
