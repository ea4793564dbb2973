/*
 * Routes background music, an overlay track and one-shot sound effects through three AudioSources,
 * gated by two on/off flags. Changing a flag saves through GameManager.M_DataRt unless doSave is
 * false. Music toggles play or pause the main player. Effects and overlay clips are loaded from
 * Resources by name. An effect only plays when GameManager.M_Main.IsFishing matches the method
 * used.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Am;
    public AudioSource BGMPlayer;
    public AudioSource AssistantBGMPlayer;
    public AudioSource SoundPlayer;

    public bool bgmOn;
    public bool soundOn;
    public bool BGMOn
    {
        get
        {
            return bgmOn;
        }
    }
    public bool SoundOn
    {
        get
        {
            return soundOn;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Am is only assigned here, so any access to Am before this Start runs sees null.
        Am = this;
    }

    public void TurnOnMusic(bool isOn,bool doSave=true)
    {
        bgmOn = isOn;
        if (bgmOn) 
        {
            PlayBGM();
        }
        else
        {
            StopBGM();
        }

        // Passing false still updates the flag and playback but skips writing the save.
        if (doSave)
            GameManager.M_DataRt.save();
    }

    public void TurnOnSound(bool isOn, bool doSave = true)
    {
        soundOn = isOn;
        if (doSave)
            GameManager.M_DataRt.save();
    }

    public void PlayBGM()
    {
        // The isPlaying check means repeated calls leave a running clip alone.
        if (!BGMPlayer.isPlaying && BGMOn)
        {
            BGMPlayer.Play();
        }
    }
    public void ChangeBGM(string bgmName)
    {
        // The clip is swapped even while music is off, so a later PlayBGM plays the new clip.
        BGMPlayer.clip = Resources.Load<AudioClip>(bgmName);
        if(BGMOn)
            BGMPlayer.Play();
    }

    public void StopBGM()
    {
        if (BGMPlayer != null)
        {
            // Pause keeps the playback position.
            BGMPlayer.Pause();
        }
    }

    /// <summary>
    /// 会覆盖之前的，但是是一首背景乐中随机出现的。
    /// </summary>
    /// <param name="bgmName"></param>
    public void PlayAssistantBGM(string bgmName)
    {
        // The overlay only starts while the main music is actually playing; with music off or
        // paused the request is dropped.
        if (BGMPlayer.isPlaying)
        {
            if (AssistantBGMPlayer != null)
            {
                AssistantBGMPlayer.clip = Resources.Load<AudioClip>(bgmName);
                AssistantBGMPlayer.Play();
            }
        }
    }

    public void EndAssistantBGM()
    {
        if (AssistantBGMPlayer != null)
        {
            AssistantBGMPlayer.Pause();
        }
    }

    public void PlaySound(string name)
    {
        if (SoundOn)
        {
            // PlaySound and PlaySoundFishing test IsFishing in opposite ways, so for any state at
            // most one of them plays.
            if(!GameManager.M_Main.IsFishing)
            {
                AudioClip audio = Resources.Load<AudioClip>(name);
                SoundPlayer.clip = audio;
                SoundPlayer.PlayOneShot(audio);
            }
        }
    }


    public void PlaySoundFishing(string name)
    {
        if (SoundOn)
        {
            if (GameManager.M_Main.IsFishing)
            {
                AudioClip audio = Resources.Load<AudioClip>(name);
                SoundPlayer.clip = audio;
                SoundPlayer.PlayOneShot(audio);
            }
        }
    }
}
