using System;
using UnityEngine;

public class PLayerAudio : MonoBehaviour
{

    // Audio to play when the accelerator is at low revs.
    public AudioClip lowAccelClip;

    // Audio to play when the accelerator is at low revs (but the player is not pressing accelerator).
    public AudioClip lowDecelClip;

    // Audio to play when the accelerator is at high revs.
    public AudioClip highAccelClip;

    // Audio to play when the accelerator is at high revs (but the player is not pressing accelerator).
    public AudioClip highDecelClip;

    public AudioClip skidClip;


    private AudioSource m_LowAccel; // Source for the engine audio when the revs are low.
    private AudioSource m_LowDecel; // Source for the engine audio when the revs are low and the accelerator is not pressed (engine braking occuring).
    private AudioSource m_HighAccel; // Source for the engine audio when the revs are high.
    private AudioSource m_HighDecel; // Source for the engine audio when the revs are high and the accelerator is not pressed (engine braking occuring).
    private AudioSource m_Skid; // Source for the tyre skid audio

    private bool muteSounds;
    private bool isPuased;

    private void Start() {
        muteSounds = !PrefsHelper.isSound();
        m_LowAccel = SetUpEngineAudioSource(lowAccelClip);
        m_HighAccel = SetUpEngineAudioSource(highAccelClip);
        m_Skid = SetUpEngineAudioSource(skidClip);

        if (!muteSounds) {
            m_HighAccel.volume = 1f;
        }
        m_HighAccel.pitch = 0f;
    }

    public float skidVolume {
        get { return m_Skid.volume; }
        set {
            if (muteSounds) { m_Skid.volume = 0f; } else { m_Skid.volume = value; }
            }
    }

    public float pitch {
        get { return m_HighAccel.pitch; }
        set { m_HighAccel.pitch = value; }
    }

    void Update() {
        if (Time.deltaTime <= 0) {
            m_HighAccel.volume = 0f;
            m_Skid.volume = 0f;
            isPuased = true;
        } else {
            
            if(isPuased) {
                isPuased = false;
                muteSounds = !PrefsHelper.isSound();
            }
            if (!muteSounds) {
                m_HighAccel.volume = 1f;
            }
        }
    }


    // Sets up and adds new audio source to the gane object.
    private AudioSource SetUpEngineAudioSource(AudioClip clip)
    {
        // create the new audio source component on the game object and set up its properties
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = 0f;
        source.loop = true;

        // start the clip from a random point
        source.time = UnityEngine.Random.Range(0f, clip.length);
        source.Play();
        source.minDistance = 5f;
        source.maxDistance = 500f;
        source.dopplerLevel = 0f;
        return source;
    }
}
