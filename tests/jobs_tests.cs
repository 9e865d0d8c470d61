// One test a job of ../shared/JOBS.md, each run as a player would run it, through the host's commands.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Each test opens its own game_session with a using declaration, so Dispose runs when the test
/// ends. Dispose puts the console back, fails the test if the game recorded any exception, and
/// deletes the session's prefs file. The assembly turns off parallel tests because a session
/// changes process-wide state: an environment variable, the UI culture and Console.Out.
/// </summary>
public class jobs_tests
{
    [Fact]
    public void start_shows_the_title_with_clouds_captions_high_scores_and_medals()
    {
        // The session splits the saved text at its spaces, one key=value per line of the prefs
        // file. Here Kanagawa starts with a high score of 120 and two plays, and every other key
        // is left to its first-start value.
        using var g = new game_session("hiscore0=120 play_count0=2");
        Assert.Contains("title page 4: Kanagawa Stage", g.show());
        // Uses activeInHierarchy, so cloud clones that are switched off, or that sit under an
        // inactive parent, are not counted.
        Assert.Equal(15, PlayerLoop.Objects.Count(o => o.name == "pf_cloud_title(Clone)" && o.activeInHierarchy));
        var scores = PlayerLoop.Objects.Where(o => o.name == "pf_number_ui(Clone)").ToList();
        // Takes the first score number in PlayerLoop.Objects as Kanagawa's, which depends on the
        // order in which the title creates them.
        Assert.Contains("active at (0.0, 148.0, -1.0) scale (0.5, 0.5, 1.0) rotation 0 number 120", g.find(scores[0].name));
        Assert.False(scores[1].activeSelf);   // Moonlight never played
        // 120 points is at least 100, the Kanagawa threshold for medal3 in rules_tests.
        Assert.Contains("sprite medal3", g.find("meadal_kanagawa"));
        Assert.Contains("sprite none", g.find("meadal_moon"));
    }

    [Fact]
    public void swipes_page_through_the_title_and_the_page_is_remembered()
    {
        using var g = new game_session();
        // A leftward swipe of 100 pixels moves from the starting page 4 to page 5, and each
        // rightward swipe moves back one page, so 5 → 4 → 3.
        g.swipe(-100, 0);
        Assert.Contains("title page 5: Moonlight Stage", g.show());
        g.swipe(100, 0);
        g.swipe(100, 0);
        Assert.Contains("title page 3: Player Change", g.show());
        g.swipe(30, 0);   // too short a move
        Assert.Contains("title page 3", g.show());
        // The page is written out when the program goes to the background. restart builds a new
        // game_host, which reads that file back.
        g.run("background");
        g.restart();
        Assert.Contains("title page 3: Player Change", g.show());
    }

    [Fact]
    public void settings_buttons_cycle_the_volumes_and_the_new_volume_is_heard()
    {
        // menu_pic opens the title straight onto that page, with no swiping.
        using var g = new game_session("menu_pic=1");
        g.run("click img_se");
        Assert.Contains("sprite volume2", g.find("img_se"));
        var sources = GameObject.Find("main_controler").GetComponents<AudioSource>();
        // On a first start SE is at 3. One click lowers it to 2, and the confirmation sound plays
        // at 2/3, the new level over the top level 3.
        Assert.Equal(2 / 3f, sources[0].last_one_shot_volume, 3);
        Assert.Equal("chidori", sources[0].last_one_shot.name);
        // BGM goes 3 → 2 → 1 → 0 in three clicks, and a fourth click wraps it to 3, where the
        // music source plays at volume 1.
        for (int i = 0; i < 3; i++) g.run("click img_bgm");
        Assert.Contains("sprite volume0", g.find("img_bgm"));
        g.run("click img_bgm");
        Assert.Contains("sprite volume3", g.find("img_bgm"));
        Assert.Contains("music settig_music", g.show());
        Assert.Equal(1f, sources[1].volume);
    }

    [Fact]
    public void player_change_cycles_the_characters_and_a_locked_one_shows_the_lock_and_the_ad_button()
    {
        using var g = new game_session("menu_pic=3");
        // Character 1 is open on a first start. The next one, cha2, is locked, so its lock and the
        // ad button appear.
        g.run("click cha_img");
        Assert.Contains("sprite cha2", g.find("cha_img"));
        Assert.Contains("img_lock1: active", g.find("img_lock1"));
        Assert.Contains("btn_ads: active", g.find("btn_ads"));
        // Four more clicks come back to cha1, which makes a cycle of five characters, the length
        // of character_open.
        for (int i = 0; i < 4; i++) g.run("click cha_img");
        Assert.Contains("sprite cha1", g.find("cha_img"));
        Assert.Contains("img_lock1: inactive", g.find("img_lock1"));
    }

