/*
 * Plays the game's sound effects and background music through two AudioSources found in the scene.
 * LoadSounds must run first, because every other method uses the fields it sets: it loads each
 * effect clip from Resources and takes the main camera's AudioSource for effects and the
 * BackgroundMusic object's AudioSource for music. Effect methods check GameDataScript's
 * soundEnabled flag on each call. Music is loaded asynchronously, with the clip chosen by working
 * mode, and then started through EnableBackgroundMusic, which checks musicEnabled.
 */
using UnityEngine;

public class AudioManager : Singleton<AudioManager> {

    // Sound clips.
    AudioClip sound__cakeHit;
    AudioClip sound__hitOnHead;
    AudioClip sound__buttonClick;
    AudioClip sound__tick;
    AudioClip sound__buzzer;
    AudioClip sound__stars;
    AudioClip sound__timeUp;
    AudioClip sound__click;

    AudioSource soundsAudioSource;
    AudioSource musicAudioSource;

    public void LoadSounds() {
        // Resources.Load returns null for a missing asset, and the as cast yields null for an
        // asset that is not an AudioClip, so a bad name leaves the field null without an error
        // here.
        sound__cakeHit = Resources.Load("cake_hit_1") as AudioClip;
        sound__hitOnHead = Resources.Load("hit_on_head") as AudioClip;
        sound__buttonClick = Resources.Load("click") as AudioClip;
        sound__tick = Resources.Load("tick") as AudioClip;
        sound__buzzer = Resources.Load("buzzer_sound") as AudioClip;
        sound__stars = Resources.Load("stars_sound") as AudioClip;
        sound__timeUp = Resources.Load("timeup_sound") as AudioClip;
        sound__click = Resources.Load("ui_button_click") as AudioClip;

        soundsAudioSource = Camera.main.gameObject.GetComponent<AudioSource>();

        musicAudioSource = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
    }

    public void PlayCakeHit() {
        if (GameDataScript.Instance.soundEnabled) {
            // PlayOneShot lets several effects overlap on the one shared source instead of cutting
            // each other off.
            soundsAudioSource.PlayOneShot(sound__cakeHit);
        }
    }

    public void playHitOnHead() {
        if (GameDataScript.Instance.soundEnabled) {
            soundsAudioSource.PlayOneShot(sound__hitOnHead);
        }
    }

    public void playClick() {
        if (GameDataScript.Instance.soundEnabled) {
            soundsAudioSource.PlayOneShot(sound__buttonClick);
        }
    }

    public void playTick() {
        if (GameDataScript.Instance.soundEnabled) {
            soundsAudioSource.PlayOneShot(sound__tick);
        }
    }

    public void playBuzzer() {
        if (GameDataScript.Instance.soundEnabled) {
            soundsAudioSource.PlayOneShot(sound__buzzer);
        }
    }

    public void playStarsSound() {
        if (GameDataScript.Instance.soundEnabled) {
            soundsAudioSource.PlayOneShot(sound__stars);
        }
    }

    public void playTimeUpSound() {
        if (GameDataScript.Instance.soundEnabled) {
            soundsAudioSource.PlayOneShot(sound__timeUp);
        }
    }

    public void playClickSound() {
        if (GameDataScript.Instance.soundEnabled) {
            soundsAudioSource.PlayOneShot(sound__click);
        }
    }

    /// <summary>
    /// Sets the background music type (must be called after GameData is loaded).
    /// </summary>
    public void SetBackgroundMusicType() {
        StartCoroutine(LoadMusicInBackground());
    }

    /// <summary>
    /// The async load keeps frames running while the clip loads, and the coroutine resumes after
    /// the yield once the request is done.
    /// </summary>
    System.Collections.IEnumerator LoadMusicInBackground() {
        ResourceRequest request;
        if (GameDataScript.Instance.workingMode == GameDataScript.WorkingModeEnum.Adults) {
            request = Resources.LoadAsync("bk_music_adults", typeof(AudioClip));
        } else {
            request = Resources.LoadAsync("bk_music_kids", typeof(AudioClip));
        }

        yield return request;
        musicAudioSource.clip = request.asset as AudioClip;
        EnableBackgroundMusic(true);
    }

    /// <summary>
    /// Enabling starts playback only when the player's musicEnabled setting is on and nothing is
    /// already playing, so a call with true while music is off does nothing rather than stopping
    /// it; disabling stops only a source that is playing.
    /// </summary>
    public void EnableBackgroundMusic(bool enable) {
        if (enable && GameDataScript.Instance.musicEnabled && !musicAudioSource.isPlaying) {
            musicAudioSource.Play();
        } else if (!enable && musicAudioSource.isPlaying) {
            musicAudioSource.Stop();
        }
    }

    public void SetBackgroundMusicVolume(float volume) {
        musicAudioSource.volume = volume;
    }
}
