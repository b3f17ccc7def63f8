/*
 * Provides one persistent background-music controller, created on first access from a Resources
 * prefab and kept across scene loads. EnableSound and VolumeDown set flags, and UpdateSound tweens
 * the music toward the volume they imply. Each tween replaces the previous one and keeps the
 * gameplay source at the complementary volume.
 */
using UnityEngine;

public class BackgroundAudioController : MonoBehaviour
{
    public AudioSource AudioSource;
    public AudioSource GameplayAudioSource;

    private static BackgroundAudioController _i;
    /// <summary>
    /// Creates the instance on first use, so callers never need to call Init themselves.
    /// </summary>
    public static BackgroundAudioController i
    {
        get
        {
            if(_i == null)
            {
                Init();
            }

            return _i;
        }
    }

    public static void Init()
    {
        if (_i == null)
        {
            _i = Instantiate(Resources.Load<BackgroundAudioController>("Background Music"));
            DontDestroyOnLoad(_i.gameObject);
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        
    }

    bool Enable = true;
    public void EnableSound(bool Enable)
    {
        this.Enable = Enable;
        UpdateSound();
    }

    bool isVolumeDown;
    public void VolumeDown(bool VolumeDown)
    {
        isVolumeDown = VolumeDown;
        UpdateSound();
    }

    TweenAction TweenAction;
    /// <summary>
    /// Target volume is 0 when disabled, 0.3 when ducked and 1 otherwise. Any running tween is
    /// destroyed first so that two tweens don't fight over the volume.
    /// </summary>
    private void UpdateSound()
    {
        if(TweenAction != null)
        {
            Destroy(TweenAction);
        }

        float volumeTo = 1;
        if (Enable)
        {
            if (isVolumeDown)
            {
                volumeTo = 0.3f;
            }
            else
            {
                volumeTo = 1;
            }
        }
        else
        {
            volumeTo = 0;
        }

        float currentVolume = AudioSource.volume;

        // Fades from the current volume over 0.3 s regardless of time scale, so it also runs while
        // the game is paused. Music at 0.3 leaves the gameplay source at 0.7.
        TweenAction = TweenAction.addTweenAction(gameObject, (value) =>
        {
            AudioSource.volume = Mathf.Lerp(currentVolume, volumeTo, value);
            GameplayAudioSource.volume = 1 - AudioSource.volume;
        }, new Vector2(0, 1), 0.3f).ignoreTimeScale(true);
    }
}