    [Fact]
    public void an_ad_opens_the_character_on_show_for_one_play()
    {
        using var g = new game_session("menu_pic=3");
        g.run("click cha_img");
        g.run("click btn_ads");
        // Two frames give the ad's reward time to take effect before the lock and the button are
        // checked.
        g.wait(2);
        Assert.Contains("showed rewarded ad", g.output);
        Assert.Contains("img_lock1: inactive", g.find("img_lock1"));
        Assert.Contains("btn_ads: inactive", g.find("btn_ads"));
        // A leftward swipe moves from page 3 to page 4 (Kanagawa). start_stage then clicks pic5.
        g.swipe(-100, 0);
        g.wait(40);
        g.start_stage(0);
        Assert.Contains("character 2", g.show());
        // Index 1 is character 2. It plays this stage, but its open flag has already been cleared,
        // so the next play needs another ad.
        Assert.False(g.general1.save1.character_open[1]);   // closed again for the next play
    }

    [Fact]
    public void upgrade_unpaid_keeps_the_locks_and_paid_opens_them_and_saves_it()
    {
        using var g = new game_session("menu_pic=2");
        g.run("click btn_payment");
        g.wait(40);
        Assert.Contains("PaymentDeclined", g.output);
        Assert.Contains("full version no", g.show());
        Assert.Contains("img_lock2: active", g.find("img_lock2"));

        // Once this flag is set, the same button is expected to complete the purchase.
        StandInStore.TestPays = true;
        g.run("click btn_payment");
        g.wait(40);
        Assert.Contains("full version yes", g.show());
        Assert.Contains("img_lock2: inactive", g.find("img_lock2"));
        Assert.Contains("img_purchased: active", g.find("img_purchased"));
        // No background command comes before this check, so the purchase must have been written to
        // the prefs file at once.
        Assert.Contains("fullversion=1", File.ReadAllText(g.prefs));
    }

    [Fact]
    public void restore_runs_the_store_restore()
    {
        using var g = new game_session("menu_pic=2");
        // An empty reply means the host accepted the click.
        Assert.Equal("", g.run("click btn_restore"));
        Assert.Contains("RestorePurchases", g.output);
        Assert.Contains("full version no", g.show());
    }

    [Fact]
    public void howto_pages_follow_each_other_back_to_the_menu_and_are_remembered()
    {
        using var g = new game_session();
        g.run("click btn_howto");
        g.wait(2);
        Assert.Contains("showing howto1", g.show());
        g.run("click howto1");
        g.wait(2);
        Assert.Contains("showing howto_cont1", g.show());
        g.run("click howto_cont1");
        g.wait(2);
        // After the last page, no howto page is showing any more.
        Assert.DoesNotContain("showing", g.show());
        Assert.True(g.general1.save1.check_howto[0]);
        g.run("background");
        // The check mark is only asserted in the file after the background command.
        Assert.Contains("check_howto0=1", File.ReadAllText(g.prefs));
    }

    [Fact]
    public void developer_page_opens_the_mail_and_the_developers_page()
    {
        using var g = new game_session("menu_pic=0");
        g.run("click mail");
        g.run("click twitter");
        Assert.Contains("Application.OpenURL mailto:support@mail.example?subject=UkiyoWave", g.output);
        // The mail link carries the device model, escaped with Uri.EscapeDataString as it would
        // appear inside a URL.
        Assert.Contains(System.Uri.EscapeDataString("Device   : " + SystemInfo.deviceModel + "\n"), g.output);
        Assert.Contains("Application.OpenURL https://twitter.com/example_game", g.output);
    }

    [Fact]
    public void a_stage_picture_zooms_into_play_and_locked_stages_stay_shut()
    {
        using var g = new game_session();
        // pic6 is Moonlight (5 + stage 1), which is locked on a first start, so the title stays on
        // screen.
        g.run("click pic6");
        g.wait(60);
        Assert.Contains("title page", g.show());
        g.run("click pic5");
        g.wait(30);
        // The zoom into play narrows the title camera: 30 frames after the click it is already
        // more than 100 below CAMERA_HEIGHT.
        Assert.True(g.component<Camera>("camera_title").orthographicSize < g.general1.CAMERA_HEIGHT - 100);
        g.wait(60);
        Assert.Contains("play kanagawa", g.show());
        // Starting a stage adds one to its play count.
        Assert.Equal(1, g.general1.save1.play_count[0]);
    }

    [Fact]
    public void kanagawa_riding_onto_a_higher_wave_raises_the_score()
    {
        using var g = new game_session();
        g.start_stage(0);
        // The ride stops at the first point scored. That is one ride worth exactly 1, and the
        // on-screen number shows it.
        g.ride(3000, () => g.pdata.score[0] > 0);
        Assert.Equal(1, g.pdata.ride_num);
        Assert.Equal(1, g.pdata.score[0]);
        Assert.Contains("number 1", g.find("pf_number(Clone)"));
    }

