/*
 * Start runs as an endless coroutine: it waits a random minWait to maxWait seconds, then replays
 * the audio source at a random pitch from 0.5 to 1.5.
 */
using System.Collections;
using UnityEngine;

public class RandomSoundPlay : MonoBehaviour
{
    public AudioSource audioSource;

    [SerializeField] private float minWait = 1f;
    [SerializeField] private float maxWait = 3f;

    IEnumerator Start()
    {
        while (true)
        {
            float wait = Random.Range(minWait, maxWait);
            yield return new WaitForSeconds(wait);

            audioSource.pitch = Random.Range(0.5f, 1.5f); 
            audioSource.Play();
        }
    }
}
