using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FairTests : GameTest
{
    readonly Game game = new Game("Fair");
    CameraMover Mover => Camera.main.GetComponent<CameraMover>();

    void SkipIntro() => Run(game, "wait 1;click;click;click");

    /// <summary>Walks to the crossroads and turns to AnxiousBorka, pointing at her.</summary>
    void FaceAnxiousBorka() => Run(game, "mouse 960 540;click;wait 1.1;mouse 100 540;click;wait 1.1;mouse 960 540");

    void At(float x, float z, int direction)
    {
        Assert.Equal(new Vector3(x, 1.6f, z), Camera.main.transform.position);
        Assert.Equal(direction, Mover.currentDirIndex);
        Assert.Equal(direction * 90, Camera.main.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void TheCursorShowsThePathsAndClicksWalkAndTurn()
    {
        SkipIntro();
        game.Command("mouse 960 540");
        Assert.Equal("Forward", Cursor);
        Run(game, "click;wait 0.4");
        Assert.InRange(Camera.main.transform.position.z, 1, 9);
        game.Command("wait 0.7");
        At(0, 10, 0);
        game.Command("mouse 400 540");
        Assert.Equal("Left", Cursor);
        game.Command("mouse 1500 540");
        Assert.Equal("Right", Cursor);
        Run(game, "mouse 960 540;click;wait 1.1");
        At(0, 20, 0);
        Assert.Equal("Default", Cursor);

        game.Command("mouse 1800 540");
        Assert.Equal("Clockwise", Cursor);
        Run(game, "click;wait 1.1;click;wait 1.1");
        At(0, 20, 2);
        Run(game, "mouse 960 540;click;wait 1.1");
        At(0, 10, 2);
        game.Command("mouse 100 540");
        Assert.Equal("CounterClockwise", Cursor);
        Run(game, "click;wait 1.1;mouse 700 540");
        At(0, 10, 1);
        Assert.Equal("Left", Cursor);
        Run(game, "mouse 1800 540;click;wait 1.1;mouse 960 540;click;wait 1.1");
        At(0, 0, 0);
    }

    [Fact]
    public void ClickingTheArrowWalksToItsPoint()
    {
        SkipIntro();
        Run(game, "mouse 1800 540;click;wait 1.1;mouse 960 540;click;wait 1.1");
        At(0, 20, 1);
    }

    [Fact]
    public void APointWhoseDirectionsAllFaceAwayStillTurnsToTheNearest()
    {
        SkipIntro();
        Find("Stall").GetComponent<PointProperties>().transforms = new[] { Find("Stall W").transform };
        Run(game, "mouse 1800 540;click;wait 1.1;mouse 960 540;click;wait 1.1");
        Assert.Equal(0, Mover.currentDirIndex);
        Assert.Equal(270, Camera.main.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void TheIntroShowsItsLinesAndBlocksWalkingUntilTheLast()
    {
        game.Command("mouse 960 540");
        Assert.Equal(1, Printed(@"^\[text\] Intro Text: The fair opens its gates at dusk\.$"));
        Assert.Equal("Talk", Cursor);
        Run(game, "wait 1;click;click");
        Assert.Equal(1, Printed(@"^\[text\] Intro Text: Click to walk on"));
        At(0, 0, 0);
        game.Command("down L");
        Assert.False(Find("Intro Text").activeInHierarchy);
        Assert.Equal("NoEntry", Cursor);
        Run(game, "up L;click;wait 1.1");
        At(0, 10, 0);
    }

    [Fact]
    public void WithSkipIntroNoneOfItShows()
    {
        Find("Intro").GetComponent<IntroScript>().SkipIntro = true;
        game.Command("wait 0.02");
        Assert.Equal(0, Printed(@"^\[text\] Intro Text"));
        Assert.False(Find("Intro Overlay").activeSelf);
        Assert.Equal("NoEntry", Cursor);
    }

    [Fact]
    public void TalkingOpensTheKnotAndLeavingMovesTheCharacterOn()
    {
        SkipIntro();
        FaceAnxiousBorka();
        Assert.Equal("Talking", Cursor);
        Assert.True(Mover.canTalk);
        game.Command("click");
        Assert.True(Find("AnxiousBorka Dialogue").activeSelf);
        Assert.Equal(1, Printed(@"^\[text\] AnxiousBorka Line: Oh! You startled me\.$"));
        Run(game, "button (...);button Leave her be");
        Assert.Equal(1, Printed(@"^\[text\] AnxiousBorka Line: Fine\. I will wait a little longer\.$"));
        Assert.False(Find("AnxiousBorka Dialogue").activeSelf);
        Assert.False(Mover.talking);

        var anxiousBorka = Find("AnxiousBorka").transform;
        Assert.Equal(new Vector3(-3, 1.6f, 10), anxiousBorka.position);
        Run(game, "mouse 100 540;click;wait 1.1;mouse 960 540;click;wait 1.1");
        Assert.Equal(new Vector3(-3, 1.6f, 0), anxiousBorka.position);

        Run(game, "mouse 100 540;click;wait 1.1;mouse 960 540;click;button (...);button Calm her down");
        Assert.False(anxiousBorka.gameObject.activeSelf);
        Run(game, "mouse 1800 540;click;wait 1.1;mouse 960 540;click;wait 1.1");
        Assert.Equal(new Vector3(0, -100, 0), anxiousBorka.position);
    }

    [Fact]
    public void ABulletLeavingTheTriggerLeavesThePlayerFreeToTalk()
    {
        SkipIntro();
        FaceAnxiousBorka();
        Run(game, "click R;wait 1");
        Assert.Equal("Talking", Cursor);
        Assert.True(Mover.canTalk);
    }

    [Fact]
    public void StoryTagsHideCharactersOrPlayTheEnding()
    {
        game.Command("wait 0.02");
        InkHandler.Instance.RaiseInkEvent("HidePodvodnik");
        Assert.False(Find("Podvodnik").activeSelf);
        Assert.True(Find("Odpadlik").activeSelf);
        InkHandler.Instance.RaiseInkEvent("OdpadlikEndScene");
        Assert.True(Find("Ending").activeSelf);
        Assert.Equal(1, Printed(@"^\[animation\] Ending plays OdpadlikEndScene$"));
    }

    [Fact]
    public void HoldingEscapeFillsTheProgressAndLeavesForTheMenu()
    {
        var progress = Find("Leave Progress").GetComponent<Image>();
        Run(game, "hold Escape;wait 1");
        Assert.Equal(61 / 120f, progress.fillAmount, 3);
        game.Command("release Escape");
        Assert.Equal(0, progress.fillAmount);
        Run(game, "hold Escape;wait 2");
        Assert.Equal(1, Printed(@"^\[scene\] Menu"));
    }

    [Fact]
    public void LeavingTheStartAreaHidesTheSignsAndThePropsRun()
    {
        SkipIntro();
        var lantern = Find("Lantern").GetComponent<Light>();
        float intensity = lantern.intensity;
        Assert.True(Find("Title Sign").activeSelf);
        Run(game, "mouse 960 540;click;wait 1.1");
        Assert.False(Find("Title Sign").activeSelf);
        Assert.False(Find("Controls Sign").activeSelf);
        Assert.NotEqual(intensity, lantern.intensity);
        game.Command("wait 2");
        Assert.True(Printed(@"^\[sound\] Ambience plays") > 0);
    }
}
