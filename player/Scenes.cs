/*
 * Holds the helpers all three scenes are built from, the audio mixers and clips, and the Menu and
 * Fly builders. Objects are placed at world coordinates, and UI pieces are parented without
 * moving. Menu connects a volume slider and both mixers to the audio scripts and gives its buttons
 * a sound and a scene switch. Fly only places a fly camera and three landmarks.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The game's assets and the Menu and Fly scenes, built in code from the game's scripts and wired as
/// the scenes' inspector wires them. Art is a blank placeholder with a name.
/// </summary>
public partial class Game
{
    /// <summary>
    /// The mixers are created with each Game, so Menu wires these same two instances every time it
    /// is built. Each exposed parameter starts at 0, which Show prints as 0 dB.
    /// </summary>
    public readonly AudioMixer masterMixer = Mixer("Master", "MasterVolume"), musicMixer = Mixer("Music", "Music", "Ambient");

    static AudioMixer Mixer(string name, params string[] exposed)
    {
        var mixer = new AudioMixer { name = name };
        foreach (var parameter in exposed) mixer.parameters[parameter] = 0;
        return mixer;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static GameObject Place(string name, float x, float y, float z, Transform parent = null)
    {
        var placed = new GameObject(name);
        // The parent is set first and the world position after, so x, y, z are world coordinates
        // even for children.
        placed.transform.SetParent(parent);
        placed.transform.position = new Vector3(x, y, z);
        return placed;
    }

    static GameObject MainCamera(float x, float y, float z)
    {
        var camera = Place("Main Camera", x, y, z);
        // Camera.main looks for an enabled camera carrying this tag, so the tag is what makes this
        // the main camera.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }

    static TextMeshProUGUI Label(Transform parent, string text, string name = "Text")
    {
        var label = new GameObject(name, typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        label.transform.SetParent(parent, false);
        label.text = text;
        return label;
    }

    static Button MakeButton(string label, Transform parent, UnityAction onClick)
    {
        var button = new GameObject(label + " Button", typeof(RectTransform)).AddComponent<Button>();
        button.transform.SetParent(parent, false);
        // The child label carries the given text, which the console's button command matches, as
        // in "button Play".
        Label(button.transform, label);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A flickering lantern and lamp, a wobbling sign and an ambience that plays now and then.</summary>
    static void Props(float x, float z)
    {
        var lantern = Place("Lantern", x, 3, z);
        lantern.AddComponent<LightFlicker>().targetLight = lantern.AddComponent<Light>();
        // The lamp sits at x + 1 and the sign at x − 1 from the lantern at (x, 3, z), so Props(−4,
        // 6) in the Fair puts the lamp at (−3, 2.5, 6).
        var lamp = Place("Lamp", x + 1, 2.5f, z).AddComponent<Renderer>();
        lamp.material = new Material { name = "Lamp" };
        lamp.material.SetColor("_EmissionColor", new Color(1, 0.8f, 0.4f));
        lamp.gameObject.AddComponent<MaterialFlicker>().targetRenderer = lamp;
        var sign = Place("Sign", x - 1, 2, z);
        sign.transform.rotation = Quaternion.Euler(0, 30, 0);
        sign.AddComponent<RotationFlicker>();
        var ambience = Place("Ambience", x, 1, z).AddComponent<AudioSource>();
        ambience.clip = Clip("Crickets");
        ambience.gameObject.AddComponent<RandomSoundPlay>().audioSource = ambience;
    }

    void Menu()
    {
        MainCamera(0, 1.6f, -6);
        var canvas = new GameObject("Menu Canvas", typeof(RectTransform)).transform;
        var slider = new GameObject("Volume", typeof(RectTransform)).AddComponent<Slider>();
        slider.transform.SetParent(canvas, false);
        slider.maxValue = 100;
        var manager = Wire(Place("Audio Manager", 0, 0, 0).AddComponent<AudioManager>(), "soundSlider", slider, "masterMixer", masterMixer);
        // The slider's value is dropped here; the manager holds the slider itself through the
        // soundSlider field.
        slider.onValueChanged.AddListener(_ => manager.SetVolumeFromSlider());
        Wire(Place("Music", 0, 0, 0).AddComponent<AudioAtStart>(), "audioMixer", musicMixer);

        var menuAnimation = Wire(Place("Menu Animation", 0, 0, 0).AddComponent<AnimationEvents>(), "audioMixer", musicMixer);
        menuAnimation.uiSounds = Place("UI Sounds", 0, 0, 0).AddComponent<AudioSource>();
        menuAnimation.sound1 = Clip("Click");
        menuAnimation.sound2 = Clip("Whoosh");
        var switcher = Place("Scene Switcher", 0, 0, 0).AddComponent<SceneSwitcher>();
        // Each menu button plays its sound first, then asks the switcher for a scene by the name
        // the Game constructor registered.
        MakeButton("Play", canvas, () =>
        {
            menuAnimation.PlaySaund1();
            switcher.LoadSceneAsync("Fair");
        });
        MakeButton("Fly", canvas, () =>
        {
            menuAnimation.PlaySound2();
            switcher.LoadSceneAsync("Fly");
        });
        MakeButton("Exit", canvas, switcher.ExitGame);
        Props(2, 4);
    }

    void Fly()
    {
        MainCamera(0, 2, -10).AddComponent<OrganicVHSFlyCamera>();
        Place("Ferris Wheel", 0, 8, 20);
        Place("Carousel", -10, 2, 10);
        Place("Shooting Stall", 10, 1, 10);
    }
}
