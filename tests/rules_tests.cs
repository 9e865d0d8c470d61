// The rules the jobs rest on: general's maths, text, medals and save; stage_data's tables;
// main_cont's touch controls (and the host's answer to a mistyped number); the title's locks; combos and souls;
// wave_controler's rock chidori and Heike women.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens its own game_session and checks one rule directly, through public members of the
/// game's objects.
/// </summary>
public class rules_tests
{
    [Fact]
    public void segment_foot_side_and_easing_ends()
    {
        using var g = new game_session();
        var gen = g.general1;
        Vector2 a = new Vector2(0, 0), b = new Vector2(10, 0);
        // posh_dot_and_line gives where a point's foot falls along segment a→b, as a fraction of
        // its length. (2.5, 7) on (0,0)→(10,0) gives 0.25; a foot before a gives a value below 0.
        Assert.Equal(0f, gen.posh_dot_and_line(new Vector2(0, 5), a, b));
        Assert.Equal(1f, gen.posh_dot_and_line(new Vector2(10, -3), a, b));
        Assert.Equal(0.25f, gen.posh_dot_and_line(new Vector2(2.5f, 7), a, b));
        Assert.True(gen.posh_dot_and_line(new Vector2(-4, 1), a, b) < 0);
        Assert.True(gen.sign_dot_and_line(new Vector2(5, 1), a, b) > 0);    // above a segment running right
        Assert.True(gen.sign_dot_and_line(new Vector2(5, -1), a, b) < 0);
        // This keeps the part of (4, 3) that lies along (0, 1), which is (0, 3).
        Assert.Equal(new Vector2(0, 3), gen.vec_component_vec(new Vector2(4, 3), new Vector2(0, 1)));
        Assert.Equal(new Vector2(7.5f, 0), gen.point_between(a, b, 0.75f));
        // Each ease takes (start, end, t): at t = 0 it returns start, and at t = 1 it returns end.
        foreach (var ease in new System.Func<float, float, float, float>[] { gen.ease_liner, gen.ease_in_cubic, gen.ease_out_cubic })
        {
            Assert.Equal(-400f, ease(-400, -120, 0), 3);
            Assert.Equal(-120f, ease(-400, -120, 1), 3);
        }
        // At the midpoint, ease-in cubic is still below halfway and ease-out cubic is already past
        // it.
        Assert.True(gen.ease_in_cubic(0, 1, 0.5f) < 0.5f && gen.ease_out_cubic(0, 1, 0.5f) > 0.5f);
    }

    [Fact]
    public void text_follows_the_system_language_with_english_for_any_other()
    {
        using var g = new game_session();
        string text(string culture)
        {
            // The culture set here stays in force until the next session sets it back to
            // invariant.
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            return g.general1.string_localize("ja", "en", "zh-Hant", "zh-Hans", "ko", "fr");
        }
        Assert.Equal("ja", text("ja-JP"));
        // Chinese picks its script by region: zh-TW gives traditional, zh-CN gives simplified.
        Assert.Equal("zh-Hant", text("zh-TW"));
        Assert.Equal("zh-Hans", text("zh-CN"));
        Assert.Equal("ko", text("ko-KR"));
        Assert.Equal("fr", text("fr-FR"));
        // Languages without their own text, such as German, fall back to English.
        Assert.Equal("en", text("de-DE"));
        Assert.Equal("en", text("en-US"));
    }

    [Fact]
    public void medals_at_their_thresholds()
    {
        using var g = new game_session();
        var gen = g.general1;
        // Kanagawa gives nothing below 20, medal1 from 20, medal2 up to 99, and medal3 from 100.
        Assert.Null(gen.your_medal(stagename.kanagawa, 19));
        Assert.Equal("medal1", gen.your_medal(stagename.kanagawa, 20).name);
        Assert.Equal("medal2", gen.your_medal(stagename.kanagawa, 99).name);
        Assert.Equal("medal3", gen.your_medal(stagename.kanagawa, 100).name);
        // stagename.night counts 99 differently from Kanagawa: it is enough for medal1, not
        // medal2.
        Assert.Equal("medal1", gen.your_medal(stagename.night, 99).name);
    }

    [Fact]
    public void save1_is_written_and_read_back_whole()
    {
        using var g = new game_session();
        // Taken by ref, so the writes below go straight into general1.save1.
        ref var save = ref g.general1.save1;
        Assert.Equal((3, 3, 4, false), (save.volume_se, save.volume_bgm, save.menu_pic, save.fullversion));   // a first start
        save.volume_se = 1; save.volume_bgm = 0; save.character = 2; save.menu_pic = 6;
        save.hiscore[3] = 321; save.play_count[2] = 5; save.check_howto[1] = true; save.character_open[4] = true;
        save.fullversion = true;   // a test begins behind the purchase
        // data_save writes the save, and restart reads it back into a new host.
        g.general1.data_save();
        g.restart();
        var back = g.general1.save1;
        Assert.Equal((1, 0, 2, 6), (back.volume_se, back.volume_bgm, back.character, back.menu_pic));
        // The whole arrays are compared, so their lengths come back too: four stages, and five
        // characters.
        Assert.Equal(new[] { 0, 0, 0, 321 }, back.hiscore);
        Assert.Equal(new[] { 0, 0, 5, 0 }, back.play_count);
        Assert.Equal(new[] { false, true, false, false }, back.check_howto);
        Assert.Equal(new[] { false, false, false, false, true }, back.character_open);
        Assert.True(back.fullversion);
    }

