/*
 * Plays one-shot sound effects and a looping background track through the static Instance, which
 * is kept across scene loads. Path overloads load a clip from Resources and forward to the clip
 * overloads. Effects reuse or add an AudioSource on a target object, while background music keeps
 * one source on this object in BGMSource. Fades run in FadeCoroutine over FadeTime, and the
 * setters change values that later calls read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance
    {
        get;
        private set;
    }
    //背景音乐播放器
    private AudioSource BGMSource;
    //声音播放时的随机音调范围
    private Vector2 Pitch = new Vector2(0.95f, 1.05f);
    //BGM淡入淡出时间
    private float FadeTime = 2.5f;

    /// <summary>
    /// 初始化函数
    /// </summary>
    void Awake()
    {
        // Assigned on every Awake, so if a second manager awakes later, Instance points at the
        // newer one.
        Instance = this;
        
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 设置整体音量
    /// </summary>
    /// <param name="Volume">音量</param>
    public void SetVolume(float Volume)
    {
        // 0-1
        AudioListener.volume = Volume;
    }
    /// <summary>
    /// 播放3D音效
    /// </summary>
    /// <param name="source">组件所挂载的游戏对象</param>
    /// <param name="Clip3D">3D音效</param>
    /// <param name="Volume">音量</param>
    /// <param name="MaxDistance">衰减的最大距离</param>
    /// <param name="PitchRandom">是否启用随机播放速度</param>
    public void Play(GameObject source, AudioClip Clip3D, float Volume = 1, float MaxDistance = 10, bool PitchRandom = true)
    {
        // The target's first AudioSource is reused and its rolloff, volume, distance and spatial
        // settings are overwritten, so later sounds on that source inherit them; PlayOneShot lets
        // clips overlap on one source.
        AudioSource audio = CreatorAudioSource(source);

        // Linear rolloff with minDistance 0 makes loudness fall evenly to silence at MaxDistance,
        // e.g. half volume at 5 units with the default 10.
        audio.rolloffMode = AudioRolloffMode.Linear;    //声音衰减为线性模式 
        audio.volume = Volume;                          //设置音量
        audio.minDistance = 0;                          //听得见的范围下限
        audio.maxDistance = MaxDistance;                //听得见的范围上限
        audio.spatialBlend = 1;                         //空间音效
        audio.spatialize = true;                        //启用空间化

        //播放速度
        audio.pitch = PitchRandom ? Random.Range(Pitch.x, Pitch.y) : 1;

        //播放音效
        audio.PlayOneShot(Clip3D);
    }
    /// <summary>
    /// 播放3D音效
    /// </summary>
    /// <param name="source">组件所挂载的游戏对象</param>
    /// <param name="URL">相对于Resources文件夹的音频剪辑路径</param>
    /// <param name="Volume">音量大小</param>
    /// <param name="MaxDistance">音效衰减的最大范围</param>
    public void Play(GameObject source,string URL,float Volume = 1, float MaxDistance = 10,bool PitchRandom = true)
    {
        if (string.IsNullOrEmpty(URL))
        {
            Debug.LogError("无效的剪辑路径,请传入正确的Resources音频资源路径!");
            return;
        }
        AudioClip clip = Resources.Load<AudioClip>(URL);

        if(!clip)
        {
            Debug.LogError("找不到剪辑,请检查路径名称!");
        }
        Play(source, clip, Volume, MaxDistance, PitchRandom);
    }
    /// <summary>
    /// 播放2D音效
    /// </summary>
    /// <param name="Clip2D">2D剪辑</param>
    /// <param name="Volume">音量</param>
    public void Play(AudioClip Clip2D,float Volume = 1)
    {
        // This is the manager's own AudioSource, the same component PlayBGM stores in BGMSource,
        // so 2D effects share the background music source.
        AudioSource audio = CreatorAudioSource(gameObject);

        audio.PlayOneShot(Clip2D, Volume);
    }
    /// <summary>
    /// 播放2D音效
    /// </summary>
    /// <param name="URL">相对于Resources文件夹的音频剪辑路径</param>
    /// <param name="Voluem">音量</param>
    public void Play(string URL, float Voluem = 1)
    {
        if (string.IsNullOrEmpty(URL))
        {
            Debug.LogError("无效的剪辑路径,请传入正确的Resources音频资源路径!");
            return;
        }
        AudioClip clip = Resources.Load<AudioClip>(URL);

        if (!clip)
        {
            Debug.LogError("找不到剪辑,请检查路径名称!");
        }
        Play(clip, Voluem);
    }
    public void PlayBGM(AudioClip BGM, float Voluem = 1, bool Fade = false)
    { 
        if(BGMSource == null)
        {
            BGMSource = CreatorAudioSource(gameObject);
        }

        BGMSource.playOnAwake = false;
        BGMSource.loop = true;
        BGMSource.clip = BGM;
        // Starting at zero lets a fade-in ramp up from silence; without a fade, the next branch
        // sets the target volume at once.
        BGMSource.volume = 0;

        if(Fade)
        {
            StartCoroutine(FadeCoroutine(false, Voluem));
        }
        else
        {
            BGMSource.volume = Voluem;
            BGMSource.Play();
        }      
    }

    public void PlayBGM(string bgmURL,float Voluem = 1, bool Fade = false)
    {
        if (string.IsNullOrEmpty(bgmURL))
        {
            Debug.LogError("无效的背景音乐路径,请传入正确的Resources音频资源路径!");
            return;
        }
        AudioClip BGM = Resources.Load<AudioClip>(bgmURL);

        if (!BGM)
        {
            Debug.LogError("找不到背景音乐,请检查路径名称!");
        }
        PlayBGM(BGM, Voluem, Fade);
    }
    public void PauseBGM()
    {
        if(!BGMSource)
        {
            Debug.LogError("找不到背景音乐播放器!");
            return;
        }

        // Acts as a toggle: a playing track is paused, otherwise Play is called on the stored
        // clip.
        if (BGMSource.isPlaying)
            BGMSource.Pause();
        else
            BGMSource.Play();
    }
    public void StopBGM(bool Fade = false)
    {
        if (!BGMSource)
        {
            Debug.LogError("找不到背景音乐播放器!");
            return;
        }
        // isPlaying is false while paused, so a paused track is not stopped here and only the
        // warning is logged.
        if(!BGMSource.isPlaying)
        {
            Debug.LogWarning("当前没有在播放BGM!");
            return;
        }

        if (Fade)
        {
            StartCoroutine(FadeCoroutine(true, 0));
        }
        else
        {
            BGMSource.Stop();
        }
    }
    public void SetFadeTime(float second)
    {
        FadeTime = second;
    }
    /// <summary>
    /// 设置音调随机浮动的范围
    /// </summary>
    /// <param name="min">浮动下限</param>
    /// <param name="max">浮动上限</param>
    public void SetPitchRange(float min, float max)
    {
        // Read by every later 3D Play with PitchRandom; e.g. (0.9, 1.1) lets the pitch vary by up
        // to 10% either way, while the default gives up to 5%.
        Pitch.x = min;
        Pitch.y = max;
    }

    //创建音源组件
    AudioSource CreatorAudioSource(GameObject GO)
    {
        // GetComponent returns an existing AudioSource first, so repeated calls on the same object
        // share one source instead of adding more.
        AudioSource source = GO.GetComponent<AudioSource>();

        //如果组件不存在，则添加
        if (!source)
        {
            source = GO.AddComponent<AudioSource>();
        }
        //如果依然没有找到，则输出错误
        if (!source)
        {
            Debug.Log("无法创建音源,请检查游戏对象设置!");
        }
        return source;
    }

    //BGM淡入淡出的协程
    IEnumerator FadeCoroutine(bool Fade, float endVoluem)
    {
        // Fade true fades out from the current volume and stops at the end; false fades in from 0
        // after starting playback. Example: fading in to 0.8 with FadeTime 2.5 gives 0.4 after
        // 1.25 seconds.
        float startVoluem = 0;
        float time = 0;
        if (Fade)
        {
            startVoluem = BGMSource.volume;
        }
        else
        {
            BGMSource.Play();
        }
        while (time <= FadeTime)
        {

            BGMSource.volume = Mathf.Lerp(startVoluem, endVoluem, time / FadeTime);

            time += Time.deltaTime;
            yield return null;
        }
        // The loop ends once time passes FadeTime, so the last lerp may fall short of the target;
        // this sets it exactly.
        BGMSource.volume = endVoluem;
        
        if (Fade)
        {
            BGMSource.Stop();
        }
    }
}
