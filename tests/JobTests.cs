// One short test a job of the game, each on the start's scene 0 (example/), driven by the start's own commands.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    static T Find<T>(string name) where T : Component => Game.Find(name).GetComponent<T>();

    static void Run(params string[] commands)
    {
        foreach (var c in commands) Game.Run(c);
    }

    [Fact]
    public void Mission()
    {
        Game.Begin(1);
        Assert.Equal("1000 feet", Find<Text>("Altitude").text);
        Assert.Equal("Arrival: 3:30", Find<Text>("Timer").text);
        Run("wait 2.1");
        Assert.Equal("Arrival: 3:27", Find<Text>("Timer").text);
        var engine = Find<Health>("Engine");
        Assert.True(engine.currentHealth < engine.totalHealth);
        var healths = Object.FindObjectsOfType<Health>();
        Assert.Equal($"{Mathf.Ceil(1000f * healths.Sum(h => h.currentHealth) / healths.Sum(h => h.totalHealth))} feet", Find<Text>("Altitude").text);
        foreach (var h in healths) h.currentHealth = 0;
        Run("wait 0.1");
        Assert.True(GameController.instance.isPaused);
        var final = Find<FinalScreenController>("FinalScreen");
        Assert.Same(final.introGameOver, final.director.playableAsset);
    }
}
