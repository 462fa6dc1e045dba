using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class InkHandlerTests : GameTest
{
    readonly InkHandler handler;

    public InkHandlerTests()
    {
        Host.Reset();
        Host.RegisterScene("Story", () =>
            new GameObject("Ink").AddComponent<InkHandler>().GameStory = new TextAsset(File.ReadAllText("GameStory.json")));
        Host.Load("Story");
        handler = InkHandler.Instance;
    }

    [Fact]
    public void KnotLinesComeWithTheirTagsAndAChoiceLeadsOn()
    {
        handler.ChoosePath("AnxiousBorka");
        var knot = handler.GetKnotData();
        Assert.Equal(new[] { "Oh! You startled me.\n", "Nobody comes here this late.\n" }, knot.KnotText.Select(t => t.text));
        Assert.All(knot.KnotText, t => Assert.Empty(t.tags));
        Assert.Equal(new[] { "Calm her down", "Leave her be" }, knot.Choices.Select(c => c.text));

        handler.ChoosePath(knot.Choices[0].targetPath.ToString());
        var answer = handler.GetKnotData();
        Assert.Equal("Thank you. I think I can go home now.\n", Assert.Single(answer.KnotText).text);
        Assert.Equal(new[] { "HideAnxiousBorka" }, answer.KnotText[0].tags);
        Assert.Empty(answer.Choices);
    }

    [Fact]
    public void AStoryErrorReachesTheHandlerInsteadOfAThrow()
    {
        handler.ChoosePath("AnxiousBorka.nowhere");
        var knot = handler.GetKnotData();

        Assert.Contains("[log] Ink story: RUNTIME WARNING: Failed to find content at path 'AnxiousBorka.nowhere'", output.ToString());
        Assert.Equal(2, knot.KnotText.Count);
    }
}
