using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    [SerializeField] private Slider soundSlider;
    [SerializeField] private AudioMixer masterMixer;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        // With no saved value, the default is 80, which gives about -1.9 dB.
        SetVolume(PlayerPrefs.GetFloat("SavedMasterVolume", 80f));
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void SetVolume(float _value)
    {
        // Log10(0) is negative infinity, so values under 1 are raised to 0.001, which gives -100
        // dB.
        if (_value < 1)
        {
            _value = 0.001f;
        }

        RefreshSlider(_value);

        PlayerPrefs.SetFloat("SavedMasterVolume", _value);
        // Percent to decibels: 100 gives 0 dB, 50 gives about -6 dB, 10 gives -20 dB.
        masterMixer.SetFloat("MasterVolume", Mathf.Log10(_value / 100) * 20); // protože percenta převedeme na decibely
    }

    public void SetVolumeFromSlider()
    {
        SetVolume(soundSlider.value);
    }

    public void RefreshSlider(float _value)
    {
        // This slider value may raise its own change event, so it should not call
        // SetVolumeFromSlider again.
        soundSlider.value = _value;
    }
}
