using Xunit;

// Config rows, table look-ups and localized text.
public class ConfigTests
{
    [Fact]
    public void RowIsReadIntoItsCfgLeavingOutBlankGroupsAndCells()
    {
        // 15 scalar columns, then three five-column pools (type, weight, three members): the
        // second pool is blank and the first has a blank member cell.
        string[] cells =
        {
            "Chapter9", "Name", "Desc", "Ground", "20", "5", "6", "8", "0", "3", "2", "0.75", "1.5", "3", "6",
            "0", "3", "Fight_1", "", "Fight_2",
            "", "", "", "", "",
            "2", "1", "Dialog_1", "Dialog_2", "Dialog_3",
        };
        var cfg = new ChapterCfg();
        cfg.FillData(string.Join("|", cells));

        Assert.Equal("Chapter9", cfg.ID);
        Assert.Equal(20, cfg.MaxDeep);
        Assert.Equal(0.75f, cfg.StartPropertyFix);
        Assert.Equal(2, cfg.Pool.Length);
        Assert.Equal(ExploreEventTypes.Fight, cfg.Pool[0].type);
        Assert.Equal(new[] { "Fight_1", "Fight_2" }, cfg.Pool[0].members);
        Assert.Equal(ExploreEventTypes.Dialog, cfg.Pool[1].type);
        Assert.Equal(1, cfg.Pool[1].weight);
        Assert.Equal(new[] { "Dialog_1", "Dialog_2", "Dialog_3" }, cfg.Pool[1].members);
    }

    [Fact]
    public void UnknownIDFindsNoConfig()
    {
        Assert.NotNull(ConfigManager.GetConfigByID<TextCfg>("UI_Lock_Units"));
        Assert.Null(ConfigManager.GetConfigByID<TextCfg>("No_Such_Text"));
        Assert.Null(ConfigManager.GetConfigByID<TextCfg>(null));
        Assert.False(ConfigManager.CheckConfigByID<TextCfg>("0"));
    }
}
