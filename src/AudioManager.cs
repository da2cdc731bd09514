/*
 * Music loops while on and stops when off; each effect is played only if the player's isSEOn is
 * set at that moment, through one shared EffectSource, so a new effect replaces the clip still
 * playing and turning effects off doesn't cut one already started.
 */
using UnityEngine;

/// <summary>
/// The music and the sound effects; the effects play only while the player has them on.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    public AudioSource MusicSource;
    public AudioSource EffectSource;
    public AudioClip PlantClip;
    public AudioClip WindmillClip;
    public AudioClip PurchaseClip;
    public AudioClip WindmillLevelUpClip;

    public void musicManagement(bool isOn)
    {
        MusicSource.loop = true;
        if (isOn)
            MusicSource.Play();
        else
            MusicSource.Stop();
    }

    void PlayEffect(AudioClip clip)
    {
        if (Singleton<Player>.Instance._playerData.isSEOn)
        {
            EffectSource.clip = clip;
            EffectSource.Play();
        }
    }

    public void PlayPlantSoundEffect() { PlayEffect(PlantClip); }
    public void PlayWindmillSoundEffect() { PlayEffect(WindmillClip); }
    public void PlayPurchaseSoundEffect() { PlayEffect(PurchaseClip); }
    public void PlayWindmillLevelUpSoundEffect() { PlayEffect(WindmillLevelUpClip); }
}
