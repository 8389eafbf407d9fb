using Xunit;

public class StartTests
{
    // G1: a new game starts at level 1 with no gold and a monster at full HP, shown on the HUD; after quit, a new start
    // loads the save.
    [Fact]
    public void NewGameStartsAtLevelOneAndQuitKeepsTheSave()
    {
        using var run = new GameRun();
        var gm = GameRun.Find<GameManager>();
        Assert.Equal(1, gm.level);
        Assert.Equal(0, gm.gold);
        Assert.NotNull(gm.currentMonster);
        Assert.Equal(gm.currentMaxLife, gm.currentLife);
        Assert.Contains("Canvas/HUD/Gold: 0", run.Screen());
        Assert.Contains("Canvas/HUD/LevelStrip/LevelCurrent/Number: 1", run.Screen());
        Assert.Empty(run.Exceptions());

        gm.gold = 1234;
        run.Restart();
        Assert.Equal(1234, GameRun.Find<GameManager>().gold);
        Assert.Empty(run.Exceptions());
    }
}
