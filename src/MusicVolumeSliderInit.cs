/*
 * Sets the attached slider to the music source's current volume once at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicVolumeSliderInit : MonoBehaviour
{
    void Start()
    {
        GetComponent<Slider>().value = AudioManager.instance.musicSource.volume;
    }
}
