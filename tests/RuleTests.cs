/*
 * Checks, in smaller pieces, the rules the job tests rest on. Data's experience, power, retry
 * bonus, retry reset and rare pick are called directly after Data.Init reads the seeded
 * PlayerPrefs. Picture book paging and query taps go through a started game. Number and gauge
 * drawing are read from GUI.drawn, and Size scaling is checked against set Screen sizes. Foods,
 * the pet and the rival on the field, and the ending branches at start, are checked through the
 * look lines. Every test still opens a Play, so statics, data folder, culture and Random start
 * fresh and frame errors fail the test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on.
public class DataRules
{
    [Fact]
    public void Exp_carries_over_one_level_a_call_and_freezes_at_level_7()
    {
        using var play = new Play();
        Data.Init();
        // From a new save at level 0, 35 passes level 0's 30, leaving level 1 with 5, and true
        // reports the level-up.
        Assert.True(Data.UpdateExp(35));
        Assert.Equal((1, 5), (Data.level, Data.exp));
        // 205 passes level 1's 40, but only one level moves per call, so level 2 keeps 165 even
        // though that is over its own 100.
        Assert.True(Data.UpdateExp(200));
        Assert.Equal((2, 165), (Data.level, Data.exp));
        // At level 7 nothing more is taken: UpdateExp returns false and both values stay. Level
        // 7's next-level figure is 600.
        Data.level = 7;
        Assert.False(Data.UpdateExp(10));
        Assert.Equal((7, 165), (Data.level, Data.exp));
        Assert.Equal(600, Data.GetNextExp());
    }

    [Fact]
    public void Power_turns_the_rival_on_once_and_a_hit_floors_hp_at_0()
    {
        using var play = new Play();
        Data.Init();
        // Thirteen PowerUp calls at 5 each: the 12th reaches 60 and is the only one to return
        // true, and the 13th leaves power at 60.
        var steps = Enumerable.Range(0, 13).Select(i => Data.PowerUp()).ToList();
        Assert.Equal(12, steps.IndexOf(true) + 1);
        Assert.Single(steps, true);
        Assert.Equal(60, Data.power);
        // A hit of 30 on 20 hp floors hp at 0, returns true and clears power.
        Data.enemy_hp = 20;
        Assert.True(Data.EnemyDamage());
        Assert.Equal((0, 0), (Data.enemy_hp, Data.power));
    }

    /// <summary>
    /// Turn 1 gives a food 3, power 5 and a hit 30; turn 2 doubles the food's worth to 6; turn 4
    /// keeps the 6 and doubles power and hit to 10 and 60.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 5, 30)]
    [InlineData(2, 6, 5, 30)]
    [InlineData(4, 6, 10, 60)]
    public void Retry_bonuses_from_turns_2_and_4(int turn, int exp, int power, int damage)
    {
        using var play = new Play();
        PlayerPrefs.SetInt("GAME_TURN", turn);
        Data.Init();
        Assert.Equal((exp, power, damage), (Data.ALPAKA_EXP, Data.POWER_EXP, Data.ENEMY_DAMAGE));
    }

    [Fact]
    public void Game_retry_keeps_unlocks_endings_volume_and_review_and_clears_the_rest()
    {
        using var play = new Play();
        // Every key is set to 1 and the level to 5. GameRetry must keep the first group, with
        // GAME_TURN going from its unset 0 to 1, and zero the second group.
        foreach (string key in new[] { "LEVEL_ENABLED_0_3", "ENDING_ENABLED_2", "RARE_ENABLED_1", ".VOLUME_OFF", ".REVIEW_NO", "POWER", "ENEMY_ENABLE", "ALPAKA_TYPE", "RARE", "ENDING_NOW" })
            PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("ALPAKA_LEVEL", 5);
        Data.Init();
        Data.GameRetry();
        foreach (string key in new[] { "LEVEL_ENABLED_0_3", "ENDING_ENABLED_2", "RARE_ENABLED_1", ".VOLUME_OFF", ".REVIEW_NO", "GAME_TURN" })
            Assert.Equal(1, PlayerPrefs.GetInt(key));
        foreach (string key in new[] { "POWER", "ENEMY_ENABLE", "ALPAKA_TYPE", "RARE", "ENDING_NOW", "ALPAKA_LEVEL" })
            Assert.Equal(0, PlayerPrefs.GetInt(key));
        // The in-memory values reset as well, and the rival's hp is back at 200.
        Assert.Equal((0, 0, 200, 0), (Data.level, Data.alpaka_type, Data.enemy_hp, Data.enemy_enable));
    }

    /// <summary>
    /// Forty calls on a Random that Play seeds with 1. All four endings are needed: with three,
    /// level 3 gets no rare pick. With four, level 3 qualifies while levels 0 and 6 do not.
    /// </summary>
    [Theory]
    [InlineData(4, 0, false)]
    [InlineData(4, 6, false)]
    [InlineData(3, 3, false)]
    [InlineData(4, 3, true)]
    public void Rare_only_after_all_four_endings_and_from_levels_1_to_5(int endings, int level, bool possible)
    {
        using var play = new Play();
        for (int i = 0; i < endings; i++) PlayerPrefs.SetInt("ENDING_ENABLED_" + i, 1);
        Data.Init();
        Data.level = level;
        Assert.Equal(possible, Enumerable.Range(0, 40).Any(i => Data.SelectRareAlpaka()));
    }
}

public class BookRules
{
    /// <summary>
    /// Starts a game with the given unlock keys set to 1, then opens the picture book through
    /// icon_status; the caller owns the returned Play and disposes it.
    /// </summary>
    static Play Open(params string[] unlocked)
    {
        var play = new Play();
        foreach (string key in unlocked) PlayerPrefs.SetInt(key, 1);
        play.Start().Do("wait 1");
        play.Tap("icon_status");
        return play;
    }

    [Fact]
    public void Pages_stay_within_the_unlocked_forms()
    {
        // With only form 1 unlocked, the book opens on the level 0 page, alpaka_1. Prev cannot go
        // below it, and two nexts stop at alpaka_2, with the next button drawn at alpha 0.20.
        using var play = Open("LEVEL_ENABLED_0_1");
        play.Tap(GuiResources.book_b_prev.rect);
        Assert.Single(play.Seen("alpaka_1_walk_1"));
        play.Tap(GuiResources.book_b_next.rect);
        play.Tap(GuiResources.book_b_next.rect);
        Assert.Single(play.Seen("alpaka_2_walk_1"));
        // Rect text has no decimals, so the 0.20) can only come from the colour at the line's end.
        Assert.Contains(play.Look(), l => l.StartsWith("gui next ") && l.Contains("0.20)"));
    }

    [Fact]
    public void Switch_goes_book_1_book_2_rare_book_1_each_keeping_its_page()
    {
        // Type 0 form 1 and type 1 forms 1 and 2 are unlocked. Each book keeps its own page: book
        // 1, left on alpaka_2, shows it again after the round through book 2 and the rare book
        // (book_3), whose page reaches alpaka_rare_4_stay_1 after four nexts.
        using var play = Open("LEVEL_ENABLED_0_1", "LEVEL_ENABLED_1_1", "LEVEL_ENABLED_1_2");
        play.Tap(GuiResources.book_b_next.rect);
        Assert.Single(play.Seen("alpaka_2_walk_1"));
        play.Tap(GuiResources.book_b_type.rect);
        Assert.Single(play.Seen("book_2"));
        play.Tap(GuiResources.book_b_prev.rect);
        Assert.Single(play.Seen("book_desc_2"));
        play.Tap(GuiResources.book_b_next.rect);
        Assert.Single(play.Seen("alpaka_3_walk_1"));
        play.Tap(GuiResources.book_b_type.rect);
        Assert.Single(play.Seen("book_3"));
        play.Tap(GuiResources.book_b_next.rect);
        play.Tap(GuiResources.book_b_next.rect);
        play.Tap(GuiResources.book_b_next.rect);
        play.Tap(GuiResources.book_b_next.rect);
        Assert.Single(play.Seen("alpaka_rare_4_stay_1"));
        play.Tap(GuiResources.book_b_type.rect);
        Assert.Single(play.Seen("book_1"));
        Assert.Single(play.Seen("alpaka_2_walk_1"));
    }

    [Fact]
    public void Book_2_stays_locked_until_its_second_form()
    {
        // With nothing unlocked, the switch stays on book 1 and its button is drawn at alpha 0.20.
        using var play = Open();
        play.Tap(GuiResources.book_b_type.rect);
        Assert.Single(play.Seen("book_1"));
        Assert.Contains(play.Look(), l => l.StartsWith("gui book_chg ") && l.Contains("0.20)"));
    }
}

public class GuiRules
{
    /// <summary>
    /// Clears the shared GUI.drawn list, runs one draw, and returns each drawn texture with its
    /// rect's x.
    /// </summary>
    static List<string> Drawn(System.Action draw)
    {
        GUI.drawn.Clear();
        draw();
        return GUI.drawn.Select(d => d.texture + " " + d.rect.x).ToList();
    }

    [Fact]
    public void Number_draws_no_leading_zeros_then_the_slash_and_the_maximum()
    {
        using var play = new Play();
        Textures.Init();
        // Read from the drawn positions: three 10-wide digit slots at 0, 10 and 20, a 5-wide slash
        // and a 100 maximum. A 7 skips the two empty leading slots and lands at 20; 1234 keeps its
        // last three digits, so the first one drawn is num_2 at 0.
        var num = new GuiUtilsNum(3, 0, 0, 10, 10, 100, 5);
        num.SetNumber(7, true);
        Assert.Equal(new[] { "num_7 20", "slash 30", "num_1 35", "num_0 45", "num_0 55" }, Drawn(() => num.Draw(false)));
        num.SetNumber(1234, true);
        Assert.Equal("num_2 0", Drawn(() => num.Draw(false))[0]);
    }

    [Fact]
    public void Gauge_fills_toward_its_value_a_step_a_frame_and_shows_full_at_max()
    {
        using var play = new Play();
        // Width 100 with a range of 0 to 50, so 25 targets 45: 90% of 100 times 0.5, the same 90%
        // the Start test's gauge shows. One Draw(false) leaves width 2, 40 Draw(true) calls reach
        // 45, and a value set at the maximum draws only the full texture.
        var gauge = new GuiUtilsGauge(0, 0, 100, 10, 0, 50);
        gauge.SetTextures(new Texture2D("front"), new Texture2D("back"), new Texture2D("l"), new Texture2D("fill"), new Texture2D("full"));
        gauge.SetNextValue(25);
        gauge.Draw(false);
        Assert.Equal(2, gauge.rect_gauge.width);
        for (int i = 0; i < 40; i++) gauge.Draw(true);
        Assert.Equal(45, gauge.rect_gauge.width);
        gauge.SetNextValue(50, true);
        Assert.Equal(new[] { "full 0" }, Drawn(() => gauge.Draw(false)));
    }

    [Fact]
    public void Size_scales_the_640x960_design_by_width_on_a_narrower_screen_and_by_height_on_a_wider_one()
    {
        using var play = new Play();
        Screen.width = 1080;
        Screen.height = 1920;
        try
        {
            // 1080x1920 is narrower than 640:960, so GetRect scales by width, 1080/640 = 1.6875:
            // 320 becomes 540 and 160 becomes 270.
            Size s = Size.GetRect(320, 160);
            Assert.Equal((540f, 270f), (s.w, s.h));
            // A wide size of its own does not switch the scaling, nor does holding the device upside down.
            new Size(1000, 1000);
            Screen.orientation = ScreenOrientation.PortraitUpsideDown;
            s = Size.GetRect(320, 160);
            Assert.Equal((540f, 270f), (s.w, s.h));
            // GetRectByHeight scales by 1920/960 = 2, giving 640 and 320.
            s = Size.GetRectByHeight(320, 160);
            Assert.Equal((640f, 320f), (s.w, s.h));
            // 1440x1920 is wider than 640:960, so scaling switches to height: 320 × 2 = 640.
            Screen.width = 1440;
            Screen.height = 1920;
            // The next size built reads the new screen.
            Size.GetRect(320, 160);
            s = Size.GetRect(320, 160);
            Assert.Equal((640f, 320f), (s.w, s.h));
        }
        finally
        {
            // The screen is restored in finally, so later tests start from 640x960 portrait even
            // when an assert fails.
            Screen.width = 640;
            Screen.height = 960;
            Screen.orientation = ScreenOrientation.Portrait;
        }
    }
}

public class TouchRules
{
    /// <summary>
    /// Level 6 with endings 0 to 2 and one due food; after 6 seconds query_last is up and the food
    /// is on the field.
    /// </summary>
    static Play LastQuery()
    {
        var play = new Play();
        PlayerPrefs.SetInt("ALPAKA_LEVEL", 6);
        for (int i = 0; i < 3; i++) PlayerPrefs.SetInt("ENDING_ENABLED_" + i, 1);
        Play.Foods(true);
        play.Start().Do("wait 6");
        return play;
    }

    [Fact]
    public void One_tap_on_yes_is_not_enough_and_nothing_is_touched_behind_a_query()
    {
        using var play = LastQuery();
        Assert.Single(play.Seen("query_last"));
        // One yes tap leaves the query open. A tap on the food behind it is ignored: the food
        // still walks and the rival stays off.
        play.Tap(GuiResources.query_yes.rect);
        Assert.Single(play.Seen("query_last"));
        play.Tap("alpaka");
        play.Do("wait 2");
        Assert.StartsWith("alpaka_1_walk", play.Seen("alpaka")[0].Split(' ')[2]);
        Assert.Equal(0, PlayerPrefs.GetInt("ENEMY_ENABLE"));
    }

    [Fact]
    public void Last_query_no_twice_ends_with_ending_0_and_absorbing_stays_off()
    {
        using var play = LastQuery();
        // Two no taps lead to the ending shown with ending_desc_1; each Until allows up to 120
        // seconds, first for that text to show and then for ending_back to close.
        play.Tap(GuiResources.query_no.rect);
        play.Tap(GuiResources.query_no.rect);
        Assert.True(play.Until(120, look => look.Any(l => l.StartsWith("gui ending_desc_1 "))));
        Assert.True(play.Until(120, look => !look.Any(l => l.StartsWith("gui ending_back "))));
        Assert.Equal(1, PlayerPrefs.GetInt("ENDING_NOW"));
        // Knocking down still works, since Feed needs an alpaka_1_down sprite, but the second tap
        // no longer absorbs: the food stays and power stays at 0.
        play.Feed();
        Assert.Single(play.Seen("alpaka"));
        Assert.Equal(0, PlayerPrefs.GetInt("POWER"));
    }

    [Fact]
    public void Retry_no_cancels_with_one_tap()
    {
        using var play = new Play();
        PlayerPrefs.SetInt("ENDING_NOW", 1);
        play.Start().Do("wait 1");
        play.Tap("icon_retry");
        // No needs a single tap, unlike yes; the query closes and the game keeps running.
        play.Tap(GuiResources.query_no.rect);
        play.Do("wait 1");
        Assert.Empty(play.Seen("query_retry"));
        Assert.False(PlayerLoop.quit);
    }

    [Fact]
    public void Reward_no_closes_the_prompt_and_re_arms_the_video()
    {
        using var play = new Play();
        PlayerPrefs.SetInt("ALPAKA_LEVEL", 1);
        Play.Foods(true, false, false, false, false, false, false, false, false, false);
        play.Start().Do("wait 6");
        play.Feed();
        play.Tap("bt_reward_en");
        // No closes the prompt, brings the button back and asks for a new video, so LoadVideo is
        // logged twice.
        play.Tap(GuiResources.reward_no.rect);
        Assert.Empty(play.Seen("rewardvideo_en"));
        Assert.Single(play.Seen("bt_reward_en"));
        Assert.Equal(2, play.log.ToString().Split("WebMediator.LoadVideo").Length - 1);
    }

    [Fact]
    public void Review_refuse_hides_the_icon_for_good()
    {
        // Under ja-JP the names have no _en ending, and a level 2 save brings the review icon.
        // Refusing hides the icon and the prompt and saves .REVIEW_NO.
        using var play = new Play("ja-JP");
        PlayerPrefs.SetInt("ALPAKA_LEVEL", 2);
        play.Start().Do("wait 1");
        play.Tap("review_icon");
        play.Tap(GuiResources.review_refuse.rect);
        Assert.Empty(play.Seen("review_icon"));
        Assert.Empty(play.Seen("review_desc"));
        Assert.Equal(1, PlayerPrefs.GetInt(".REVIEW_NO"));
    }

    [Fact]
    public void Consent_button_is_hidden_outside_the_eea()
    {
        // JP is not in the WebMediator stub's EEA list, so the status view has no optout button.
        using var play = new Play("ja-JP");
        play.Start().Do("wait 1");
        play.Tap("icon_status");
        Assert.Empty(play.Seen("optout"));
    }
}

public class FieldRules
{
    /// <summary>
    /// Samples the named sprite's lines every 0.03 seconds, 300 times, counting the first and
    /// second frame names. It needs more than 30 hits and returns the first frame's share, which
    /// callers want between 0.35 and 0.65.
    /// </summary>
    static float Share(Play play, string name, string first, string second)
    {
        int a = 0, b = 0;
        for (int i = 0; i < 300; i++)
        {
            play.Do("wait 0.03");
            foreach (string l in play.Seen(name))
            {
                if (l.Split(' ')[2] == first) a++;
                if (l.Split(' ')[2] == second) b++;
            }
        }
        Assert.True(a + b > 30);
        return (float)a / (a + b);
    }

    [Fact]
    public void Three_taps_in_a_row_knock_down_all_three_foods()
    {
        using var play = new Play();
        Play.Foods(true, true, true);
        play.Start().Do("wait 10");
        // Apart, and the pet far off, so that all three are queued before it reaches the first.
        GameObject.Find("alpaka_main").transform.position = new Vector3(-12, 0, 0);
        AlpakaManager am = GameObject.Find("AlpakaManager").GetComponent<AlpakaManager>();
        // Foods stand at x −2.5, 0 and 2.5 and are tapped in look order within one frame.
        for (int i = 0; i < 3; i++) am.foods[i].transform.position = new Vector3(-2.5f + 2.5f * i, -1, 0);
        play.Do("wait 0.1");
        for (int i = 0; i < 3; i++) play.Tap("alpaka", i);
        play.Do("wait 4");
        Assert.Equal(3, play.Seen("alpaka").Count(l => l.Split(' ')[2] == "alpaka_1_down"));
    }

    [Fact]
    public void A_food_tapped_next_to_the_one_being_hit_is_knocked_down_too()
    {
        using var play = new Play();
        Play.Foods(true, true);
        play.Start().Do("wait 10");
        // The second food stands where the pet stops to hit the first, coming from the left.
        GameObject.Find("alpaka_main").transform.position = new Vector3(-12, -1, 0);
        AlpakaManager am = GameObject.Find("AlpakaManager").GetComponent<AlpakaManager>();
        for (int i = 0; i < 2; i++) am.foods[i].transform.position = new Vector3(-i, -1, 0);
        play.Do("wait 0.1");
        // Taps in order of screen x from the right, so the food at 0 is tapped before the one at
        // −1.
        var foods = play.Seen("alpaka").OrderByDescending(l => play.Point(l).x).ToList();
        foreach (string food in foods) PlayerLoop.Tap(play.Point(food).x, play.Point(food).y);
        play.Do("wait 4");
        Assert.Equal(2, play.Seen("alpaka").Count(l => l.Split(' ')[2] == "alpaka_1_down"));
    }

    [Fact]
    public void A_tap_hits_the_food_under_it_and_never_the_pet_on_layer_2()
    {
        using var play = new Play();
        Play.Foods(true);
        play.Start().Do("wait 8");
        Transform food = GameObject.Find("alpaka").transform;
        // The pet stands on the food's x and y, one unit nearer in z, and the tap still knocks
        // down the food.
        GameObject.Find("alpaka_main").transform.position = food.position - new Vector3(0, 0, 1);
        play.Tap("alpaka");
        play.Do("wait 2");
        Assert.Equal("alpaka_1_down", play.Seen("alpaka")[0].Split(' ')[2]);
    }

    [Fact]
    public void A_food_that_comes_back_walks_in_from_outside_the_field()
    {
        using var play = new Play();
        Play.Foods(true);
        play.Start().Do("wait 0.1");
        // At 0.1 seconds the food is outside 32 to 608 on the 640-wide screen; by 8 seconds it
        // stands inside.
        float x = play.Point(play.Seen("alpaka")[0]).x;
        Assert.True(x < 32 || x > 608);
        play.Do("wait 8");
        x = play.Point(play.Seen("alpaka")[0]).x;
        Assert.True(x >= 32 && x <= 608);
    }

    [Fact]
    public void A_hit_on_the_rival_moves_its_hp_bar_and_the_power_bar()
    {
        using var play = new Play();
        Play.Rival(60, 200);
        play.Start().Do("wait 3");
        // Power 60 fills the power bar past 90 pixels. A hit of 30 on 200 hp leaves the hp bar at
        // 170/200 of its width and empties the power bar.
        float hp = GuiResources.enemy_gauge.rect_gauge.width;
        Assert.True(GuiResources.power_gauge.rect_gauge.width > 90);
        play.Tap("enemy");
        play.Do("wait 3");
        Assert.Equal(hp * 170 / 200, GuiResources.enemy_gauge.rect_gauge.width, 0.01f);
        Assert.Equal(0, GuiResources.power_gauge.rect_gauge.width);
    }

    [Fact]
    public void Walks_of_the_rival_and_the_runaway_show_both_frames_in_turn()
    {
        using var play = new Play();
        Play.Rival(0, 200);
        play.Start().Do("wait 5");
        // Both alpaka_7 walk frames of the rival must each show roughly half the time, and
        // likewise the runaway's alpaka_2 frames after Escape.
        Assert.InRange(Share(play, "enemy", "alpaka_7_walk_1", "alpaka_7_walk_2"), 0.35f, 0.65f);
        Textures.LoadAnother();
        GameObject.Find("another").GetComponent<AlpakaAnother>().Escape();
        Assert.InRange(Share(play, "another", "alpaka_2_walk_1", "alpaka_2_walk_2"), 0.35f, 0.65f);
    }

    [Fact]
    public void The_consent_button_keeps_its_place_on_screen_at_the_second_kinds_zoom()
    {
        using var play = new Play("de-DE");
        PlayerPrefs.SetInt("ALPAKA_TYPE", 1);
        PlayerPrefs.SetInt("ALPAKA_LEVEL", 6);
        play.Start().Do("wait 1");
        // A type 1 level 6 save zooms the camera to orthographic size 7. Optout must still land at
        // (570, 902) on screen, compared as two-decimal text so tiny float error passes, and the
        // tap must reach it.
        Assert.Equal(7, Camera.main.orthographicSize);
        play.Tap("icon_status");
        play.Do("wait 0.1");
        Assert.Equal(new Vector2(570, 902).ToString(), play.Point(play.Seen("optout")[0]).ToString());
        play.Tap("optout");
        Assert.Contains("WebMediator.SetConsentForm", play.log.ToString());
    }
}

public class StartRules
{
    /// <summary>
    /// Ending = 2 × (level − 6) + type, so level 7 type 1 gives ending 3. The start alone unlocks
    /// that ending, sets ENDING_NOW and shows icon_retry.
    /// </summary>
    [Theory]
    [InlineData(6, 0, 0)]
    [InlineData(6, 1, 1)]
    [InlineData(7, 0, 2)]
    [InlineData(7, 1, 3)]
    public void Level_6_and_7_saves_take_their_ending_branch(int level, int type, int ending)
    {
        using var play = new Play();
        PlayerPrefs.SetInt("ALPAKA_LEVEL", level);
        PlayerPrefs.SetInt("ALPAKA_TYPE", type);
        play.Start().Do("wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("ENDING_ENABLED_" + ending));
        Assert.Equal(1, PlayerPrefs.GetInt("ENDING_NOW"));
        Assert.Single(play.Seen("icon_retry"));
    }
}