    [Fact]
    public void stage_tables_stay_in_range_and_put_each_catch_where_its_gauge_is_built()
    {
        using var g = new game_session("fullversion=1");
        g.start_stage(0);
        var data = g.component<stage_data>("play_controler");
        npcset[] combo_catches = { npcset.FISHx1, npcset.FISHx3, npcset.FISH_FLYING, npcset.OCTOPUS, npcset.ROCK_DOUBLE, npcset.AZARASHI };
        npcset[] soul_catches = { npcset.HEIKEx3, npcset.HEIKE_WOMANx2, npcset.HEIKE_WOMANx5, npcset.FIRE_ENDLESS };
        var seen = new System.Collections.Generic.HashSet<npcset>();
        for (int stage = 0; stage < 4; stage++)
        {
            for (int count = 0; count < 72; count++)
            {
                // wave_pattern maps a stage and a wave count to an index into wave_pat. 72 counts
                // are checked for each of the four stages.
                int i = data.wave_pattern(stage, count);
                Assert.InRange(i, 0, data.wave_pat.Length - 1);
                var p = data.wave_pat[i];
                Assert.InRange(p.type, 0, 1);
                Assert.InRange(p.next_interval, 0.1f, 0.3f);
                // stagename.night holds no combo catch, and every other stage holds no soul catch.
                if (stage == (int)stagename.night) Assert.DoesNotContain(p.on_npc, combo_catches);
                else Assert.DoesNotContain(p.on_npc, soul_catches);
                seen.Add(p.on_npc);
            }
            // Speed rises strictly at each of the 36 steps of every stage.
            for (int step = 1; step < 36; step++) Assert.True(data.speed_table[stage, step] > data.speed_table[stage, step - 1]);
        }
        // Across the four stages, every npcset value is used at least once.
        Assert.Equal(System.Enum.GetValues<npcset>().Length, seen.Count);
    }

    [Fact]
    public void touches_become_controls_sideways_up_down_and_let_go()
    {
        using var g = new game_session();
        // A number containing a letter gets the command's usage line back, and the game is not
        // stopped.
        Assert.Equal("touch X Y\n", g.run("touch 32O 568"));   // a mistyped number is answered, the game goes on
        Assert.Equal("wait N\n", g.run("wait 1O"));
        g.run("touch 320 568");
        // A 30-pixel move leaves cont_lr at 0, while 60 pixels sets it and a positive analog
        // value.
        g.run("move 350 568");   // within the switch range
        Assert.Equal(0, g.pdata.cont_lr);
        g.run("move 380 568");
        Assert.Equal(1, g.pdata.cont_lr);
        Assert.True(g.pdata.cont_lr_analog > 0);
        g.run("release");
        // After the finger is lifted, one frame is enough to clear sideways control.
        g.wait(1);
        Assert.Equal(0, g.pdata.cont_lr);
        g.run("touch 320 568");
        g.run("move 270 568");
        Assert.Equal(-1, g.pdata.cont_lr);
        g.run("release");
        g.wait(1);

        g.run("touch 320 300");
        // A +60 move in y sets cont_up, and a −60 move sets cont_down.
        g.run("move 320 360");
        Assert.True(g.pdata.cont_up);
        Assert.False(g.pdata.cont_down);
        g.run("release");
        g.run("touch 320 600");
        g.run("move 320 540");
        Assert.True(g.pdata.cont_down);
        g.run("release");
        g.wait(10);
        Assert.False(g.pdata.cont_up || g.pdata.cont_down);

        g.run("touch 500 800");   // held still high and to the right, then let go: no down, no glide
        g.wait(3);
        g.run("release");
        Assert.False(g.pdata.cont_down);
        g.wait(1);
        Assert.Equal(0, g.pdata.analog_release_frame);
    }

