/*
 * Lazily creates one shared Audios instance and an empty AudiosContainer scene object, then hands
 * out AudioSource components keyed by enum name. GetAudio reuses the source on a container child
 * named after the enum value; otherwise it loads the clip of the same name and builds a new object
 * whose source does not play on awake. Instance must be read before GetAudio, because GetAudio
 * uses the container that Instance creates.
 */
using UnityEngine;

/// <summary>
/// 音频类，提供音频播放相关函数。
/// </summary>
public class Audios
{
    /// <summary>
    /// 音频名称，命名按照功能来命名。
    /// </summary>
    public enum Name { 
        ButtonOver,
        ButtonClick,
        Counter, 
        CounterDown, 
        CounterDownOver, 
        DiskDropdown, 
        DiskPopup, 
        ShowPanel, 
        StackPushError,
        Recover,
        Forzen,
        Warning,
        BGM_0,
        BGM_1,
        BGM_2
    }
    private const string AudioPath = "Audios";
    /// <summary>
    /// 实例。
    /// </summary>
    private static Audios instance;
    private static GameObject audiosContainer;
    public static Audios Instance
    {
        get
        {
            // The container is checked apart from the instance, so a destroyed container object is
            // rebuilt while the instance is kept.
            if (audiosContainer == null)
            {
                audiosContainer = new GameObject("AudiosContainer");
            }
            if (instance == null)
            {
                instance = new Audios();
            }
            return instance;
        }
    }

    public AudioSource GetAudio(Name audioName, bool inContainer = true, bool loop = false)
    {
        // 查询容器里有没有指定名称的音频播放器。
        Transform findObj = audiosContainer.transform.Find(audioName.ToString());
        if (findObj != null)
        {
            return findObj.GetComponent<AudioSource>();
        }

        // Loads Resources/Audios/<enum name>, for example Audios/ButtonClick for Name.ButtonClick.
        AudioClip clip = Resources.Load(AudioPath + "/" + audioName, typeof(AudioClip)) as AudioClip;
        GameObject audio = new GameObject(audioName.ToString());
        // With inContainer false the object stays at scene root, so the name lookup never finds it
        // and each call creates another object.
        if (inContainer)
        {
            audio.transform.parent = audiosContainer.transform;
        }

        AudioSource source = audio.AddComponent<AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
        source.loop = loop;
        return source;
    }
}
