/*
 * Plays each feature of the game end to end through Play. Saved progress is seeded in PlayerPrefs
 * before Start, time passes through "wait" commands, and taps land on screen points read back from
 * the look lines. Each result is then checked in those lines, in the console log the stubs print
 * to, or in the PlayerPrefs the game writes. Every test owns its Play in a using block, so its
 * temp data folder is deleted and any frame error counted by PlayerLoop fails the test when it
 * ends. Energy and LevelUpFromLevel1 are steps shared by several tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One short test a job of ../shared/JOBS.md.
public class JobTests
{
    /// <summary>
    /// Picks the counter's digits and slash as the gui lines whose rect has y 12 and width 12, and
    /// returns their texture names in look order; a saved 12 of 100 reads num_1 num_2 slash num_1
    /// num_0 num_0.
    /// </summary>
    static List<string> Energy(Play play)
    {
        return play.Look().Where(l => l.Contains(" y:12,") && l.Contains(" w:12,")).Select(l => l.Split(' ')[1]).ToList();
    }

    // A food tipping a level 1 gauge over, and the level-up that follows.
    static void LevelUpFromLevel1(Play play)
    {
        // Level 1 with 38: one food adds 3 when no turn is saved (10 becomes 13 in the feeding
        // test), making 41. That passes level 1's 40 (the DataRules step from 5 to 165 shows it),
        // so the pet reaches level 2 with 1 left, the 1/100 the level-up test reads.
        PlayerPrefs.SetInt("ALPAKA_LEVEL", 1);
        PlayerPrefs.SetInt("ALPAKA_EXP", 38);
        // Only food 0 is due; the 6-second wait lets it walk onto the field before Feed taps it,
        // and the last wait gives the level-up time to play out before callers check it.
        Play.Foods(true);
        play.Start().Do("wait 6");
        play.Feed();
        play.Do("wait 10");
    }

    [Fact]
    public void Start_loads_progress_shows_the_hud_and_the_first_description()
    {
        using var play = new Play();
        PlayerPrefs.SetInt("ALPAKA_LEVEL", 2);
        PlayerPrefs.SetInt("ALPAKA_EXP", 12);
        play.Start();
        // The gauge shows the saved 12/100 from the first frame: 90% of its 178 pixels, times 0.12.
        Assert.Contains(play.Look(), l => l.StartsWith("gui any_gauge (x:30, y:30, w:19,"));
        play.Do("wait 2");
        var look = play.Look();
        Assert.Contains(look, l => l.StartsWith("gui any_gauge "));
        // Level 2's maximum is 100, and the 12 is drawn without leading zeros before the slash.
        Assert.Equal(new[] { "num_1", "num_2", "slash", "num_1", "num_0", "num_0" }, Energy(play));
        foreach (string icon in new[] { "energy_str", "icon_status", "twitter", "icon_vol_on", "icon_giraffe", "ending_per_en", "game_desc_en" })
            Assert.Contains(look, l => l.StartsWith("gui " + icon + " "));
        // Start writes GAME_FIRST as 9999 into a fresh data folder that had no such key.
        Assert.Equal(9999, PlayerPrefs.GetInt("GAME_FIRST"));
        // With .VOLUME_OFF unset the music plays bgm_1 at full volume.
        Assert.Contains("audio bgm bgm_1 volume 1.0", look);
    }

    [Fact]
    public void Feed_knocks_down_then_absorbs_a_food()
    {
        using var play = new Play();
        PlayerPrefs.SetInt("ALPAKA_EXP", 10);
        PlayerPrefs.SetInt("ALPAKA_TOTAL_EXP", 10);
        Play.Foods(true);
        play.Start().Do("wait 6");
        // The first tap knocks the food down: its sprite turns to alpaka_1_down once the pet has
        // reached it.
        play.Tap("alpaka");
        play.Do("wait 2");
        Assert.Equal("alpaka_1_down", play.Seen("alpaka")[0].Split(' ')[2]);
        // The second tap absorbs it: the sprite leaves the screen, 3 goes to both the gauge and
        // the total (10 to 13), and num_3 drawn at x 113 shows the new value.
        play.Tap("alpaka");
        play.Do("wait 3");
        Assert.Empty(play.Seen("alpaka"));
        Assert.Equal(13, PlayerPrefs.GetInt("ALPAKA_EXP"));
        Assert.Equal(13, PlayerPrefs.GetInt("ALPAKA_TOTAL_EXP"));
        Assert.Contains(play.Look(), l => l.StartsWith("gui num_3 (x:113, y:12,"));
        // Foods wrote "1" as food 0's charge time, so any other value means absorbing restarted
        // its recharge.
        Assert.NotEqual("1", PlayerPrefs.GetString("FOOD_CHARGE_TIME_0"));
    }

    [Fact]
    public void Level_up_loads_the_next_form_and_restarts_the_gauge()
    {
        using var play = new Play();
        LevelUpFromLevel1(play);
        Assert.Equal(2, PlayerPrefs.GetInt("ALPAKA_LEVEL"));
        // Unlock keys pair type then level: here type 0 at level 2, as LEVEL_ENABLED_1_1 marks
        // type 1 at level 1 in the second-kind test.
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_ENABLED_0_2"));
        // At level 2 the main pet shows alpaka_3 sprites, the same form the picture book opens on
        // for a level 2 save.
        Assert.StartsWith("alpaka_3_", play.Seen("alpaka_main")[0].Split(' ')[2]);
        // The gauge restarts on the 1 carried over, out of level 2's 100.
        Assert.Equal(new[] { "num_1", "slash", "num_1", "num_0", "num_0" }, Energy(play));
    }

    [Fact]
    public void First_query_yes_twice_turns_the_pet_into_the_second_kind()
    {
        using var play = new Play();
        // 27 plus one food's 3 reaches level 0's 30 (UpdateExp(35) leaves 5 in DataRules), so this
        // first level-up raises query_first.
        PlayerPrefs.SetInt("ALPAKA_EXP", 27);
        Play.Foods(true);
        play.Start().Do("wait 6");
        play.Feed();
        Assert.True(play.Until(5, look => look.Any(l => l.StartsWith("gui query_first "))));
        // Yes must be tapped twice; TouchRules checks that a single tap leaves a query open.
        play.Tap(GuiResources.query_yes.rect);
        play.Tap(GuiResources.query_yes.rect);
        // The change plays out on a sprite named another, walking with the second kind's alpaka_2
        // frames, within 8 seconds.
        Assert.True(play.Until(8, look => look.Any(l => l.StartsWith("sprite another alpaka_2_walk_"))));
        play.Do("wait 5");
        // Afterwards the pet is type 1 at level 1, that form is unlocked, and the music has moved
        // to bgm_2.
        Assert.Equal(1, PlayerPrefs.GetInt("ALPAKA_TYPE"));
        Assert.Equal(1, PlayerPrefs.GetInt("ALPAKA_LEVEL"));
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_ENABLED_1_1"));
        Assert.Contains("audio bgm bgm_2 volume 1.0", play.Look());
    }

    [Fact]
    public void Rival_at_full_power_takes_a_hit()
    {
        using var play = new Play();
        // With the rival out, a food's worth goes to power, 5 when no turn is saved: 55 becomes 60
        // and the gauge stays at 0.
        Play.Rival(55, 200);
        Play.Foods(true);
        play.Start().Do("wait 6");
        play.Feed();
        Assert.Equal(60, PlayerPrefs.GetInt("POWER"));
        Assert.Equal(0, PlayerPrefs.GetInt("ALPAKA_EXP"));
        // A hit deals 30 when no turn is saved, taking hp from 200 to 170, and power drops to 0.
        play.Tap("enemy");
        play.Do("wait 2");
        Assert.Equal(170, PlayerPrefs.GetInt("ENEMY_HP"));
        Assert.Equal(0, PlayerPrefs.GetInt("POWER"));
    }

    [Fact]
    public void Ending_plays_its_sequence_and_is_saved()
    {
        using var play = new Play();
        // Power 60 against hp 30: a single hit takes the rival to 0 and the ending sequence
        // follows.
        Play.Rival(60, 30);
        play.Start().Do("wait 1");
        play.Tap("enemy");
        var seen = new List<string>();
        // Records each ending_ or alpaka_A_end name once, in the order first seen, and stops once
        // ending_2 has shown and ending_back is gone; the 200-second cap only bounds the wait, and
        // its result is not asserted.
        play.Until(200, look =>
        {
            seen.AddRange(look.Select(l => l.Split(' ')[1]).Where(n => n.StartsWith("ending_") || n.StartsWith("alpaka_A_end")).Except(seen));
            return seen.Contains("ending_2") && !look.Any(l => l.StartsWith("gui ending_back "));
        });
        Assert.Equal(new[] { "ending_per_en", "ending_back", "ending_desc_3", "alpaka_A_end_1", "alpaka_A_end_2", "alpaka_A_end_3", "alpaka_A_end_4", "ending_1", "ending_4", "ending_2" }, seen);
        // The save is left at level 7 with ending 2 unlocked and ENDING_NOW set; the two digits
        // drawn at y 17 read 7 then 5.
        Assert.Equal(7, PlayerPrefs.GetInt("ALPAKA_LEVEL"));
        Assert.Equal(1, PlayerPrefs.GetInt("ENDING_ENABLED_2"));
        Assert.Equal(1, PlayerPrefs.GetInt("ENDING_NOW"));
        Assert.Equal(new[] { "num_7", "num_5" }, play.Look().Where(l => l.Contains(" y:17,")).Select(l => l.Split(' ')[1]));
    }

    [Fact]
    public void Last_query_yes_brings_the_rival()
    {
        using var play = new Play();
        // Level 6 with endings 0 to 2 unlocked and ending 3 not: the start raises query_last
        // within 5 seconds.
        PlayerPrefs.SetInt("ALPAKA_LEVEL", 6);
        for (int i = 0; i < 3; i++) PlayerPrefs.SetInt("ENDING_ENABLED_" + i, 1);
        play.Start();
        Assert.True(play.Until(5, look => look.Any(l => l.StartsWith("gui query_last "))));
        // While the query is open the backdrop sprite is tinted 0.4 grey, and after the answer it
        // is white again.
        Assert.Contains("sprite back back RGBA(0.40, 0.40, 0.40, 1.00) tap 320 480", play.Look());
        // Two yes taps let the rival out: ENEMY_ENABLE is saved and one enemy sprite appears.
        play.Tap(GuiResources.query_yes.rect);
        play.Tap(GuiResources.query_yes.rect);
        play.Do("wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("ENEMY_ENABLE"));
        Assert.Single(play.Seen("enemy"));
        Assert.Contains("sprite back back RGBA(1.00, 1.00, 1.00, 1.00) tap 320 480", play.Look());
    }

    [Fact]
    public void Retry_yes_twice_starts_a_new_turn_and_quits()
    {
        using var play = new Play();
        // A finished save of the second kind, together with keys that must survive a retry: an
        // unlocked ending, an unlocked form and the muted volume.
        PlayerPrefs.SetInt("ALPAKA_LEVEL", 6);
        PlayerPrefs.SetInt("ALPAKA_TYPE", 1);
        PlayerPrefs.SetInt("ENDING_NOW", 1);
        PlayerPrefs.SetInt("RARE_LEEVL", 2);
        PlayerPrefs.SetInt("ENDING_ENABLED_1", 1);
        PlayerPrefs.SetInt("LEVEL_ENABLED_1_6", 1);
        PlayerPrefs.SetInt(".VOLUME_OFF", 1);
        play.Start().Do("wait 1");
        play.Tap("icon_retry");
        Assert.Single(play.Seen("query_retry"));
        // Two yes taps confirm the retry. The game then quits, GAME_TURN counts the new turn, and
        // the progress keys are back at 0 while unlocks, endings and volume are kept.
        play.Tap(GuiResources.query_yes.rect);
        play.Tap(GuiResources.query_yes.rect);
        play.Do("wait 1");
        Assert.True(PlayerLoop.quit);
        Assert.Equal(1, PlayerPrefs.GetInt("GAME_TURN"));
        Assert.Equal(0, PlayerPrefs.GetInt("ALPAKA_LEVEL"));
        Assert.Equal(0, PlayerPrefs.GetInt("ALPAKA_TYPE"));
        Assert.Equal(0, PlayerPrefs.GetInt("ENDING_NOW"));
        Assert.Equal(0, PlayerPrefs.GetInt("RARE_LEEVL"));
        Assert.Equal(1, PlayerPrefs.GetInt("ENDING_ENABLED_1"));
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_ENABLED_1_6"));
        Assert.Equal(1, PlayerPrefs.GetInt(".VOLUME_OFF"));
    }

    [Fact]
    public void Picture_book_opens_at_the_current_form_and_closes()
    {
        using var play = new Play();
        // At level 2, with forms 1 and 2 unlocked, the book opens on alpaka_3, the current form's
        // page.
        PlayerPrefs.SetInt("ALPAKA_LEVEL", 2);
        PlayerPrefs.SetInt("LEVEL_ENABLED_0_1", 1);
        PlayerPrefs.SetInt("LEVEL_ENABLED_0_2", 1);
        play.Start().Do("wait 1");
        play.Tap("icon_status");
        play.Do("wait 1");
        Assert.Single(play.Seen("alpaka_3_walk_1"));
        foreach (string t in new[] { "book_back", "book_desc_3", "class_3", "book_complete", "book_turn", "book_1" })
            Assert.Single(play.Seen(t));
        // Prev turns back to alpaka_2, and two nexts stop at alpaka_3, the last unlocked page.
        play.Tap(GuiResources.book_b_prev.rect);
        Assert.Single(play.Seen("alpaka_2_walk_1"));
        play.Tap(GuiResources.book_b_next.rect);
        play.Tap(GuiResources.book_b_next.rect);
        Assert.Single(play.Seen("alpaka_3_walk_1"));
        // Closing the book brings the status icon back and shows an interstitial, seen as the
        // stub's log line.
        play.Tap(GuiResources.book_b_back.rect);
        play.Do("wait 1");
        Assert.Empty(play.Seen("book_back"));
        Assert.Single(play.Seen("icon_status"));
        Assert.Contains("WebMediator.ShowInterstitial", play.log.ToString());
    }

    [Fact]
    public void Consent_button_in_the_eea_opens_the_form_and_the_banner_follows()
    {
        // Play clears the culture cache, so RegionInfo.CurrentRegion becomes DE, which the
        // WebMediator stub lists as EEA; the status view therefore has an optout button.
        using var play = new Play("de-DE");
        play.Start().Do("wait 1");
        play.Tap("icon_status");
        play.Do("wait 1");
        play.Tap("optout");
        play.Do("wait 1");
        // The consent form opens at once, but the banner is not shown until a further 1.5-second
        // wait.
        Assert.Contains("WebMediator.SetConsentForm", play.log.ToString());
        Assert.DoesNotContain("WebMediator.ShowBanner", play.log.ToString());
        play.Do("wait 1.5");
        Assert.Contains("WebMediator.ShowBanner", play.log.ToString());
    }

    [Fact]
    public void Volume_icon_mutes_and_unmutes_the_music()
    {
        using var play = new Play();
        play.Start().Do("wait 1");
        // Muting removes the bgm audio line at once and saves .VOLUME_OFF as 1; unmuting brings
        // bgm_1 back and saves 0.
        play.Tap("icon_vol_on");
        Assert.Empty(play.Seen("bgm"));
        Assert.Equal(1, PlayerPrefs.GetInt(".VOLUME_OFF"));
        play.Tap("icon_vol_off");
        play.Do("wait 1");
        Assert.Contains("audio bgm bgm_1 volume 1.0", play.Look());
        Assert.Equal(0, PlayerPrefs.GetInt(".VOLUME_OFF"));
    }

    [Fact]
    public void Review_yes_opens_the_store_page()
    {
        using var play = new Play();
        // With GAME_TURN 1 saved, the review icon is on screen; yes logs an OpenURL for the store
        // page and closes the prompt.
        PlayerPrefs.SetInt("GAME_TURN", 1);
        play.Start().Do("wait 1");
        play.Tap("review_icon");
        Assert.Single(play.Seen("review_desc_en"));
        play.Tap(GuiResources.review_yes.rect);
        Assert.Contains("OpenURL: market://details?id=com.Renlevel.Alpaka2&hl=en", play.log.ToString());
        Assert.Empty(play.Seen("review_desc_en"));
    }

    [Fact]
    public void Giraffe_info_opens_its_store_page()
    {
        using var play = new Play();
        play.Start().Do("wait 1");
        // The giraffe icon opens giraffe_desc_en, and tapping that text opens the store page and
        // closes it.
        play.Tap("icon_giraffe");
        play.Tap("giraffe_desc_en");
        Assert.Contains("OpenURL: market://details?id=com.Renlevel.Giraffe&hl=en", play.log.ToString());
        Assert.Empty(play.Seen("giraffe_desc_en"));
    }

    [Fact]
    public void Reward_video_brings_back_every_recharging_food()
    {
        using var play = new Play();
        PlayerPrefs.SetInt("ALPAKA_LEVEL", 1);
        // Food 0 is due and foods 1 to 9 are recharging; feeding the one due food is followed by a
        // LoadVideo request.
        Play.Foods(true, false, false, false, false, false, false, false, false, false);
        play.Start().Do("wait 6");
        play.Feed();
        Assert.Contains("WebMediator.LoadVideo", play.log.ToString());
        play.Tap("bt_reward_en");
        Assert.Single(play.Seen("rewardvideo_en"));
        // Yes plays the video: all 10 foods are back on screen, and food 9's charge time is "1",
        // the value Foods writes for a due food.
        play.Tap(GuiResources.reward_yes.rect);
        play.Do("wait 1");
        Assert.Contains("WebMediator.PlayVideo", play.log.ToString());
        Assert.Equal(10, play.Seen("alpaka").Count);
        Assert.Equal("1", PlayerPrefs.GetString("FOOD_CHARGE_TIME_9"));
    }

    [Fact]
    public void Tweet_saves_a_screenshot_and_opens_the_share_sheet()
    {
        using var play = new Play();
        play.Start().Do("wait 1");
        play.Tap("twitter");
        play.Do("wait 1");
        // The screenshot lands in this Play's temp data folder, and the log line carries its path
        // and byte size.
        string path = Path.Combine(Application.persistentDataPath, "screenshot.png");
        Assert.True(File.Exists(path));
        Assert.Contains("SocialWorker.CreateChooser: Alpaca Evolution Begins! https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID&hl=en #alpacaevolution | " + path + " (" + new FileInfo(path).Length + " bytes)", play.log.ToString());
    }

    [Fact]
    public void Keys_space_pauses_and_escape_quits()
    {
        using var play = new Play();
        // Space pauses the game: the cloud lines are the same before and after a one-second wait.
        play.Start().Do("wait 1", "key Space");
        var before = play.Seen("cloud");
        play.Do("wait 1");
        Assert.Equal(before, play.Seen("cloud"));
        // Escape calls WebMediator.Quit, which the stub logs before calling Application.Quit, and
        // PlayerLoop.quit ends up set.
        play.Do("key Escape");
        Assert.Contains("WebMediator.Quit", play.log.ToString());
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void Rare_form_comes_once_all_endings_are_seen()
    {
        using var play = new Play();
        // With all four endings unlocked, the level-up from level 1 picks the rare form. Play
        // seeds Random with 1, so this pick repeats from run to run.
        for (int i = 0; i < 4; i++) PlayerPrefs.SetInt("ENDING_ENABLED_" + i, 1);
        LevelUpFromLevel1(play);
        Assert.Equal(1, PlayerPrefs.GetInt("RARE"));
        Assert.StartsWith("alpaka_rare_", play.Seen("alpaka_main")[0].Split(' ')[2]);
        // The rare form is saved as RARE and unlocked under the level the RARE_LEEVL key holds.
        Assert.Equal(1, PlayerPrefs.GetInt("RARE_ENABLED_" + PlayerPrefs.GetInt("RARE_LEEVL")));
    }

    [Fact]
    public void Field_life_pet_wanders_clouds_wrap_and_sprites_face_their_way()
    {
        using var play = new Play();
        play.Start();
        var pet = GameObject.Find("alpaka_main").GetComponent<AlpakaMain>();
        var places = new HashSet<string>();
        float cloud = play.Point(play.Seen("cloud")[0]).x;
        bool wrapped = false;
        // Thirty seconds of play in 0.1-second steps.
        for (int i = 0; i < 300; i++)
        {
            play.Do("wait 0.1");
            // Collects distinct screen points of the pet; more than 20 means it kept moving.
            places.Add(play.Point(play.Seen("alpaka_main")[0]).ToString());
            // While the pet walks and is not yet level with its target, its sprite is mirrored
            // (negative x scale) exactly when the target lies to the right.
            if (pet.state == Alpaka.STATE.MOVE && pet.transform.position.x != pet.target.x)
                Assert.Equal(pet.target.x > pet.transform.position.x, pet.transform.localScale.x < 0);
            // Clouds are read by screen x; any step on which that x grows counts as a wrap, and
            // one must happen within the 30 seconds.
            float x = play.Point(play.Seen("cloud")[0]).x;
            wrapped |= x > cloud;
            cloud = x;
        }
        Assert.True(places.Count > 20);
        Assert.True(wrapped);
    }
}
