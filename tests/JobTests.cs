using System.Linq;
using UnityEngine;
using Xunit;

// One short test a job of ../shared/JOBS.md.
public class JobTests
{
    [Fact]
    public void Start_loads_progress_shows_the_hud_and_the_first_description()
    {
        using var play = new Play();
        PlayerPrefs.SetInt("ALPAKA_LEVEL", 2);
        PlayerPrefs.SetInt("ALPAKA_EXP", 12);
        play.Start().Do("wait 2");
        var look = play.Look();
        Assert.Contains(look, l => l.StartsWith("gui energy_str "));
        Assert.Contains(look, l => l.StartsWith("gui any_gauge "));
        Assert.Equal(new[] { "num_1", "num_2", "slash", "num_1", "num_0", "num_0" }, look.Where(l => l.Contains(" y:12,") && l.Contains(" w:12,")).Select(l => l.Split(' ')[1]));
        foreach (string icon in new[] { "icon_status", "twitter", "icon_vol_on", "icon_giraffe", "ending_per_en", "game_desc_en" })
            Assert.Contains(look, l => l.StartsWith("gui " + icon + " "));
        Assert.Equal(9999, PlayerPrefs.GetInt("GAME_FIRST"));
        Assert.Contains(look, l => l == "audio bgm bgm_1 volume 1.0");
    }

    [Fact]
    public void Feed_knocks_down_then_absorbs_a_food()
    {
        using var play = new Play();
        Play.Foods(true);
        play.Start().Do("wait 6");
        play.Tap("alpaka");
        play.Do("wait 2");
        Assert.Equal("alpaka_1_down", play.Seen("alpaka")[0].Split(' ')[2]);
        play.Tap("alpaka");
        play.Do("wait 3");
        Assert.Empty(play.Seen("alpaka"));
        Assert.Equal(3, PlayerPrefs.GetInt("ALPAKA_EXP"));
        Assert.Contains(play.Look(), l => l.StartsWith("gui num_3 (x:113, y:12,"));
        Assert.NotEqual("1", PlayerPrefs.GetString("FOOD_CHARGE_TIME_0"));
    }
}
