/*
 * Plays UI sound clips through one shared AudioSource, and PlaySaund1 also fades out the "Music"
 * and "Ambient" exposed mixer parameters. FadeOutAll starts one coroutine per parameter, so both
 * fades run side by side over the same fadeDuration. Each fade goes from the parameter's current
 * level down to -80 dB and ends held there.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;

public class AnimationEvents : MonoBehaviour
{
    public AudioClip sound1;
    public AudioClip sound2;
    public  AudioSource uiSounds;

    [SerializeField] private float fadeDuration = 1f; // čas od plného do nuly
    [SerializeField] private AudioMixer audioMixer;

    void Start()
    {
        uiSounds.Play();
        uiSounds.Stop();
    }

    public void PlaySaund1()
    {
        uiSounds.PlayOneShot(sound1);
        FadeOutAll();
    }

    public void PlaySound2()
    {
         uiSounds.PlayOneShot(sound2);
    }

    public void FadeOutAll()
    {
        StartCoroutine(FadeOut("Music"));
        StartCoroutine(FadeOut("Ambient"));
    }

    private IEnumerator FadeOut(string param)
    {
        float currentDb;
        // If the mixer has no exposed parameter by this name, GetFloat fails and the fade starts
        // from 0 dB instead.
        if (!audioMixer.GetFloat(param, out currentDb))
            currentDb = 0f;

        float time = 0;
        float targetDb = -80f; // pro ztlumení do ticha

        // The lerp runs over elapsed time. With fadeDuration 1 and a start of 0 dB, half a second
        // in gives t = 0.5 and -40 dB. The last frame can push t past 1, which Mathf.Lerp clamps.
        while (time < fadeDuration)
        {
            time += Time.deltaTime;
            float t = time / fadeDuration;
            audioMixer.SetFloat(param, Mathf.Lerp(currentDb, targetDb, t));
            yield return null;
        }

        audioMixer.SetFloat(param, targetDb); // ujisti se, že je opravdu na nule
    } 

}
