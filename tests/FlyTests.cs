using System;
using UnityEngine;
using Xunit;

public class FlyTests : GameTest
{
    [Fact]
    public void KeysMoveTheCameraAtTheChosenSpeedAndTheMouseTurnsIt()
    {
        var game = new Game("Fly");
        var camera = Camera.main.transform;
        float Moved(string setUp, string key, Func<Vector3, float> along)
        {
            foreach (var command in setUp.Split(';', StringSplitOptions.RemoveEmptyEntries)) game.Command(command);
            float before = along(camera.position);
            game.Command("hold " + key);
            game.Command("wait 1");
            game.Command("release " + key);
            return along(camera.position) - before;
        }

        Assert.Equal(6 * 61 / 60f, Moved("", "W", p => p.z), 2);
        Assert.Equal(2 * 61 / 60f, Moved("press Alpha1", "W", p => p.z), 2);
        Assert.Equal(12 * 61 / 60f, Moved("press Alpha3", "W", p => p.z), 2);
        Assert.Equal(30 * 61 / 60f, Moved("hold LeftShift", "W", p => p.z), 2);
        Assert.InRange(Moved("release LeftShift", "E", p => p.y), 12 * 61 / 60f - 0.6f, 12 * 61 / 60f + 0.6f);
        Assert.InRange(Moved("", "Q", p => p.y), -12 * 61 / 60f - 0.6f, -12 * 61 / 60f + 0.6f);

        game.Command("mouse 960 540");
        Assert.Equal(360 - 85f, camera.eulerAngles.x, 1);
        float yaw = camera.eulerAngles.y;
        game.Command("mouse 1060 540");
        Assert.Equal(yaw + 22, camera.eulerAngles.y, 1);
    }

    [Fact]
    public void ACameraTiltedUpAtTheStartKeepsItsTilt()
    {
        new Game("Fly");
        Camera.main.transform.rotation = Quaternion.Euler(-10, 0, 0);
        Host.Step(1 / 60f);
        Assert.InRange(Camera.main.transform.eulerAngles.x, 350 - 1.5f, 350 + 1.5f);
    }

    [Fact]
    public void TheSwayStaysWithinItsAmountOfTheSteadyPathBarAJoltNowAndThen()
    {
        new Game("Fly");
        var camera = Camera.main.transform;
        var steady = new Vector3(0, 2, -10);
        int jolts = 0;
        for (int frame = 0; frame < 1200; frame++)
        {
            Host.Step(1 / 60f);
            Vector3 drift = camera.position - steady;
            Assert.Equal(0, drift.z, 3);
            if (Math.Abs(drift.x) > 0.15f + 1e-4f || Math.Abs(drift.y) > 0.075f + 1e-4f) jolts++;
            Assert.InRange(Math.Abs(drift.x), 0, 0.15f + 0.4f);
        }
        Assert.InRange(jolts, 1, 60);
    }
}
