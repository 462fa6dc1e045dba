using UnityEngine;
using UnityEngine.Audio;

public class AudioAtStart : MonoBehaviour
{
    [SerializeField] private AudioMixer audioMixer;

    /// <summary>
    /// 0 dB resets both groups to full level, undoing an earlier fade to -80 dB.
    /// </summary>
    void Start()
    {
        audioMixer.SetFloat("Music", 0);
        audioMixer.SetFloat("Ambient", 0);
    }


    // Update is called once per frame
    void Update()
    {
    }
}
