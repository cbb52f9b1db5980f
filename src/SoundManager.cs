/*
 * Plays a clip on one shared AudioSource, and only while the sound flag is on.
 */
using UnityEngine;



public class SoundManager : MonoBehaviour
{
    public GameManagerData gameData;
    public AudioSource audioSound;

    public void PlayAudio (AudioClip audi)
    {
        if (gameData.sound)
        {
            audioSound.clip = audi;
            audioSound.Play();
        }
        
    }
}