    [Fact]
    public void locked_stages_and_characters_open_with_the_full_version()
    {
        using var g = new game_session("menu_pic=7");
        // On a first start the howto button is hidden on page 7. pic8 plays the lock sound and
        // leaves the title where it is.
        Assert.Contains("btn_howto: inactive", g.find("btn_howto"));
        g.run("click pic8");
        g.wait(60);
        Assert.Equal("lock", g.component<AudioSource>("main_controler").last_one_shot.name);
        Assert.Contains("title page 7", g.show());

        // This second session is opened while the first is still alive, and it points the prefs
        // variable at its own file. The two are disposed in reverse order, so the console ends
        // where it began.
        using var full = new game_session("menu_pic=7 fullversion=1");
        Assert.Contains("btn_howto: active", full.find("btn_howto"));
        // Four rightward swipes go from page 7 to page 3, Player Change.
        full.swipe(100, 0);
        full.swipe(100, 0);
        full.swipe(100, 0);
        full.swipe(100, 0);
        full.wait(40);
        full.run("click cha_img");
        Assert.Contains("sprite cha2", full.find("cha_img"));
        Assert.Contains("img_lock1: inactive", full.find("img_lock1"));
        Assert.Contains("btn_ads: inactive", full.find("btn_ads"));
        full.start_stage(3);
    }

    [Fact]
    public void combos_cap_at_200_and_souls_at_99_and_the_bonuses_grow()
    {
        using var g = new game_session("fullversion=1");
        g.start_stage(2);
        var play = g.component<play_cont>("play_controler");
        // 205 catches are counted, but the count stops at 200.
        for (int i = 0; i < 205; i++) play.combo_plus(new Vector3(900, 0, 0));
        Assert.Equal(200, g.pdata.combo_count);
        var gen = g.general1;
        // Each bonus table must grow strictly with the count.
        for (int i = 1; i < gen.combo_score.Length; i++) Assert.True(gen.combo_score[i] > gen.combo_score[i - 1]);
        for (int i = 1; i < gen.firecombo_score.Length; i++) Assert.True(gen.firecombo_score[i] > gen.firecombo_score[i - 1]);

        using var night = new game_session("fullversion=1");
        night.start_stage(3);
        var play3 = night.component<play_cont>("play_controler");
        // 105 souls are gathered, but the stock stops at 99.
        for (int i = 0; i < 105; i++) play3.firecombo_get_fire();
        Assert.Equal(99, night.pdata.fire_stock);
        Assert.Contains("souls 99", night.show());
    }

    [Fact]
    public void rock_chidori_fade_out_as_they_fly_off()
    {
        using var g = new game_session();
        g.start_stage(0);
        var data = g.component<stage_data>("play_controler");
        // Every wave pattern is set to ROCK_DOUBLE, so each new wave brings rocks and their
        // chidori.
        for (int i = 0; i < data.wave_pat.Length; i++) data.wave_pat[i].on_npc = npcset.ROCK_DOUBLE;
        var alpha = new System.Collections.Generic.Dictionary<GameObject, float>();
        int fading = 0;   // frames with a chidori fading
        g.ride(6000, () =>
        {
            var chidori = PlayerLoop.Objects.Where(o => o.activeSelf && o.GetComponent<SpriteRenderer>().sprite?.name.StartsWith("chidori") == true).ToList();
            foreach (var o in chidori)
            {
                float a = o.GetComponent<SpriteRenderer>().color.a;
                // A chidori's alpha is followed from frame to frame and must never rise.
                if (alpha.TryGetValue(o, out float before)) Assert.True(a <= before, "a chidori flying off grew more opaque");
                alpha[o] = a;
            }
            if (chidori.Any(o => alpha[o] < 1)) fading++;
            // The ride stops after 21 frames in which some chidori is not fully opaque.
            return fading > 20;
        }, short_jumps: true);
        Assert.True(fading > 20);
    }

    [Fact]
    public void heike_women_come_five_to_a_wave_and_lean_with_its_slope()
    {
        using var g = new game_session("fullversion=1");
        g.start_stage(3);
        var data = g.component<stage_data>("play_controler");
        // Every wave pattern is set to carry five Heike women.
        for (int i = 0; i < data.wave_pat.Length; i++) data.wave_pat[i].on_npc = npcset.HEIKE_WOMANx5;
        // Women that already exist are put in seen first, so only later arrivals are counted.
        var seen = PlayerLoop.Objects.Where(o => o.name == "pf_heike_woman(Clone)").ToHashSet();
        var comings = new System.Collections.Generic.List<int>();
        float tilt = 0;
        g.ride(3000, () =>
        {
            var women = PlayerLoop.Objects.Where(o => o.name == "pf_heike_woman(Clone)").ToList();
            // seen.Add is true only for objects not yet seen, so fresh counts the women that
            // arrived this frame.
            int fresh = women.Count(o => seen.Add(o));
            if (fresh > 0) comings.Add(fresh);
            foreach (var o in women.Where(o => o.activeSelf))
            {
                float z = o.transform.localRotation.eulerAngles.z;
                // Folding the z angle counts 350° as a 10° lean, the same as 10°.
                tilt = System.Math.Max(tilt, System.Math.Min(z, 360 - z));
            }
            // Returning false runs the ride for all of its frames.
            return false;
        });
        Assert.NotEmpty(comings);
        Assert.All(comings, n => Assert.Equal(5, n));
        Assert.True(tilt > 30);   // as steep as the waves they walk on, not a fifth of it
    }
}
