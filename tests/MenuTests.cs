using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void TheVolumeSliderSetsTheMasterVolumeAndANewRunStartsFromTheSavedOne()
    {
        var game = new Game("Menu");
        game.Command("wait 0.02");
        Assert.Equal(-1.94f, game.masterMixer.parameters["MasterVolume"], 2);

        game.Command("slider 0.5");
        Assert.Equal(-100f, game.masterMixer.parameters["MasterVolume"], 2);
        game.Command("slider 50");
        Assert.Equal(-6.02f, game.masterMixer.parameters["MasterVolume"], 2);

        var next = new Game("Menu");
        next.Command("wait 0.02");
        Assert.Equal(-6.02f, next.masterMixer.parameters["MasterVolume"], 2);
        Assert.Equal(50, Find("Volume").GetComponent<UnityEngine.UI.Slider>().value);
    }

    [Fact]
    public void PlayClicksAndFadesTheMusicOutUntilTheMenuLoadsAgain()
    {
        var game = new Game("Menu");
        game.Command("button Play");
        Assert.Equal(1, Printed(@"^\[sound\] UI Sounds plays Click once"));

        game.Command("wait 0.5");
        Assert.InRange(game.musicMixer.parameters["Music"], -50f, -35f);
        game.Command("wait 0.5");
        Assert.Equal(-80f, game.musicMixer.parameters["Music"], 1);
        Assert.Equal(-80f, game.musicMixer.parameters["Ambient"], 1);

        SceneManager.LoadScene("Menu");
        game.Command("wait 0.1");
        Assert.Equal(0f, game.musicMixer.parameters["Music"]);
        Assert.Equal(0f, game.musicMixer.parameters["Ambient"]);
    }

    [Fact]
    public void TheButtonsSwitchScenesAndExitQuits()
    {
        var game = new Game("Menu");
        Assert.True(game.Command("button Plya"));
        Assert.Equal(1, Printed(@"^\? button Plya: commands: "));
        Run(game, "button Fly;wait 1");
        Assert.Equal(1, Printed(@"^\[scene\] Fly"));
        Assert.NotNull(Camera.main.GetComponent<OrganicVHSFlyCamera>());

        Run(new Game("Menu"), "button Play;wait 1");
        Assert.Equal(1, Printed(@"^\[scene\] Fair"));
        Assert.NotNull(Camera.main.GetComponent<CameraMover>());

        Assert.False(new Game("Menu").Command("button Exit"));
        Assert.Equal(1, Printed(@"^\[quit\]"));
    }

    [Fact]
    public void TheLightLampSignAndAmbienceKeepChangingWithinTheirBounds()
    {
        new Game("Menu").Command("wait 0.02");
        var light = Find("Lantern").GetComponent<Light>();
        var lamp = Find("Lamp").GetComponent<Renderer>().material;
        var sign = Find("Sign").transform;
        Quaternion pose = Quaternion.Euler(0, 30, 0);
        var intensities = new HashSet<float>();
        var plays = new List<float>();
        float furthest = 0;
        for (int frame = 0; frame < 900; frame++)
        {
            Host.Step(1 / 60f);
            Assert.InRange(light.intensity, 0.5f, 2f);
            Assert.InRange(lamp.GetColor("_EmissionColor").g / 0.8f, 0.5f, 2f);
            intensities.Add(light.intensity);
            Vector3 offset = (Quaternion.Inverse(pose) * sign.localRotation).eulerAngles;
            foreach (float angle in new[] { offset.x, offset.y, offset.z })
                furthest = Math.Max(furthest, Math.Min(angle, 360 - angle));
            if (Printed("^\\[sound\\] Ambience plays") > plays.Count) plays.Add(Time.time);
        }
        Assert.True(intensities.Count > 100);
        Assert.InRange(furthest, 0.5f, 2.01f);
        Assert.InRange(plays.Count, 4, 15);
        for (int i = 1; i < plays.Count; i++) Assert.InRange(plays[i] - plays[i - 1], 0.99f, 3.02f);
        foreach (Match pitch in Regex.Matches(output.ToString(), @"Ambience plays Crickets at pitch (\S+)"))
            Assert.InRange(float.Parse(pitch.Groups[1].Value, CultureInfo.InvariantCulture), 0.5f, 1.5f);
    }
}
