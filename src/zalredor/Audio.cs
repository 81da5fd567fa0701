/*
 * Plays the assigned clip through the shared AudioPlayer at the volume set in the inspector,
 * between 0 and 1.
 */
using UnityEngine;

namespace zalredor
{
    public class Audio : MonoBehaviour
    {
        public AudioClip audioClip;
        [Range(0f, 1f)]
        public float volume = 1f;

        public void PlayAudio()
        {
            AudioPlayer.GetInstance().PlayAudio(this, audioClip, volume : volume);
        }
    }
}
