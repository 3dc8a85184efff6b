/*
 * Keeps one scene-wide registry that maps SoundEnum values to inspector-assigned clips, split into
 * a music library and an effects library, and plays them by adding AudioSource components to game
 * objects. The first instance to run Awake becomes the static Instance, fills both libraries and
 * hooks the optional volume sliders, whose handlers write the new level back to OptionStats. Each
 * source whose request is found in a library is kept in a music or effects list, so later volume
 * and pitch changes reach it. Music goes on the main camera, where a new track is added and the
 * previous one fades out under a coroutine that then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour 
{
	public AudioClip track_level_normal;
  public AudioClip track_level_alt_square;
  public AudioClip track_level_saw;
  public AudioClip track_level_triangle;
  public AudioClip track_main_theme;
  public AudioClip track_boss_theme;
  public AudioClip track_dies_irae;
  
  //Sound Effects
  public AudioClip effect_explosion1;
  public AudioClip effect_whoosh1;
  public AudioClip effect_walking;
  public AudioClip effect_01_transition_explosion;

  public AudioClip BatDeath;
  public AudioClip BossDeath;
  public AudioClip FlameDeath;
  public AudioClip SlimeDeath;

  public AudioClip DoorUnlock;
  public AudioClip ElevatorMotion;
  public AudioClip ElevatorShake;

  public AudioClip EnemyShoot;
  public AudioClip EnemyHit;

  public AudioClip PlayerShoot;
  public AudioClip PlayerHurt;

  public AudioClip BatteryPickup;
  public AudioClip GunPickup;
  public AudioClip HeartPickup;
  public AudioClip KeyPickup;
  public AudioClip WatchPickup;
  public AudioClip DynamitePickup;

  /// <summary>
  /// Either slider may be left unassigned; Awake hooks only those that are set.
  /// </summary>
  public Slider musicslider;
  public Slider effectslider;

  /// <summary>
  /// Dictionary.Add throws on a repeated key, so each SoundEnum may appear once across these Add
  /// calls per dictionary.
  /// </summary>
  private Dictionary<SoundEnum, AudioClip> soundTracks = new Dictionary<SoundEnum, AudioClip>();
  private Dictionary<SoundEnum, AudioClip> soundEffects = new Dictionary<SoundEnum, AudioClip>();

  /// <summary>
  /// May hold sources that were destroyed since; in Unity these compare equal to null, which the
  /// setters prune before use.
  /// </summary>
  private List<AudioSource> attachedTracks = new List<AudioSource>();
  private List<AudioSource> attachedEffects = new List<AudioSource>();
  private static SoundManager _instance = null;
  private float musicVolume = 1.0f, effectVolume = 1.0f;

  public static SoundManager Instance
  {
    get
    {
      return _instance;
    }
  }

  public void Awake()
  {
    // A later instance keeps empty libraries and unhooked sliders, while Instance still points at
    // the first.
    if(SoundManager.Instance == null)
    {
      _instance = this;

      //Initialize soundtrack library here. This is done so they can be references by Enum

      soundTracks.Add(SoundEnum.level_normal, track_level_normal);
      soundTracks.Add(SoundEnum.level_alt_square, track_level_alt_square);
      soundTracks.Add(SoundEnum.level_saw, track_level_saw);
      soundTracks.Add(SoundEnum.level_triangle, track_level_triangle);
      soundTracks.Add(SoundEnum.main_theme,track_main_theme);
      soundTracks.Add(SoundEnum.boss_theme,track_boss_theme);
      soundTracks.Add(SoundEnum.dies_irae, track_dies_irae);

      //initialize sound effects library here.

      soundEffects.Add(SoundEnum.explosion1,effect_explosion1);
      soundEffects.Add(SoundEnum.walking,effect_walking);
      soundEffects.Add(SoundEnum.whoosh1,effect_whoosh1);
      soundEffects.Add(SoundEnum.transition01Explosion,effect_01_transition_explosion);

      soundEffects.Add(SoundEnum.BatDeath, BatDeath);
      soundEffects.Add(SoundEnum.BossDeath, BossDeath);
      soundEffects.Add(SoundEnum.FlameDeath, FlameDeath);
      soundEffects.Add(SoundEnum.SlimeDeath, SlimeDeath);

      soundEffects.Add(SoundEnum.DoorUnlock, DoorUnlock);
      soundEffects.Add(SoundEnum.ElevatorMotion, ElevatorMotion);
      soundEffects.Add(SoundEnum.ElevatorShake, ElevatorShake);

      soundEffects.Add(SoundEnum.EnemyShoot, EnemyShoot);
      soundEffects.Add(SoundEnum.EnemyHit, EnemyHit);

      soundEffects.Add(SoundEnum.PlayerShoot, PlayerShoot);
      soundEffects.Add(SoundEnum.PlayerHurt, PlayerHurt);

      soundEffects.Add(SoundEnum.BatteryPickup, BatteryPickup);
      soundEffects.Add(SoundEnum.GunPickup, GunPickup);
      soundEffects.Add(SoundEnum.HeartPickup, HeartPickup);
      soundEffects.Add(SoundEnum.KeyPickup, KeyPickup);
      soundEffects.Add(SoundEnum.WatchPickup, WatchPickup);
      soundEffects.Add(SoundEnum.DynamitePickup, DynamitePickup);

      musicVolume = OptionStats.musicvolume;
      effectVolume = OptionStats.effectvolume;

      if(musicslider != null)
      {
        // The value is set before the listener is added, so this assignment does not fire the
        // change handler.
        musicslider.value = musicVolume;
        musicslider.onValueChanged.AddListener (delegate {MusicValueChangeCheck ();});
      }

      if(effectslider != null)
      {
        effectslider.value = effectVolume;
        effectslider.onValueChanged.AddListener (delegate {EffectValueChangeCheck ();});
      }
    }
  }

  /// <summary>
  /// Storing the level in OptionStats lets the next Awake start from it.
  /// </summary>
  public void EffectValueChangeCheck()
  {
    SetSoundEffectVolume(effectslider.value);
    OptionStats.effectvolume = effectslider.value;
  }
  
  public void MusicValueChangeCheck()
  {
    SetSoundTrackVolume(musicslider.value);
    OptionStats.musicvolume = musicslider.value;
  }

  /// <summary>
  /// Adds a new AudioSource on every call, so repeated calls stack sources on obj. An effect plays
  /// at effectVolume * volume, for example 0.5 * 0.8 = 0.4, while a track takes musicVolume alone.
  /// SoundEnum.none adds nothing.
  /// </summary>
  public void AttachSound(GameObject obj, SoundEnum request, bool loop = false, float pitch = 1.0f, float volume = 1.0f)
  {

    if (request != SoundEnum.none)
    {
      AudioSource audioSource = obj.AddComponent<AudioSource>();

      // The effects library is checked first, so it wins if both hold the same key.
      if (soundEffects.ContainsKey(request))
      {
        audioSource.clip = soundEffects[request];
        audioSource.volume = effectVolume * volume;
        attachedEffects.Add(audioSource);
      }

      else if (soundTracks.ContainsKey(request))
      {
        audioSource.clip = soundTracks[request];
        audioSource.volume = musicVolume;
        attachedTracks.Add(audioSource);
      }

      else
      {
        Debug.LogError("Sound requested is neither a soundtrack nor an effect. Requested " + request.ToString());
      }

      audioSource.loop = loop;
      audioSource.pitch = pitch;
      audioSource.Play();
    }
  }

  public void StartSoundTrack(SoundEnum request)
  {
    //If it's not the error track
    if(request != SoundEnum.none)
    {
      // Fades the playing track, but the new track is attached right away, so the old one fades
      // under it for 5 seconds.
      if(Camera.main.GetComponent<AudioSource>() != null)
      {
        StopSoundTrack(5.0f);
      }

      AttachSound(Camera.main.gameObject, request, true);
    }
  }

  /// <summary>
  /// Fades only one source per call and does nothing if the main camera has no AudioSource.
  /// </summary>
  public void StopSoundTrack(float FadeTime = 5.0f)
  {
    if(Camera.main.gameObject.GetComponent<AudioSource>() != null)
    {
      // The newest source is the playing track; older ones are already fading out.
      AudioSource[] sources = Camera.main.gameObject.GetComponents<AudioSource>();
      StartCoroutine(FadeOutSound(sources[sources.Length - 1], FadeTime));
    }
  }

  /// <summary>
  /// Subtracts a fixed share of the starting volume each frame, so the fade takes about FadeTime
  /// seconds at any frame rate. Start 0.8, FadeTime 5, frame 0.02 s: the step is 0.0032, and 250
  /// frames take 5 s. A source already at 0 is destroyed at once.
  /// </summary>
  public static IEnumerator FadeOutSound(AudioSource audioSource, float FadeTime)
  {

    float originalVolume = audioSource.volume;

    while(audioSource != null && audioSource.volume > 0)
    {
      audioSource.volume -= originalVolume * Time.deltaTime / FadeTime;
      yield return null;
    }

    if(audioSource != null)
    {
      // Removing the component also takes it out of the camera's GetComponents results for the
      // next fade.
      Destroy(audioSource);
    }
  }

  public void SetSoundTrackVolume(float volume)
  {
    musicVolume = volume;
    // Only changes sources already attached; new ones read musicVolume when attached. Sources
    // destroyed since (faded out, or gone with their object) are dropped first.
    attachedTracks.RemoveAll(track => track == null);
    foreach(AudioSource track in attachedTracks)
    {
      track.volume = musicVolume;
    }
  }

  /// <summary>
  /// Each tracked effect gets effectVolume alone, so one attached at 0.5 * 0.8 = 0.4 becomes 0.5
  /// after a call with 0.5.
  /// </summary>
  public void SetSoundEffectVolume(float volume)
  {
    effectVolume = volume;
    attachedEffects.RemoveAll(effect => effect == null);
    foreach(AudioSource effect in attachedEffects)
    {
      effect.volume = effectVolume;
    }
  }

  /// <summary>
  /// Unlike the slider handlers, this leaves OptionStats unchanged.
  /// </summary>
  public void SetGlobalVolume(float volume)
  {
    SetSoundEffectVolume(volume);
    SetSoundTrackVolume(volume);
  }

  /// <summary>
  /// Reaches only tracked music; the pitch is not stored, so a later track uses the pitch passed to
  /// AttachSound.
  /// </summary>
  public void SetSoundTrackPitch(float pitch)
  {
    attachedTracks.RemoveAll(track => track == null);
    foreach(AudioSource track in attachedTracks)
    {
      track.pitch = pitch;
    }
  }

  /// <summary>
  /// Starts ReverseSound at a fixed speed of 4 on each live tracked track; null entries are skipped
  /// but left in the list.
  /// </summary>
  public void RewindSoundTrack(float interval)
  {
    foreach(AudioSource track in attachedTracks)
    {

      if (track != null)
      {
        StartCoroutine(ReverseSound(track, 4.0f));
      }
    }
  }

  /// <summary>
  /// Only waits and never changes the pitch; it restores OriginalPitch once playback time falls to
  /// the threshold or after 2 s. With RewindTo 0, pitch -1 and a 0.02 s frame, the threshold is 0 +
  /// 0.02 + 0.1 = 0.12 s.
  /// </summary>
  public static IEnumerator RewindSound(AudioSource audioSource, float OriginalPitch, float RewindTo = 0.0f)
  {

    float startTime = Time.time;

    while(audioSource != null && audioSource.time > RewindTo - (audioSource.pitch * Time.deltaTime) + 0.1f && Time.time - startTime < 2.0f)
    {
      yield return null;
    }

    if(audioSource != null)
    {
      audioSource.pitch = OriginalPitch;
    }

    yield break;
  }

  /// <summary>
  /// Moves the pitch toward the negative of its start by Sign * speed * deltaTime per frame,
  /// stopping within one frame's step of it or once the magnitude reaches 2. With pitch 1, speed 4
  /// and 0.02 s frames, each step is 0.08, so going from 1 to -1 takes about 0.5 s.
  /// </summary>
  public static IEnumerator ReverseSound(AudioSource audioSource, float speed)
  {
    float OriginalPitch = audioSource.pitch;
    float Sign = Mathf.Sign(OriginalPitch);

    if(audioSource != null)
    {
      while(Mathf.Abs(audioSource.pitch + OriginalPitch) > Time.deltaTime && Mathf.Abs(audioSource.pitch) < 2.0f)
      {
        audioSource.pitch -= Sign * speed * Time.deltaTime;
        yield return null;
      }


      // Snapping back makes the reversal last only as long as the ramp.
      audioSource.pitch = OriginalPitch;
    }

    yield break;
  }
}