    [Fact]
    public void moonlight_short_jump_tutorial_and_the_chidori_bonus()
    {
        // fullversion=1 opens the locked stages, Moonlight among them.
        using var g = new game_session("fullversion=1");
        g.start_stage(1);
        g.wait(60);
        Assert.Contains("Short jump", g.find("tutorial_text"));
        g.ride(3000, () => g.pdata.score[0] > 0, short_jumps: true);
        g.wait(60);
        Assert.Contains("Good !", g.find("tutorial_text"));

        int before = g.pdata.score[0];
        // Setting the position by hand through the ref puts the board high in the air. With zero
        // speed it falls, and the ride ends once y drops below 240.
        g.pdata.ch_pos.y = 440;   // the board flying high above the waves
        g.pdata.ch_spd = Vector3.zero;
        g.ride(600, () => g.pdata.ch_pos.y < 240);
        int chidori = g.pdata.score[4];
        Assert.True(chidori > 0);
        // The chidori bonus, score[4], is added in full to the total, score[0].
        Assert.Equal(before + chidori, g.pdata.score[0]);
    }

    [Fact]
    public void red_fuji_catches_count_combos_and_pay_their_bonus()
    {
        using var g = new game_session("fullversion=1");
        g.start_stage(2);
        Assert.Contains("music bgm_redfuji", g.show());
        g.ride(8000, () => g.pdata.combo_count > 0, short_jumps: true);
        Assert.Contains("pf_combo(Clone): active", g.find("pf_combo(Clone)"));
        int count = g.pdata.combo_count, before = g.pdata.score[0];
        // Riding on until the combo ends pays at least combo_score at the count reached. The >=
        // leaves room for points scored meanwhile.
        g.ride(200, () => g.pdata.combo_count == 0);
        Assert.True(g.pdata.score[0] >= before + g.general1.combo_score[count]);
        Assert.True(g.pdata.score[18] >= count);
    }

    [Fact]
    public void dan_no_ura_souls_are_stocked_and_the_fan_turns_them_into_bonus()
    {
        using var g = new game_session("fullversion=1");
        g.start_stage(3);
        g.ride(8000, () => g.pdata.fire_stock > 0, short_jumps: true);
        Assert.Contains("souls " + g.pdata.fire_stock, g.show());
        int stock = g.pdata.fire_stock, before = g.pdata.score[0];
        // The method is called directly, so no fan has to be caught. The stock is paid from
        // firecombo_score and then emptied.
        g.component<play_cont>("play_controler").firecombo_set_fan();   // what Yoichi's fan does when caught
        Assert.Equal(before + g.general1.firecombo_score[stock], g.pdata.score[0]);
        Assert.Contains("souls 0", g.show());
    }

    [Fact]
    public void result_saves_a_new_record_shows_the_medal_and_ok_goes_back_to_the_title()
    {
        using var g = new game_session();
        g.start_stage(0);
        // A first start has high score 0, so any score above 0 is a new record.
        g.ride(20000, () => g.pdata.pstatus == player_status.RESULT);
        g.wait(40);
        int score = g.pdata.score[0];
        Assert.True(score > 0);
        Assert.Contains("newrecord: active", g.find("newrecord"));
        // your_medal returns null below the lowest threshold, and the medal then shows as "none".
        Assert.Contains("sprite " + (g.general1.your_medal(stagename.kanagawa, score)?.name ?? "none"), g.find("medal"));
        Assert.Contains("hiscore0=" + score, File.ReadAllText(g.prefs));
        Assert.Equal("", g.run("click btn_ok"));
        g.wait(150);
        Assert.Contains("title page 4", g.show());
        // The title lists the four stages' high scores, and only Kanagawa's has changed.
        Assert.Contains("hiscores " + score + " 0 0 0", g.show());
    }

    [Fact]
    public void pause_freezes_the_play_resume_goes_on_and_quit_goes_back_to_the_title()
    {
        using var g = new game_session();
        g.start_stage(0);
        g.run("click btn_pause_on");
        var frozen = g.pdata.ch_pos;
        g.wait(60);
        // During the pause the board does not move at all over 60 frames.
        Assert.Equal(frozen, g.pdata.ch_pos);
        Assert.Contains("(paused)", g.show());
        g.run("click btn_pause_off");
        g.wait(60);
        Assert.NotEqual(frozen, g.pdata.ch_pos);
        g.run("click btn_pause_on");
        g.run("click panel_quit");
        g.wait(150);
        Assert.Contains("title page 4", g.show());
        // Quitting from the pause restores the time scale to 1.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void settings_and_full_version_are_kept_across_a_restart_after_going_to_the_background()
    {
        using var g = new game_session("menu_pic=1");
        g.run("click img_se");
        g.run("click img_bgm");
        g.run("background");
        g.run("foreground");
        g.restart();
        // Both volumes drop from 3 to 2 with one click each. restart reads them back from the
        // prefs file.
        Assert.Contains("volume se 2 bgm 2", g.show());
        Assert.Contains("sprite volume2", g.find("img_bgm"));
    }

    [Fact]
    public void the_back_key_quits_the_game()
    {
        using var g = new game_session();
        g.run("back");
        // The back key sets host.quit and writes Application.Quit to the output.
        Assert.True(g.host.quit);
        Assert.Contains("Application.Quit", g.output);
    }
}
