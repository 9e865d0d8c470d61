/*
 * Runs one play session of a wave-riding game. Start builds the selected character, the score
 * display, the tutorial guide and the stage scenery from settings held on the general component,
 * and Update then drives fixed-rate ticks. Each tick advances the waves, moves the player through
 * a state machine on pdata.pstatus, applies stage bonuses, and redraws the player, score and
 * tutorial. Nearly all play state lives in general1.pdata and is shared with wave_controler and
 * anim_cont, so the order of steps inside framework matters. A session ends when FADEOUT, or the
 * quit button, starts play_end_routine's countdown, which hands control back by setting mode_next
 * to TITLE.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;


/// <summary>
/// Start finds its collaborators by GameObject name, so the scene needs "main_controler" with
/// sound, general and anim_cont components and "play_controler" with a wave_controler before this
/// component starts.
/// </summary>
public class play_cont : MonoBehaviour
{
    /// <summary>
    /// Parent for everything this class instantiates: the player, the guide, the number prefabs,
    /// the result board, and the stage cloud and bonus effects.
    /// </summary>
    [SerializeField] GameObject root;
    [SerializeField] GameObject btn_pause_on;
    [SerializeField] GameObject btn_pause_off;
    [SerializeField] GameObject panel_quit;
    [SerializeField] GameObject btn_ok;
    [SerializeField] GameObject tutorial_text;
    [SerializeField] GameObject tutorial_mask;
    [SerializeField] GameObject wave_mask;
    [SerializeField] GameObject back_img;
    [SerializeField] Camera camera_play;
    [SerializeField] Canvas canvas_play;
    [SerializeField] Text pause_text;
    /// <summary>
    /// Only shown when the result screen reports a new high score.
    /// </summary>
    [SerializeField] GameObject text_newrecord;

    GameObject player_sprite;
    GameObject sprite2;
    GameObject pf_score;
    GameObject sp_guide;
    sound sound1;
    general general1;
    anim_cont anim_cont1;
    wave_controler wave_cont1;
    /// <summary>
    /// Real time, scaled by Time.timeScale, that has built up since the last fixed tick; Update
    /// spends it in steps of 1/FRAMERATE.
    /// </summary>
    float time1;
    /// <summary>
    /// Ticks spent in the current pstatus. Every state change sets it to 0, and move_player
    /// increments it first, so the first tick in a new state sees 1.
    /// </summary>
    int pcnt;
    /// <summary>
    /// Degrees-to-radians factor (pi/180), used to turn ch_angle into the arguments for Mathf.Cos
    /// and Mathf.Sin.
    /// </summary>
    const float RADIAN = 0.017453292f;
    /// <summary>
    /// A live player whose y drops below this goes to game over; play_end_routine also parks the
    /// player here.
    /// </summary>
    const float PLAYER_DEATH_Y = -616f;
    /// <summary>
    /// Score value currently drawn. Starting at -1 makes it differ from a zero total, so the first
    /// even tick draws 0.
    /// </summary>
    int scdisp;
    /// <summary>
    /// Chidori bonus points gathered while the player is high; bonus_chidori pays them out once the
    /// player drops below 240.
    /// </summary>
    int chidori_stock;
    int chidori_bonus;
    /// <summary>
    /// Arrow counterparts of the chidori pair, handled the same way by bonus_arrow at twice the
    /// rate.
    /// </summary>
    int arrow_stock;
    int arrow_bonus;
    /// <summary>
    /// Step of the tutorial_disp state machine. 0 picks a path by stage, 1 to 8 is the kanagawa
    /// lesson, 20 to 25 is the moonlight lesson, 100 is the wind-down, and 101 and above are idle.
    /// </summary>
    int tutorial_mode;
    /// <summary>
    /// Ticks since the last tutorial step change; most steps wait on it.
    /// </summary>
    int tutorial_cnt;
    /// <summary>
    /// 0 means play continues. Any nonzero value starts play_end_routine, which then counts it up
    /// by one each frame.
    /// </summary>
    int playend_cnt;
    /// <summary>
    /// Index of the chosen character in general1.ch_param, which supplies the prefab, acceleration,
    /// gravity, speed cap, sounds and display flags.
    /// </summary>
    int chnum;
    /// <summary>
    /// Y position of the tutorial mask, guide and text, computed in Start from the camera height
    /// and the layout.
    /// </summary>
    float tutorial_window_y;
    /// <summary>
    /// Created only by result_disp, so it stays null until the result screen appears.
    /// </summary>
    GameObject result_board;
    SkeletonAnimation player_anim;
    /// <summary>
    /// Only stage_setting creates these, for the redfuji stage; on other stages they stay null,
    /// which is why OnDestroy checks them.
    /// </summary>
    GameObject combo_gauge, combo_number;
    /// <summary>
    /// Created by stage_setting only for the night stage.
    /// </summary>
    GameObject fire_gauge, fire_number;

    /// <summary>
    /// Start must finish before the first Update, because every tick reads the collaborators, the
    /// player sprite and the per-stage objects set up here.
    /// </summary>
    void Start()
    {
        // Each line repeats the name lookup, and a missing object or component makes the later
        // calls throw.
        sound1 = GameObject.Find("main_controler").GetComponent<sound>();
        general1 = GameObject.Find("main_controler").GetComponent<general>();
        anim_cont1 = GameObject.Find("main_controler").GetComponent<anim_cont>();
        wave_cont1 = GameObject.Find("play_controler").GetComponent<wave_controler>();

        // Sets the orthographic size on the camera found by name, not on the camera_play field,
        // which stage_setting uses for the background colour.
        GameObject.Find("camera_play").GetComponent<Camera>().orthographicSize = general1.CAMERA_HEIGHT;
        canvas_play.GetComponent<CanvasGroup>().interactable = true;
        // The vertical layout lifts root and the canvas by 48 and places the tutorial window
        // higher. With CAMERA_HEIGHT 480, for example, the vertical case gives 160 - 480 + 128 - 4
        // = -196, and the other case gives 160 - 480 - 2 = -322.
        if (general1.pdata.layout1 == layout_type.VERTICAL)
        {
            root.transform.localPosition = new Vector3(0, 48f, 0);
            canvas_play.transform.localPosition = new Vector3(0, 48f, 0);
            tutorial_window_y = 160f - general1.CAMERA_HEIGHT + 128f - 4f;
        }
        else
        {
            root.transform.localPosition = new Vector3(0, 0, 0);
            canvas_play.transform.localPosition = new Vector3(0, 0, 0);
            tutorial_window_y = 160f - general1.CAMERA_HEIGHT - 2f;
        }

        //プレイヤー選択
        general1.save1.play_count[(int)general1.pdata.stage] += 1;
        // Clearing the flag here means only this session's RESULT state can set it, and
        // result_disp reads it from there.
        general1.pdata.flg_new_record = false;
        chnum = general1.save1.character;
        // The prefab name comes from the chosen character. The scale of 150 matches the value that
        // ch_move_right and ch_move_left restore when the facing changes.
        player_sprite = Instantiate(Resources.Load<GameObject>(general1.ch_param[chnum].pf_name));
        player_sprite.transform.parent = root.transform;
        player_sprite.transform.localPosition = new Vector3(0, 0, 0);
        player_sprite.transform.localScale = new Vector3(150, 150, 1);
        player_anim = player_sprite.GetComponent<SkeletonAnimation>();
        //チュートリアル用ガイド
        sp_guide = Instantiate(Resources.Load<GameObject>("pf_guide"));
        // Stays hidden until a tutorial step turns it on with a swipe animation.
        sp_guide.transform.parent = root.transform;
        sp_guide.SetActive(false);
        //得点表示
        pf_score = Instantiate(Resources.Load<GameObject>("pf_number"));
        pf_score.transform.parent = root.transform;
        // The score number sits at general1.score_disp_pos and starts by showing 0.
        pf_score.transform.localPosition = general1.score_disp_pos;
        pf_score.transform.localScale = new Vector3(1, 1, 1);
        general1.set_pf_number(0, false, pf_score, Color.white, true);
        // Each label passes one string per supported language to general1.string_localize, which
        // picks the one to show.
        pause_text.text = general1.string_localize("終了する", "Quit", "結束遊戲", "结束游戏", "경기 종료", "Fin de jeu");
        text_newrecord.GetComponent<Text>().text = general1.string_localize("新 記 録", "New Record ", "新 紀 錄", "新 纪 录", "신 기 록", "Nouveau score");
        text_newrecord.SetActive(false);
        pf_score.SetActive(true);

        //変数全初期化
        general1.pdata.whale_water_hit = false;
        // Combo use is decided later by stage_setting; it is cleared here so the flag from the
        // previous session does not carry over.
        general1.pdata.fan_get_count_in_jump = 0;
        general1.pdata.enable_combo = false;
        general1.pdata.combo_count = 0;
        general1.pdata.disp_combo_point = false;
        tutorial_mode = 0;
        tutorial_cnt = 0;
        tutorial_mask.SetActive(false);
        scdisp = -1;
        // Clears the first 50 entries of the shared score array, which is indexed by score_genre
        // values such as SCORE_TOTAL and COUNT_WAVE.
        for (int i = 0; i < 50; i++) { general1.pdata.score[i] = 0; }
        general1.pdata.cnt = 0;
        general1.pdata.flg_pause = false;
        // Only the wave sound starts now. Background music waits until tutorial_disp leaves its
        // lesson and calls bgm_play.
        sound1.wave_sound_play();
        btn_pause_on.SetActive(true);
        btn_pause_off.SetActive(false);
        btn_ok.SetActive(false);
        // The quit panel is active but placed 224 above its shown position, so it starts off
        // screen; panel_quit_disp then eases it toward whichever position matches the pause flag.
        panel_quit.SetActive(true);
        panel_quit.transform.localPosition = new Vector3(0, general1.panel_quit_pos.y + 224f, 0);
        // Puts the pause button 56 in from the left screen edge, 24 above the quit panel's shown
        // y.
        btn_pause_on.transform.localPosition = new Vector3(-general1.SC_WIDTH / 2f + 56f, general1.panel_quit_pos.y + 24f, 0);
        //プレイヤー初期化
        general1.pdata.ride_num = 0;
        general1.pdata.ride_num_last = 0;
        general1.pdata.ch_spd = Vector3.zero;
        general1.pdata.ch_pos_sub = Vector3.zero;
        general1.pdata.ch_spd_sub = Vector3.zero;
        general1.pdata.ch_flip = 1;
        general1.pdata.wave_sound_wait = 0;
        // The player starts hidden and not live, so the fall-death check cannot fire until the
        // START state places the player on a wave.
        general1.pdata.ch_live = false;
        general1.pdata.oneshot_animation_cnt = 0;
        player_sprite.SetActive(false);
        general1.pdata.player_flip_diplay_frame = 0;

        //背景設定
        stage_setting();
    }


    /// <summary>
    /// Runs at most two fixed ticks per frame and carries the remainder forward. With FRAMERATE 60
    /// and 0.03 s frames, the first frame gives one tick and leaves about 0.0133 s; the next
    /// reaches 0.0433 s and runs two ticks, leaving 0.01 s. Time.deltaTime follows Time.timeScale,
    /// so pausing with timeScale 0 stops the ticks, while the quit panel and the end countdown
    /// below keep running every frame.
    /// </summary>
    void Update()
    {
        time1 += Time.deltaTime;
        if (time1 > 1.0f / general1.FRAMERATE)
        {
            framework();
            time1 -= 1.0f / general1.FRAMERATE;
        }

        // フレームレートが60以下の環境用対応
        if (time1 > 1.0f / general1.FRAMERATE)
        {
            framework();
            time1 -= 1.0f / general1.FRAMERATE;
        }

        // Runs every frame, paused or not, so the quit panel can slide in while game time is
        // stopped.
        panel_quit_disp();

        // The end countdown counts frames, not ticks, so it also advances while paused.
        play_end_routine();
    }


    /// <summary>
    /// Tears down the waves, effects and every object this class instantiated; the optional gauges
    /// are checked because only some stages create them.
    /// </summary>
    void OnDestroy()
    {
        wave_cont1.destroy();
        anim_cont1.delete_effect_all();
        Destroy(pf_score);
        Destroy(sp_guide);
        Destroy(player_sprite);
        Destroy(result_board);
        if (combo_gauge != null) Destroy(combo_gauge);
        if (combo_number != null) Destroy(combo_number);
        if (fire_gauge != null) Destroy(fire_gauge);
        if (fire_number != null) Destroy(fire_number);
    }


    //ボタンコールバック
    public void push_pause_off()
    {
        general1.pdata.flg_pause = false;
        Time.timeScale = 1.0f;
        sound1.PlaySound(se_name.BTN2);
        btn_pause_on.SetActive(true);
        btn_pause_off.SetActive(false);
        sound1.bgm_mute(false);
    }
    /// <summary>
    /// Pausing sets Time.timeScale to 0, which stops Update's ticks and any motion driven by scaled
    /// time, mutes the music and swaps in the resume button. push_pause_off undoes each of these
    /// steps.
    /// </summary>
    public void push_pause_on()
    {
        general1.pdata.flg_pause = true;
        Time.timeScale = 0f;
        sound1.PlaySound(se_name.BTN2);
        btn_pause_on.SetActive(false);
        btn_pause_off.SetActive(true);
        sound1.bgm_mute(true);
    }
    /// <summary>
    /// Only starts the end countdown. This path skips the RESULT state, so no high score is
    /// compared or saved.
    /// </summary>
    public void push_quit()
    {
        playend_cnt = 1;
    }
    /// <summary>
    /// Called from the result screen. The FADEOUT state begins on the next tick; at pcnt 1 it sets
    /// playend_cnt, which starts the same countdown the quit button uses.
    /// </summary>
    public void push_ok()
    {
        sound1.PlaySound(se_name.BTN3);
        general1.pdata.pstatus = player_status.FADEOUT;
        pcnt = 0;
        btn_ok.SetActive(false);
    }

    //プレイ終了時の処理
    void play_end_routine()
    {
        // Each frame after the start keeps the fade flag set and blocks canvas input, so no button
        // works during the wind-down. The count starts at 1 and is incremented before the test, so
        // the exit runs on the 49th frame after the trigger.
        if (playend_cnt == 0) return;
        playend_cnt += 1;

        general1.pdata.flg_fade = true;
        canvas_play.GetComponent<CanvasGroup>().interactable = false;
        if (playend_cnt == 50)
        {
            // Time.timeScale is restored because quitting can happen while paused. Deactivating
            // this GameObject stops its Update, so the countdown never passes 50. The TITLE
            // request is left in mode_next for other code to act on.
            general1.pdata.ch_pos = new Vector3(0, PLAYER_DEATH_Y, 0);
            general1.pdata.ch_spd = Vector3.zero;
            player_sprite.SetActive(false);
            sound1.wave_sound_stop();
            sound1.bgm_stop();
            general1.pdata.flg_pause = false;
            Time.timeScale = 1.0f;
            btn_pause_on.SetActive(false);
            btn_pause_off.SetActive(false);
            gameObject.SetActive(false);
            general1.pdata.mode_next = playmode.TITLE;
        }
    }

    /// <summary>
    /// One fixed tick. cnt is the tick clock that board_splash, bonus_chidori and score_disp test
    /// with modulo. The waves advance before the player, so move_player sees this tick's wave
    /// shapes. Only moonlight runs the chidori bonus here, and only redfuji runs the combo timer.
    /// </summary>
    void framework()
    {
        general1.pdata.cnt += 1;
        wave_cont1.framework();
        move_player();
        switch (general1.pdata.stage)
        {
            case stagename.kanagawa: break;
            case stagename.moonlight: bonus_chidori(); break;
            case stagename.redfuji: combo_routine(); break;
            case stagename.night: break;
        }
        disp_player();
        score_disp();
        tutorial_disp();
    }

    /// <summary>
    /// Advances the player by one tick. The state switch sets speed, angle and transitions.
    /// Afterwards, every state shares the same steps: x speed times decay_x, y speed times 0.994
    /// minus gravity, x clamped to PLAYER_LIMITX, speed capped, z taken from the wave, position
    /// moved by speed, and the fall-death check.
    /// </summary>
    void move_player()
    {
        pcnt += 1;
        //プレーヤーの動き
        switch (general1.pdata.pstatus)
        {
            case player_status.START:
                // At pcnt 1 the character is hidden and set to its idle loop. Seven ticks later,
                // at pcnt 8, wave_controler supplies the start position, the player becomes live
                // and visible, and riding begins.
                if (pcnt == 1)//スタート地点で開始
                {
                    general1.pdata.ch_live = false;
                    player_sprite.SetActive(false);
                    if (general1.ch_param[chnum].flip_disp)
                        player_anim.state.SetAnimation(0, "normal", true).TimeScale = 1.0f;
                    else
                        player_anim.state.SetAnimation(0, "normal_r", true).TimeScale = 1.0f;
                }
                if (pcnt == 8)
                {
                    general1.pdata.ch_pos = wave_cont1.set_pos_on_wave();
                    general1.pdata.ch_live = true;
                    player_sprite.SetActive(true);
                    general1.pdata.pstatus = player_status.ONWAVE;
                    pcnt = 0;
                    wave_cont1.renew_wave_data_player_on();
                    general1.pdata.flg_fade = false;
                }
                break;
            case player_status.ONWAVE:
                //波の高さ位置の計算
                Vector2 near_pos = wave_cont1.search_near_point(general1.pdata.ch_pos, general1.pdata.ride_num);
                Vector2 vec_chnear = new Vector2(general1.pdata.ch_pos.x - near_pos.x, general1.pdata.ch_pos.y - near_pos.y);
                Vector2 nvec = vec_chnear.normalized;
                float lng1 = vec_chnear.magnitude;
                float theta1 = (Mathf.Acos(nvec.x) / RADIAN);
                // A ride_num with no array entry (-1) ends the run. If the player is not inside
                // the ridden wave, it is lifted 8 and its speed scaled by 0.8; the break only
                // leaves the switch, so the shared physics below still runs.
                if (wave_cont1.wave_array_number(general1.pdata.ride_num) != -1)
                {
                    if (wave_cont1.judge_point_in_wave(general1.pdata.ch_pos, wave_cont1.wave_array_number(general1.pdata.ride_num)) == false)
                    {
                        //あわあわ
                        general1.pdata.ch_pos.y += 8f;
                        general1.pdata.ch_spd *= 0.8f;
                        break;
                    }
                }
                else
                {
                    //消えた波
                    go_gameover();
                    break;
                }
                // Within 48 the board is in contact, and the player is pushed back out along the
                // normal to exactly 48. When dot_product shows the speed pointing into the wave,
                // cross_vec is subtracted, at 0.7 strength normally and 1.0 when closer than 36.
                if (lng1 <= 48)
                {
                    float shortlng2 = 48f - lng1;
                    general1.pdata.ch_pos = new Vector3(general1.pdata.ch_pos.x + shortlng2 * nvec.x, general1.pdata.ch_pos.y + shortlng2 * nvec.y, general1.pdata.ch_pos.z);
                    Vector2 cross_vec = general1.vec_component_vec(general1.pdata.ch_spd, nvec);
                    if (general1.dot_product(general1.pdata.ch_spd, nvec) < 0)
                    {
                        float paramx = 0.7f;
                        if (lng1 < 36) paramx = 1.0f;
                        general1.pdata.ch_spd = new Vector3(general1.pdata.ch_spd.x - cross_vec.x * paramx, general1.pdata.ch_spd.y - cross_vec.y * paramx, 0);
                    }
                    // Eases the angle 10% of the way toward the wave tilt each tick: from 0 toward
                    // 20 it reaches 2, then 3.8.
                    general1.pdata.ch_angle += (theta1 - 90f - general1.pdata.ch_angle) * 0.1f;
                    input_lr_move(general1.ch_param[chnum].accel);
                    // Full character acceleration applies while in contact, then horizontal speed
                    // is scaled by 0.97, on top of decay_x later.
                    general1.pdata.ch_spd = new Vector3(general1.pdata.ch_spd.x * 0.97f, general1.pdata.ch_spd.y, 0);
                }
                else
                {
                    // More than 56 from the wave while rising faster than 2 counts as take-off.
                    // After a whale water hit, the jump uses the variant without splash effects
                    // and voice. Clearing wave_sound_wait lets the next board contact play its
                    // sound at once.
                    if (lng1 > 56 && general1.pdata.ch_spd.y > 2)
                    {
                        if (general1.pdata.whale_water_hit)
                        {
                            general1.pdata.pstatus = player_status.JUMPUP_EFF_OFF;
                        }
                        else
                        {
                            general1.pdata.pstatus = player_status.JUMPUP_EFF_ON;
                            character_voice();
                        }
                        pcnt = 0;
                        general1.pdata.wave_sound_wait = 0;
                        break;
                    }
                    // Between contact and take-off, steering weakens to 2% angle easing and 20%
                    // acceleration.
                    general1.pdata.ch_angle += (theta1 - 90f - general1.pdata.ch_angle) * 0.02f;
                    input_lr_move(general1.ch_param[chnum].accel * 0.2f);
                }
                //波浪スプラッシュ
                board_splash(near_pos, vec_chnear, lng1);
                //ボタンチェック
                if (general1.pdata.enable_short_jump && general1.pdata.cont_up)
                {
                    // A short jump needs both the enable flag, which the kanagawa tutorial turns
                    // off, and the up input.
                    general1.pdata.pstatus = player_status.JUMP_SHORT;
                    pcnt = 0;
                }
                // A drop to a lower wave also needs wave_controler to allow it. Because this test
                // comes second, it overrides the short jump when both inputs are held.
                if (general1.pdata.enable_short_jump && general1.pdata.cont_down && wave_cont1.ride_down_wave())
                {
                    general1.pdata.pstatus = player_status.AIRDOWN;
                    pcnt = 0;
                }

                //回転のスピードで動きを変化させる
                if (general1.pdata.oneshot_animation_cnt == 0)
                {
                    // Jump and landing one-shots hold the animation until oneshot_animation_cnt
                    // runs out. Characters that are not mirrored switch between left and right
                    // loops. Mirrored ones switch by speed with a gap: above 6 plays hi_speed,
                    // below 4 plays normal at 1.5x, and between 4 and 6 keeps whatever is playing.
                    if (general1.ch_param[chnum].flip_disp == false)
                    {
                        if (general1.pdata.ch_flip == -1 && !player_anim.AnimationName.Equals("normal_l")) player_anim.state.SetAnimation(0, "normal_l", true).TimeScale = 1.0f;
                        if (general1.pdata.ch_flip == 1 && !player_anim.AnimationName.Equals("normal_r")) player_anim.state.SetAnimation(0, "normal_r", true).TimeScale = 1.0f;
                    }
                    else
                    {
                        float speed1 = general1.pdata.ch_spd.magnitude;
                        if (speed1 > 6f && !player_anim.AnimationName.Equals("hi_speed")) player_anim.state.SetAnimation(0, "hi_speed", true).TimeScale = 1.0f;
                        if (speed1 < 4f && !player_anim.AnimationName.Equals("normal")) player_anim.state.SetAnimation(0, "normal", true).TimeScale = 1.5f;
                    }
                }
                break;
            // Jump after leaving the wave crest. The first tick plays the sound and a one-shot
            // jump animation, which holds for 20 ticks.
            case player_status.JUMPUP_EFF_ON:
                if (pcnt == 1)
                {
                    sound1.PlaySound(se_name.WAVE1);
                    if (general1.ch_param[chnum].flip_disp == false)
                    {
                        if (general1.pdata.ch_flip == 1) 
                            player_anim.state.SetAnimation(0, "jump_r", false).TimeScale = 1.0f;
                        else
                            player_anim.state.SetAnimation(0, "jump_l", false).TimeScale = 1.0f;
                    }
                    else
                    {
                        player_anim.state.SetAnimation(0, "jump1", false);
                    }
                    general1.pdata.oneshot_animation_cnt = 20;
                }
                // Splashes spawn only while horizontal motion matches the facing direction, at
                // ticks 1, 8, 16 and 24 with variants 0 to 3, placed 48 below the board along its
                // down direction and shifted by the wave's base y.
                float dirpx = 1;
                if (general1.pdata.ch_spd.x < 0) dirpx = -1;
                if (dirpx == general1.pdata.ch_flip)
                {
                    float lower2 = -wave_cont1.base_y_player_on();
                    Vector3 pos1 = new Vector3(general1.pdata.ch_pos.x + 48f * Mathf.Cos((general1.pdata.ch_angle - 90f) * RADIAN), general1.pdata.ch_pos.y + 48f * Mathf.Sin((general1.pdata.ch_angle - 90f) * RADIAN) + lower2, 0.01f);
                    if (pcnt == 1) anim_cont1.effect_set(efftype.SPLASH_JUMP2, pos1, general1.pdata.ch_flip, 1.0f, general1.pdata.ch_angle, 0, general1.pdata.wave_dummy_obj);
                    if (pcnt == 8) anim_cont1.effect_set(efftype.SPLASH_JUMP2, pos1, general1.pdata.ch_flip, 1.0f, general1.pdata.ch_angle, 1, general1.pdata.wave_dummy_obj);
                    if (pcnt == 16) anim_cont1.effect_set(efftype.SPLASH_JUMP2, pos1, general1.pdata.ch_flip, 1.0f, general1.pdata.ch_angle, 2, general1.pdata.wave_dummy_obj);
                    if (pcnt == 24) anim_cont1.effect_set(efftype.SPLASH_JUMP2, pos1, general1.pdata.ch_flip, 1.0f, general1.pdata.ch_angle, 3, general1.pdata.wave_dummy_obj);
                }
                // In the air, x speed is scaled by 0.97 and the angle by 0.98 each tick, so the
                // board levels out, and steering has a fixed force of 0.15.
                general1.pdata.ch_spd.x *= 0.97f;
                general1.pdata.ch_angle *= 0.98f;
                input_lr_move(0.15f);
                //下降に転じる
                if (general1.pdata.ch_spd.y < 0f)
                {
                    // Once falling, wave_controler picks the wave to land on before the state
                    // becomes AIRDOWN.
                    wave_cont1.wave_number_ride();
                    general1.pdata.pstatus = player_status.AIRDOWN;
                    pcnt = 0;
                }
                break;
            // Same as JUMPUP_EFF_ON but without the splash effects. It is used after a whale water
            // hit and when AIRDOWN finds the player rising again.
            case player_status.JUMPUP_EFF_OFF:
                if (pcnt == 1)
                {
                    sound1.PlaySound(se_name.WAVE1);
                    if (general1.ch_param[chnum].flip_disp == false)
                    {
                        if (general1.pdata.ch_flip == 1)
                            player_anim.state.SetAnimation(0, "jump_r", false).TimeScale = 1.0f;
                        else
                            player_anim.state.SetAnimation(0, "jump_l", false).TimeScale = 1.0f;
                    }
                    else
                    {
                        player_anim.state.SetAnimation(0, "jump1", false);
                    }
                    general1.pdata.oneshot_animation_cnt = 20;
                }
                general1.pdata.ch_spd.x *= 0.97f;
                general1.pdata.ch_angle *= 0.98f;
                input_lr_move(0.15f);
                //下降に転じる
                if (general1.pdata.ch_spd.y < 0f)
                {
                    wave_cont1.wave_number_ride();
                    general1.pdata.pstatus = player_status.AIRDOWN;
                    pcnt = 0;
                }
                break;
            // The first tick sets the speed to 9 along the board's up direction, rotated by
            // ch_angle, then scales x by 0.8. At an angle of 0 that gives (0,9); at 30 degrees it
            // gives about (-4.5,7.79), and after the scaling (-3.6,7.79).
            case player_status.JUMP_SHORT:
                if (pcnt == 1)
                {
                    sound1.PlaySound(se_name.WAVE1);
                    character_voice();
                    general1.pdata.ch_spd = Quaternion.Euler(0, 0, general1.pdata.ch_angle) * (9f * Vector2.up);
                    general1.pdata.ch_spd.x *= 0.8f;
                    if (general1.ch_param[chnum].flip_disp == false)
                    {
                        if (general1.pdata.ch_flip == 1)
                            player_anim.state.SetAnimation(0, "jump_r", false).TimeScale = 1.0f;
                        else
                            player_anim.state.SetAnimation(0, "jump_l", false).TimeScale = 1.0f;
                    }
                    else
                    {
                        player_anim.state.SetAnimation(0, "jump1", false);
                    }
                }
                // Splash effects at ticks 3, 5, 6, 7, 8 and 10, with variants 0 to 4 (the last two
                // both 4), placed 56 below the board.
                if (pcnt == 3) { float lower2 = -wave_cont1.base_y_player_on(); anim_cont1.effect_set(efftype.SPLASH_JUMP1, new Vector3(general1.pdata.ch_pos.x + 56f * Mathf.Cos((general1.pdata.ch_angle - 90f) * RADIAN), general1.pdata.ch_pos.y + 56f * Mathf.Sin((general1.pdata.ch_angle - 90f) * RADIAN) + lower2, 0.01f), general1.pdata.ch_flip, 1.0f, general1.pdata.ch_angle, 0, general1.pdata.wave_dummy_obj); }
                if (pcnt == 5) { float lower2 = -wave_cont1.base_y_player_on(); anim_cont1.effect_set(efftype.SPLASH_JUMP1, new Vector3(general1.pdata.ch_pos.x + 56f * Mathf.Cos((general1.pdata.ch_angle - 90f) * RADIAN), general1.pdata.ch_pos.y + 56f * Mathf.Sin((general1.pdata.ch_angle - 90f) * RADIAN) + lower2, 0.01f), general1.pdata.ch_flip, 1.0f, general1.pdata.ch_angle, 1, general1.pdata.wave_dummy_obj); }
                if (pcnt == 6) { float lower2 = -wave_cont1.base_y_player_on(); anim_cont1.effect_set(efftype.SPLASH_JUMP1, new Vector3(general1.pdata.ch_pos.x + 56f * Mathf.Cos((general1.pdata.ch_angle - 90f) * RADIAN), general1.pdata.ch_pos.y + 56f * Mathf.Sin((general1.pdata.ch_angle - 90f) * RADIAN) + lower2, 0.01f), general1.pdata.ch_flip, 1.0f, general1.pdata.ch_angle, 2, general1.pdata.wave_dummy_obj); }
                if (pcnt == 7) { float lower2 = -wave_cont1.base_y_player_on(); anim_cont1.effect_set(efftype.SPLASH_JUMP1, new Vector3(general1.pdata.ch_pos.x + 56f * Mathf.Cos((general1.pdata.ch_angle - 90f) * RADIAN), general1.pdata.ch_pos.y + 56f * Mathf.Sin((general1.pdata.ch_angle - 90f) * RADIAN) + lower2, 0.01f), general1.pdata.ch_flip, 1.0f, general1.pdata.ch_angle, 3, general1.pdata.wave_dummy_obj); }
                if (pcnt == 8) { float lower2 = -wave_cont1.base_y_player_on(); anim_cont1.effect_set(efftype.SPLASH_JUMP1, new Vector3(general1.pdata.ch_pos.x + 56f * Mathf.Cos((general1.pdata.ch_angle - 90f) * RADIAN), general1.pdata.ch_pos.y + 56f * Mathf.Sin((general1.pdata.ch_angle - 90f) * RADIAN) + lower2, 0.01f), general1.pdata.ch_flip, 1.0f, general1.pdata.ch_angle, 4, general1.pdata.wave_dummy_obj); }
                if (pcnt == 10) { float lower2 = -wave_cont1.base_y_player_on(); anim_cont1.effect_set(efftype.SPLASH_JUMP1, new Vector3(general1.pdata.ch_pos.x + 56f * Mathf.Cos((general1.pdata.ch_angle - 90f) * RADIAN), general1.pdata.ch_pos.y + 56f * Mathf.Sin((general1.pdata.ch_angle - 90f) * RADIAN) + lower2, 0.01f), general1.pdata.ch_flip, 1.0f, general1.pdata.ch_angle, 4, general1.pdata.wave_dummy_obj); }
                // For characters with short_turn, the board spins 16 degrees a tick for the first
                // 12 ticks, then keeps spinning until within plus or minus 15 degrees. From 0 it
                // reaches 192, which wraps to -168, then needs 10 more ticks to reach -8, which
                // then shrinks by 10% each tick. No left or right steering applies in this state.
                if (pcnt < 13) short_jump_turn();
                else if (general1.pdata.ch_angle > 15 || general1.pdata.ch_angle < -15) short_jump_turn();
                else general1.pdata.ch_angle *= 0.9f;
                //下降に転じる
                if (general1.pdata.ch_spd.y < 0f && pcnt > 20)
                {
                    wave_cont1.wave_number_ride();
                    general1.pdata.pstatus = player_status.AIRDOWN;
                    pcnt = 0;
                }
                break;
            // Falling toward a wave. If upward speed returns, for example from the contact push,
            // the state goes back to the jump without effects.
            case player_status.AIRDOWN:
                //上昇に転じる
                if (general1.pdata.ch_spd.y >= 0f)
                {
                    general1.pdata.pstatus = player_status.JUMPUP_EFF_OFF;
                    pcnt = 0;
                    break;
                }
                //次の波を探しておく
                if (!general1.pdata.during_tutorial && pcnt % 10 == 0) { wave_cont1.wave_number_ride(); } 
                //波の高さ位置の計算
                Vector2 near_pos2 = wave_cont1.search_near_point(general1.pdata.ch_pos, general1.pdata.ride_num);
                Vector2 vec_chnear2 = new Vector2(general1.pdata.ch_pos.x - near_pos2.x, general1.pdata.ch_pos.y - near_pos2.y);
                Vector2 nvec2 = vec_chnear2.normalized;
                float lng2 = vec_chnear2.magnitude;
                float theta2 = (Mathf.Acos(nvec2.x) / RADIAN);
                // The same vanished-wave and outside-the-wave handling as ONWAVE.
                if (wave_cont1.wave_array_number(general1.pdata.ride_num) != -1)
                {
                    if (wave_cont1.judge_point_in_wave(general1.pdata.ch_pos, wave_cont1.wave_array_number(general1.pdata.ride_num)) == false)
                    {
                        general1.pdata.ch_pos.y += 8f;
                        general1.pdata.ch_spd *= 0.8f;
                        break;
                    }
                }
                else
                {
                    go_gameover();
                    break;
                }
                //波に着水
                if (lng2 < 48)
                {
                    general1.pdata.pstatus = player_status.ONWAVE;
                    pcnt = 0;
                    sound1.PlaySound(se_name.WAVE2);
                    general1.pdata.cont_lr_analog = 0;
                    general1.pdata.fan_get_count_in_jump = 0;
                    player_anim.state.SetAnimation(0, "landing", false).MixDuration = 0.2f;
                    general1.pdata.oneshot_animation_cnt = 30;
                    //スコアをチェック
                    if (general1.pdata.score[(int)score_genre.COUNT_WAVE] < general1.pdata.ride_num)
                    {
                        general1.pdata.score[(int)score_genre.SCORE_TOTAL] += general1.pdata.ride_num - general1.pdata.score[(int)score_genre.COUNT_WAVE];
                        general1.pdata.score[(int)score_genre.COUNT_WAVE] = general1.pdata.ride_num;
                    }
                    anim_cont1.effect_set(efftype.SPLASH_CHAKUSUI, new Vector3(general1.pdata.ch_pos.x + 68f * Mathf.Cos((general1.pdata.ch_angle - 90f) * RADIAN), general1.pdata.ch_pos.y + 68f * Mathf.Sin((general1.pdata.ch_angle - 90f) * RADIAN) - wave_cont1.base_y_player_on(), 0.01f), 1, general1.ch_param[chnum].eff_scale, theta2 - 90, 0, general1.pdata.wave_dummy_obj);
                    // The landing splash sits 68 below the board. The player is then pushed out to
                    // 48 and, unlike riding, the whole cross_vec is removed whenever the speed
                    // points into the wave.
                    float shortlng = 48f - lng2;
                    general1.pdata.ch_pos = new Vector3(general1.pdata.ch_pos.x + shortlng * nvec2.x, general1.pdata.ch_pos.y + shortlng * nvec2.y, general1.pdata.ch_pos.z);
                    Vector2 cross_vec = general1.vec_component_vec(general1.pdata.ch_spd, nvec2);
                    if (general1.dot_product(general1.pdata.ch_spd, nvec2) < 0)
                    {
                        general1.pdata.ch_spd = new Vector3(general1.pdata.ch_spd.x - cross_vec.x, general1.pdata.ch_spd.y - cross_vec.y, 0);
                    }
                }
                //角度の調整
                if (lng2 < 80f) { general1.pdata.ch_angle += (theta2 - 90f - general1.pdata.ch_angle) * 0.1f; }
                else { general1.pdata.ch_angle *= 0.96f; }
                //左右キーで移動
                input_lr_move(0.15f);
                break;
            case player_status.RESULT:
                // Setting a running combo's timer to 1 lets combo_routine pay it out at once, so
                // it counts before the high score comparison. The high score is per stage and is
                // written by data_save only when beaten.
                if (pcnt == 1)
                {
                    if (general1.pdata.combo_frame > 0)
                    {
                        general1.pdata.combo_frame = 1;
                        combo_routine();
                    }
                    //新記録？
                    if (general1.pdata.score[(int)score_genre.SCORE_TOTAL] > general1.save1.hiscore[(int)general1.pdata.stage])
                    {
                        general1.save1.hiscore[(int)general1.pdata.stage] = general1.pdata.score[(int)score_genre.SCORE_TOTAL];
                        general1.pdata.flg_new_record = true;
                        general1.data_save();
                    }
                    sound1.bgm_end_play();
                    btn_pause_on.SetActive(false);
                }
                // The result board and OK button appear 29 ticks after the first result tick.
                // Gravity keeps acting meanwhile, but ch_live is false, so the fall check cannot
                // re-enter go_gameover.
                if (pcnt == 30)
                {
                    result_disp();
                    btn_ok.SetActive(true);
                }
                break;
            case player_status.ADS:
                // This state only reveals the OK button after 60 ticks.
                if (pcnt == 60)
                {
                    btn_ok.SetActive(true);
                }
                break;
            case player_status.FADEOUT:
                // Starts the end countdown on the state's first tick.
                if (pcnt == 1)
                {
                    playend_cnt = 1;
                }
                break;
        }

        //プレイヤーの現在位置を計算
        general1.pdata.ch_spd = new Vector3(general1.pdata.ch_spd.x * general1.ch_param[chnum].decay_x, general1.pdata.ch_spd.y * 0.994f - general1.ch_param[chnum].gravity, 0);
        //位置制限
        if (general1.pdata.ch_pos.x < -general1.PLAYER_LIMITX)
        {
            // Hard walls: the position is clamped, and only velocity pointing further out is
            // zeroed, so moving back inward still works.
            general1.pdata.ch_pos.x = -general1.PLAYER_LIMITX;
            if (general1.pdata.ch_spd.x < 0) general1.pdata.ch_spd.x = 0f;
        }
        if (general1.pdata.ch_pos.x > general1.PLAYER_LIMITX)
        {
            general1.pdata.ch_pos.x = general1.PLAYER_LIMITX;
            if (general1.pdata.ch_spd.x > 0) general1.pdata.ch_spd.x = 0f;
        }
        // Within 16 of either wall, x speed gets a 0.1 nudge inward each tick.
        if (general1.pdata.ch_pos.x < -general1.PLAYER_LIMITX + 16f) general1.pdata.ch_spd.x += 0.1f;
        if (general1.pdata.ch_pos.x > general1.PLAYER_LIMITX - 16f) general1.pdata.ch_spd.x -= 0.1f;
        //最大速度の制限
        if (general1.pdata.ch_spd.magnitude > general1.ch_param[chnum].max_speed)
        {
            // Caps the speed while keeping its direction. With max_speed 20, (16,16), whose length
            // is about 22.6, becomes about (14.1,14.1).
            general1.pdata.ch_spd = general1.ch_param[chnum].max_speed * general1.pdata.ch_spd.normalized;
        }
        //プレイヤーのZ座標を後ろにしておく
        general1.pdata.ch_pos = new Vector3(general1.pdata.ch_pos.x, general1.pdata.ch_pos.y, wave_cont1.wave_z());
        //プレイヤーの位置計算
        general1.pdata.ch_pos = new Vector3(general1.pdata.ch_pos.x + general1.pdata.ch_spd.x, general1.pdata.ch_pos.y + general1.pdata.ch_spd.y, general1.pdata.ch_pos.z);

        //プレーヤー死亡
        if (general1.pdata.ch_live == true && general1.pdata.ch_pos.y < PLAYER_DEATH_Y)
        {
            // The death check runs only while the player is live, so it stays off during START and
            // after game over.
            go_gameover();
        }

        // Both timers drop by one per tick here, after the state logic, so a value of 20 set this
        // tick holds for 20 ticks.
        if (general1.pdata.oneshot_animation_cnt > 0) general1.pdata.oneshot_animation_cnt -= 1;
        if (general1.pdata.player_flip_diplay_frame > 0) general1.pdata.player_flip_diplay_frame -= 1;
    }//end move_player()

    /// <summary>
    /// Shared by the vanished-wave and fall-death cases: RESULT then runs the scoring and the
    /// result screen.
    /// </summary>
    void go_gameover()
    {
        general1.pdata.pstatus = player_status.RESULT;
        pcnt = 0;
        general1.pdata.ch_live = false;
    }

    /// <summary>
    /// The sign of the analog input picks the direction, and its size scales the force. An input of
    /// -0.5 with force 0.15 calls ch_move_left with 0.075.
    /// </summary>
    void input_lr_move(float force_move)
    {
        //スマホ左右キーの寄与を加える
        if (general1.pdata.cont_lr_analog > 0f) ch_move_right(force_move * general1.pdata.cont_lr_analog);
        if (general1.pdata.cont_lr_analog < 0f) ch_move_left(-force_move * general1.pdata.cont_lr_analog);
    }

    /// <summary>
    /// The push follows the board's right direction, rotated by ch_angle. Gain is 1.0 when
    /// reversing, 0.7 below speed 8 and 0.4 at 8 or more, so speeding up gets harder. No push is
    /// applied within 16 of the right wall. The facing flips only after the previous flip's 20-tick
    /// lock has run out.
    /// </summary>
    void ch_move_right(float force_move)
    {
        Vector3 move1 = Quaternion.Euler(0, 0, general1.pdata.ch_angle) * Vector3.right * force_move;
        float paramx = 1f;
        if (general1.pdata.ch_spd.x < 0) { paramx = 1.0f; }
        else if (general1.pdata.ch_spd.x < 8) { paramx = 0.7f; }
        else { paramx = 0.4f; }
        if (general1.pdata.ch_pos.x < general1.PLAYER_LIMITX - 16f)
        {
            general1.pdata.ch_spd += paramx * move1;
            if (general1.pdata.player_flip_diplay_frame == 0 && general1.pdata.ch_flip < 0)
            {
                general1.pdata.ch_flip = 1;
                general1.pdata.player_flip_diplay_frame = 20;
                player_sprite.transform.localScale = new Vector3(150, 150, 1);
            }
        }
    }

    /// <summary>
    /// Mirror of ch_move_right. Only mirrored characters get a negative x scale; the others keep
    /// 150 and show direction through their _l and _r animations.
    /// </summary>
    void ch_move_left(float force_move)
    {
        Vector3 move1 = Quaternion.Euler(0, 0, general1.pdata.ch_angle) * Vector3.right * force_move;
        float paramx = 1f;
        if (general1.pdata.ch_spd.x > 0) { paramx = 1.0f; }
        else if (general1.pdata.ch_spd.x > -8) { paramx = 0.7f; }
        else { paramx = 0.4f; }
        if (general1.pdata.ch_pos.x > -general1.PLAYER_LIMITX + 16f)
        {
            general1.pdata.ch_spd -= paramx * move1;
            if(general1.pdata.player_flip_diplay_frame == 0 && general1.pdata.ch_flip > 0)
            {
                general1.pdata.ch_flip = -1;
                general1.pdata.player_flip_diplay_frame = 20;
                if (general1.ch_param[chnum].flip_disp)
                    player_sprite.transform.localScale = new Vector3(-150, 150, 1);
                else
                    player_sprite.transform.localScale = new Vector3(150, 150, 1);
            }
        }
    }

    //プレイヤーの表示位置計算
    void disp_player()
    {
        //ゆらゆら
        if (general1.pdata.ch_pos_sub.x > 0) general1.pdata.ch_spd_sub.x -= 0.1f;
        else general1.pdata.ch_spd_sub.x += 0.1f;
        // A small spring on each axis pulls the sway offset toward 0 by 0.1 a tick, and the offset
        // then decays by 0.94. It only moves the sprite, not ch_pos: from rest, x goes 0.1, then
        // 0.094 after damping.
        if (general1.pdata.ch_pos_sub.y > 0) general1.pdata.ch_spd_sub.y -= 0.1f;
        else general1.pdata.ch_spd_sub.y += 0.1f;
        general1.pdata.ch_pos_sub += general1.pdata.ch_spd_sub;
        general1.pdata.ch_pos_sub *= 0.94f;

        // The sprite shows the physics position plus the sway, turned by ch_angle.
        player_sprite.transform.localPosition = general1.pdata.ch_pos + general1.pdata.ch_pos_sub;
        player_sprite.transform.localRotation = Quaternion.Euler(0, 0, general1.pdata.ch_angle);
        // The hit point lies hit_dy along the board's down direction, so at an angle of 0 it is
        // straight below ch_pos.
        general1.pdata.ch_hit_pos = general1.pdata.ch_pos + general1.ch_param[chnum].hit_dy * (Quaternion.Euler(0, 0, general1.pdata.ch_angle) * Vector3.down);
    }

    //波浪が乗ったボードのチャプチャプ
    void board_splash(Vector2 near_pos, Vector2 vec_chnear, float lng1)
    {
        // Nothing happens beyond 52 from the wave or below speed 2. The sound timer reloads at 120
        // and drops by speed/3 + 1 per tick, so at speed 6 the sound repeats every 40 ticks and at
        // speed 2 every 120.
        float speed1 = general1.pdata.ch_spd.magnitude;
        float size1 = 0f;
        if (lng1 > 52) return;
        if (speed1 < 2) return;
        //サウンド
        if (general1.pdata.wave_sound_wait <= 0)
        {
            general1.pdata.wave_sound_wait = 120;
            sound1.PlaySound(se_name.WAVE3);
        }
        else
        {
            general1.pdata.wave_sound_wait -= (int)(speed1 / 3f) + 1;
        }
        //エフェクト
        if (speed1 < 7) { if (general1.pdata.cnt % 4 != 1) return; }
        else if (general1.pdata.cnt % 3 != 1) return;
        // Splashes spawn on every 4th tick below speed 7 and every 3rd tick at 7 or more. The size
        // is speed/5 clamped to between 0.8 and 1.8, so speed 5 gives 1.0 and speed 12 gives 1.8.
        float dirpx = 1;
        if (general1.pdata.ch_spd.x < 0) dirpx = -1;
        size1 = speed1 / 5f;
        if (size1 > 1.8f) size1 = 1.8f;
        if (size1 < 0.8f) size1 = 0.8f;
        anim_cont1.effect_set(efftype.SPLASH_BOARD, new Vector3(near_pos.x, near_pos.y - wave_cont1.base_y_player_on(), 0.01f), dirpx, size1, general1.pdata.ch_angle, 0, general1.pdata.wave_dummy_obj);

    }//end board_splash()

    /// <summary>
    /// Turns 16 degrees a tick toward the facing side and wraps the angle so it stays within plus
    /// or minus 180. Characters without short_turn are left unchanged.
    /// </summary>
    void short_jump_turn()
    {
        if (general1.ch_param[chnum].short_turn == false) return;
        if (general1.pdata.ch_flip == 1)
        {
            general1.pdata.ch_angle += 16;
            if (general1.pdata.ch_angle > 180) general1.pdata.ch_angle -= 360;
        }
        else
        {
            general1.pdata.ch_angle -= 16;
            if (general1.pdata.ch_angle < -180) general1.pdata.ch_angle += 360;
        }
    }

    /// <summary>
    /// Caps the real total at 9999. The shown value catches up every other tick: a gap over 1000
    /// moves it 850 in one tick (800, then 50 because the gap is still over 100), a gap over 100
    /// moves it 50, a gap over 20 moves it 5, otherwise 1. No step can overshoot.
    /// </summary>
    void score_disp()
    {
        if (general1.pdata.score[(int)score_genre.SCORE_TOTAL] > 9999)
        {
            general1.pdata.score[(int)score_genre.SCORE_TOTAL] = 9999;
        }
        if (scdisp == general1.pdata.score[(int)score_genre.SCORE_TOTAL]) return;
        if (general1.pdata.cnt % 2 != 0) return;
        if (scdisp + 1000 < general1.pdata.score[(int)score_genre.SCORE_TOTAL]) { scdisp += 800; }
        if (scdisp + 100 < general1.pdata.score[(int)score_genre.SCORE_TOTAL]) { scdisp += 50; }
        else if (scdisp + 20 < general1.pdata.score[(int)score_genre.SCORE_TOTAL]) { scdisp += 5; }
        else { scdisp += 1; }
        general1.set_pf_number(scdisp, false, pf_score, Color.white, true);
    }


    /// <summary>
    /// At y 360 or higher, each tick where cnt % 16 == 1 adds one point and one chidori count, with
    /// a sound and effect. Below 240 the stored points go into the total, with the big-bonus sound
    /// at 100 or more. Between 240 and 360 neither happens, so stored points wait there.
    /// </summary>
    void bonus_chidori()
    {
        if (general1.pdata.ch_pos.y < 240 && chidori_bonus > 0)
        {
            general1.pdata.score[(int)score_genre.SCORE_TOTAL] += chidori_bonus;
            anim_cont1.effect_set(efftype.POINT_PLAY, new Vector3(160f, 200f, 0), chidori_bonus);
            if (chidori_bonus >= 100)sound1.PlaySound(se_name.BONUS3);
            chidori_stock = 0;
            chidori_bonus = 0;
        }
        if (general1.pdata.ch_pos.y < 360) { return; }
        if (general1.pdata.cnt % 16 == 1)
        {
            chidori_stock += 1;
            sound1.PlaySound(se_name.CHIDORI);
            anim_cont1.effect_set(efftype.CHIDORI, Vector3.zero, 1f, 1f, 0f, 0, root);
            chidori_bonus += 1;
            general1.pdata.score[(int)score_genre.COUNT_CHIDORI] += 1;
        }
    }

    /// <summary>
    /// Same scheme as bonus_chidori but counting on every 8th tick, into COUNT_ARROW.
    /// </summary>
    void bonus_arrow()
    {
        if (general1.pdata.ch_pos.y < 240 && arrow_bonus > 0)
        {
            general1.pdata.score[(int)score_genre.SCORE_TOTAL] += arrow_bonus;
            anim_cont1.effect_set(efftype.POINT_PLAY, new Vector3(160f, 200f, 0), arrow_bonus);
            if (arrow_bonus >= 100) sound1.PlaySound(se_name.BONUS3);
            arrow_stock = 0;
            arrow_bonus = 0;
        }
        if (general1.pdata.ch_pos.y < 360) { return; }
        if (general1.pdata.cnt % 8 == 1)
        {
            arrow_stock += 1;
            sound1.PlaySound(se_name.ARROW);
            anim_cont1.effect_set(efftype.ARROW, Vector3.zero, 1f, 1f, 0f, 0, root);
            arrow_bonus += 1;
            general1.pdata.score[(int)score_genre.COUNT_ARROW] += 1;
        }
    }

    /// <summary>
    /// Each frame moves the panel 25% of the remaining distance toward its shown y when paused, or
    /// toward 224 above it otherwise: a 224 gap becomes 168, then 126.
    /// </summary>
    void panel_quit_disp()
    {
        if (general1.pdata.flg_pause == true)
        {
            panel_quit.transform.localPosition = new Vector3(0, panel_quit.transform.localPosition.y + (general1.panel_quit_pos.y - panel_quit.transform.localPosition.y) * 0.25f, 0);
        }
        else
        {
            panel_quit.transform.localPosition = new Vector3(0, panel_quit.transform.localPosition.y + (general1.panel_quit_pos.y + 224f - panel_quit.transform.localPosition.y) * 0.25f, 0);
        }
    }

    /// <summary>
    /// Each stage loads its own result prefab and places its counters at fixed offsets. The prefab
    /// must contain "newrecord" and "medal" children, which are used below. The medal sprite comes
    /// from general1.your_medal for the stage and final total.
    /// </summary>
    void result_disp()
    {
        if (general1.pdata.stage == stagename.kanagawa)
        {
            result_board = Instantiate(Resources.Load<GameObject>("pf_result1"));
            result_board.transform.parent = root.transform;
            result_board.transform.localPosition = new Vector3(0, 0, 0);
            anim_cont1.effect_set(efftype.POINT_RESULT, new Vector3(100, 100, -1), 1f, 0.6f, 0f, general1.pdata.score[(int)score_genre.COUNT_WAVE], result_board);
            anim_cont1.effect_set(efftype.POINT_RESULT, new Vector3(100, -100, -1), 1f, 0.6f, 0f, general1.pdata.score[(int)score_genre.COUNT_FAN], result_board);
        }
        else if (general1.pdata.stage == stagename.moonlight)
        {
            result_board = Instantiate(Resources.Load<GameObject>("pf_result2"));
            result_board.transform.parent = root.transform;
            result_board.transform.localPosition = new Vector3(0, 0, 0);
            anim_cont1.effect_set(efftype.POINT_RESULT, new Vector3(100, 150, -1), 1f, 0.6f, 0f, general1.pdata.score[(int)score_genre.COUNT_WAVE], result_board);
            anim_cont1.effect_set(efftype.POINT_RESULT, new Vector3(100, 30, -1), 1f, 0.6f, 0f, general1.pdata.score[(int)score_genre.COUNT_WING], result_board);
            anim_cont1.effect_set(efftype.POINT_RESULT, new Vector3(100, -90, -1), 1f, 0.6f, 0f, general1.pdata.score[(int)score_genre.COUNT_HAT], result_board);
            anim_cont1.effect_set(efftype.POINT_RESULT, new Vector3(100, -210, -1), 1f, 0.6f, 0f, general1.pdata.score[(int)score_genre.COUNT_CHIDORI], result_board);
        }
        else if (general1.pdata.stage == stagename.redfuji)
        {
            result_board = Instantiate(Resources.Load<GameObject>("pf_result3"));
            result_board.transform.parent = root.transform;
            result_board.transform.localPosition = new Vector3(0, 0, 0);
            anim_cont1.effect_set(efftype.POINT_RESULT, new Vector3(100, 100, -1), 1f, 0.6f, 0f, general1.pdata.score[(int)score_genre.COUNT_WAVE], result_board);
            anim_cont1.effect_set(efftype.POINT_RESULT, new Vector3(100, -100, -1), 1f, 0.6f, 0f, general1.pdata.score[(int)score_genre.COUNT_COMBOMAX], result_board);
        }
        else if (general1.pdata.stage == stagename.night)
        {
            result_board = Instantiate(Resources.Load<GameObject>("pf_result4"));
            result_board.transform.parent = root.transform;
            result_board.transform.localPosition = new Vector3(0, 0, 0);
            anim_cont1.effect_set(efftype.POINT_RESULT, new Vector3(100, 120, -1), 1f, 0.6f, 0f, general1.pdata.score[(int)score_genre.COUNT_WAVE], result_board);
            anim_cont1.effect_set(efftype.POINT_RESULT, new Vector3(100, -30, -1), 1f, 0.6f, 0f, general1.pdata.score[(int)score_genre.COUNT_YOICHI], result_board);
            anim_cont1.effect_set(efftype.POINT_RESULT, new Vector3(100, -180, -1), 1f, 0.6f, 0f, general1.pdata.score[(int)score_genre.COUNT_BONUSMAX], result_board);
        }
        //メダルと新記録
        if (general1.pdata.flg_new_record)
        {
            result_board.transform.Find("newrecord").gameObject.SetActive(true);
            text_newrecord.SetActive(true);
        }
        else
        {
            result_board.transform.Find("newrecord").gameObject.SetActive(false);
            text_newrecord.SetActive(false);
        }
        result_board.transform.Find("medal").gameObject.GetComponent<SpriteRenderer>().sprite = general1.your_medal(general1.pdata.stage, general1.pdata.score[(int)score_genre.SCORE_TOTAL]);
    }


    /// <summary>
    /// Runs once per tick. Case 0 runs on the first tick and picks the kanagawa lesson (short jump
    /// off), the moonlight lesson (short jump on), or no lesson, which starts the music straight
    /// away. The lesson cases advance by timers and by ride_num, the wave being ridden, and show
    /// the guide by scaling it from 0 to 100 over 0.2 s with DOTween.
    /// </summary>
    void tutorial_disp()
    {
        tutorial_cnt += 1;
        switch (tutorial_mode)
        {
            case 0:
                if (general1.pdata.stage == stagename.kanagawa)
                {
                    tutorial_mode = 1;
                    tutorial_cnt = 0;
                    general1.pdata.during_tutorial = true;
                    general1.pdata.enable_short_jump = false;
                    tutorial_mask.SetActive(true);
                    tutorial_mask.transform.localPosition = new Vector3(0, tutorial_window_y, -100);
                    tutorial_text.SetActive(false);
                }
                else if (general1.pdata.stage == stagename.moonlight)
                {
                    tutorial_mode = 20;
                    tutorial_cnt = 0;
                    general1.pdata.during_tutorial = true;
                    general1.pdata.enable_short_jump = true;
                    tutorial_mask.SetActive(true);
                    tutorial_mask.transform.localPosition = new Vector3(0, tutorial_window_y, -100);
                    tutorial_text.SetActive(false);
                }
                else
                {
                    tutorial_mode = 100;
                    tutorial_cnt = 0;
                    sp_guide.SetActive(false);
                    tutorial_text.SetActive(false);
                    sound1.bgm_play();
                    general1.pdata.during_tutorial = false;
                    general1.pdata.enable_short_jump = true;
                    tutorial_mask.SetActive(false);
                }
                break;
            case 1:
                if (tutorial_cnt == 90)
                {
                    sp_guide.SetActive(true);
                    sp_guide.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "swipe_right", true).MixDuration = 0f;
                    sp_guide.transform.localScale = new Vector3(0, 0, 1);
                    sp_guide.transform.DOScale(new Vector3(100f, 100f, 1f), 0.2f);
                    sp_guide.transform.localPosition = new Vector3(0, tutorial_window_y, -100);
                    tutorial_text.transform.localPosition = new Vector3(0, tutorial_window_y + 96f, 0);
                    tutorial_text.GetComponent<Text>().text = general1.string_localize("ジャンプで[上:うえ]の[波:なみ]に[乗:の]ろう", "Let's ride the wave above.", "乘上上方波浪吧", "上到上面的波浪", "위의 파도를 타고 가자", "Montons sur la vague du haut!");
                    tutorial_text.SetActive(true);
                    tutorial_mode += 1;
                }
                break;
            case 2:
                // Waits until the player rides exactly wave 1 and the prompt has been up more than
                // 60 ticks.
                if (general1.pdata.ride_num == 1 && tutorial_cnt > 60)
                {
                    sp_guide.SetActive(false);
                    tutorial_text.SetActive(false);
                    tutorial_mode += 1;
                    tutorial_cnt = 0;
                }
                break;
            case 3:
                if (tutorial_cnt == 60)
                {
                    sound1.PlaySound(se_name.BTN3);
                    // This step shows the left-swipe guide with a blank text line.
                    tutorial_text.GetComponent<Text>().text = " ";
                    sp_guide.SetActive(true);
                    sp_guide.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "swipe_left", true).MixDuration = 0f;
                    sp_guide.transform.localScale = new Vector3(0, 0, 1);
                    sp_guide.transform.DOScale(new Vector3(100f, 100f, 1f), 0.2f);
                    tutorial_text.SetActive(true);
                    tutorial_mode += 1;
                    tutorial_cnt = 0;
                }
                break;
            case 4:
                if (general1.pdata.ride_num >= 2 && tutorial_cnt > 60)
                {
                    sp_guide.SetActive(false);
                    tutorial_text.SetActive(false);
                    tutorial_mode += 1;
                    tutorial_cnt = 0;
                }
                break;
            case 5:
                if (tutorial_cnt == 60)
                {
                    sound1.PlaySound(se_name.BTN3);
                    tutorial_text.GetComponent<Text>().text = general1.string_localize("その[調子:ちょうし]", "Good !", "很好", "很好", "좋아요", "C'est cool");
                    tutorial_text.SetActive(true);
                    sp_guide.SetActive(true);
                    sp_guide.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "swipe_right", true).MixDuration = 0f;
                    sp_guide.transform.localScale = new Vector3(0, 0, 1);
                    sp_guide.transform.DOScale(new Vector3(100f, 100f, 1f), 0.2f);
                    tutorial_mode += 1;
                    tutorial_cnt = 0;
                }
                break;
            case 6:
                // After the third wave, DOMove slides the mask to world y -916 over half a second,
                // and the state jumps to 8.
                if (general1.pdata.ride_num >= 3 && tutorial_cnt > 60)
                {
                    sp_guide.SetActive(false);
                    tutorial_text.SetActive(false);
                    tutorial_mask.transform.DOMove(new Vector3(0, -916f, -100), 0.5f);
                    tutorial_mode = 8;
                    tutorial_cnt = 0;
                }
                break;
            case 8:
                if (tutorial_cnt > 60)
                {
                    // Ending the tutorial lets AIRDOWN choose landing waves again and starts the
                    // music.
                    general1.pdata.during_tutorial = false;
                    tutorial_mode = 100;
                    tutorial_cnt = 0;
                    sound1.bgm_play();
                }
                break;
            case 20:
                // The moonlight lesson teaches the short jump with an upward-swipe guide at the
                // same window position.
                if (tutorial_cnt == 60)
                {
                    sp_guide.SetActive(true);
                    sp_guide.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "swipe_up", true).MixDuration = 0f;
                    sp_guide.transform.localScale = new Vector3(0, 0, 1);
                    sp_guide.transform.DOScale(new Vector3(100f, 100f, 1f), 0.2f);
                    sp_guide.transform.localPosition = new Vector3(0, tutorial_window_y, -100);
                    tutorial_text.transform.localPosition = new Vector3(0, tutorial_window_y + 96f, 0);
                    tutorial_text.GetComponent<Text>().text = "ショートジャンプ";
                    tutorial_text.GetComponent<Text>().text = general1.string_localize("ショートジャンプ", "Short jump", "小跳躍", "小跳", "쇼트 점프", "Petit saut");
                    tutorial_text.SetActive(true);
                    tutorial_mode += 1;
                }
                break;
            case 21:
                if (general1.pdata.ride_num >= 1 && tutorial_cnt > 60)
                {
                    sp_guide.SetActive(false);
                    tutorial_text.SetActive(false);
                    tutorial_mode += 1;
                    tutorial_cnt = 0;
                }
                break;
            case 22:
                if (tutorial_cnt == 60)
                {
                    sound1.PlaySound(se_name.BTN3);
                    tutorial_text.GetComponent<Text>().text = general1.string_localize("その[調子:ちょうし]", "Good !", "很好", "很好", "좋아요", "C'est cool");
                    tutorial_text.SetActive(true);
                    sp_guide.SetActive(true);
                    sp_guide.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "swipe_up", true).MixDuration = 0f;
                    sp_guide.transform.localScale = new Vector3(0, 0, 1);
                    sp_guide.transform.DOScale(new Vector3(100f, 100f, 1f), 0.2f);
                    tutorial_mode += 1;
                    tutorial_cnt = 0;
                }
                break;
            case 23:
                // After the second wave, the mask slides away as in the kanagawa lesson.
                if (general1.pdata.ride_num >= 2 && tutorial_cnt > 60)
                {
                    tutorial_text.SetActive(false);
                    sp_guide.SetActive(false);
                    tutorial_mask.transform.DOMove(new Vector3(0, -916f, -100), 0.5f);
                    tutorial_mode += 1;
                    tutorial_cnt = 0;
                }
                break;
            case 24:
                // A 60-tick pause, then case 25 ends the tutorial after another 60 ticks.
                if (tutorial_cnt == 60)
                {
                    tutorial_mode += 1;
                    tutorial_cnt = 0;
                }
                break;
            case 25:
                if (tutorial_cnt > 60)
                {
                    tutorial_text.SetActive(false);
                    general1.pdata.during_tutorial = false;
                    tutorial_mode = 100;
                    tutorial_cnt = 0;
                    sound1.bgm_play();
                }
                break;
            case 100:
                // Hides the mask 60 ticks after the lesson ends; mode 101 then falls to default
                // and nothing else happens.
                if (tutorial_cnt > 60)
                {
                    tutorial_mask.SetActive(false);
                    tutorial_mode += 1;
                    tutorial_cnt = 0;
                }
                break;
            default: break;
        }
    }//end of tutorial_disp()

    /// <summary>
    /// Sets each stage's background and wave-mask colours (channels divided by 256), background
    /// sprite, splash colour and combo flag. Redfuji also places twelve cloud layers and prepares
    /// the hidden combo gauge and number. Night places seven clouds and prepares the tinted fire
    /// gauge and number, starting its stock at 0.
    /// </summary>
    void stage_setting()
    {
        switch (general1.pdata.stage)
        {
            case stagename.kanagawa:
                general1.pdata.enable_combo = false;
                camera_play.backgroundColor = new Color(219.0f / 256.0f, 198.0f / 256.0f, 158.0f / 256.0f, 1);
                wave_mask.GetComponent<SpriteRenderer>().color = new Color(20.0f / 256.0f, 45.0f / 256.0f, 76.0f / 256.0f, 1);
                back_img.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/back3");
                back_img.transform.localPosition = new Vector3(0, 224f, 100);
                general1.pdata.splash_color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                break;
            case stagename.moonlight:
                general1.pdata.enable_combo = false;
                camera_play.backgroundColor = new Color(21.0f / 256.0f, 41.0f / 256.0f, 51.0f / 256.0f, 1);
                wave_mask.GetComponent<SpriteRenderer>().color = new Color(24.0f / 256.0f, 35.0f / 256.0f, 41.0f / 256.0f, 1);
                back_img.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/back4");
                back_img.transform.localPosition = new Vector3(0, 192f, 100);
                general1.pdata.splash_color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                break;
            case stagename.redfuji:
                general1.pdata.enable_combo = true;
                camera_play.backgroundColor = new Color(54.0f / 256.0f, 105.0f / 256.0f, 144.0f / 256.0f, 1);
                wave_mask.GetComponent<SpriteRenderer>().color = new Color(20.0f / 256.0f, 45.0f / 256.0f, 76.0f / 256.0f, 1);
                back_img.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/back1");
                back_img.transform.localPosition = new Vector3(0, 152f, 100);
                anim_cont1.effect_set(efftype.CLOUD1, new Vector3(0f, 370, 110), 1f, 1f, 0f, 3, root);
                anim_cont1.effect_set(efftype.CLOUD1, new Vector3(0f, 340, 110), 1f, 1f, 0f, 2, root);
                anim_cont1.effect_set(efftype.CLOUD1, new Vector3(0f, 310, 110), 1f, 1f, 0f, 0, root);
                anim_cont1.effect_set(efftype.CLOUD1, new Vector3(0f, 285, 110), 1f, 1f, 0f, 1, root);
                anim_cont1.effect_set(efftype.CLOUD1, new Vector3(0f, 260, 110), 1f, 1f, 0f, 7, root);
                anim_cont1.effect_set(efftype.CLOUD1, new Vector3(0f, 235, 110), 1f, 1f, 0f, 6, root);
                anim_cont1.effect_set(efftype.CLOUD1, new Vector3(0f, 210, 110), 1f, 1f, 0f, 5, root);
                anim_cont1.effect_set(efftype.CLOUD1, new Vector3(0f, 190, 110), 1f, 1f, 0f, 4, root);
                anim_cont1.effect_set(efftype.CLOUD1, new Vector3(0f, 170, 110), 1f, 1f, 0f, 3, root);
                anim_cont1.effect_set(efftype.CLOUD1, new Vector3(0f, 150, 110), 1f, 1f, 0f, 2, root);
                anim_cont1.effect_set(efftype.CLOUD1, new Vector3(0f, 130, 110), 1f, 1f, 0f, 1, root);
                anim_cont1.effect_set(efftype.CLOUD1, new Vector3(0f, 112, 110), 1f, 1f, 0f, 0, root);
                general1.pdata.splash_color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                //コンボ表示の準備
                combo_gauge = Instantiate(Resources.Load<GameObject>("pf_combo"));
                combo_gauge.transform.parent = root.transform;
                combo_gauge.SetActive(false);
                combo_gauge.transform.localPosition = general1.combo_disp_pos;
                combo_number = Instantiate(Resources.Load<GameObject>("pf_number"));
                combo_number.transform.parent = root.transform;
                combo_number.transform.localPosition = general1.combo_disp_pos + new Vector3(0, 8, -1);
                combo_number.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                general1.set_pf_number(0, false, combo_number, Color.white, true);
                combo_number.SetActive(false);
                break;
            case stagename.night:
                general1.pdata.enable_combo = true;
                camera_play.backgroundColor = new Color(12.0f / 256.0f, 12.0f / 256.0f, 12.0f / 256.0f, 1);
                wave_mask.GetComponent<SpriteRenderer>().color = new Color(12.0f / 256.0f, 12.0f / 256.0f, 12.0f / 256.0f, 1);
                back_img.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/back2");
                //雲発生処理
                anim_cont1.effect_set(efftype.CLOUD2, new Vector3(-40, 620f, 90), 1f, 1.8f, 0f, 0, root);
                anim_cont1.effect_set(efftype.CLOUD2, new Vector3(240, 560f, 90), 1f, 1.7f, 0f, 0, root);
                anim_cont1.effect_set(efftype.CLOUD2, new Vector3(-240, 560f, 90), 1f, 1.5f, 0f, 0, root);
                anim_cont1.effect_set(efftype.CLOUD2, new Vector3(-320, 400f, 90), 1f, 0.9f, 0f, 0, root);
                anim_cont1.effect_set(efftype.CLOUD2, new Vector3(-100, 340f, 90), 1f, 0.8f, 0f, 0, root);
                anim_cont1.effect_set(efftype.CLOUD2, new Vector3(0, 460f, 90), 1f, 1.3f, 0f, 0, root);
                anim_cont1.effect_set(efftype.CLOUD2, new Vector3(160, 400f, 90), 1f, 1.3f, 0f, 0, root);
                general1.pdata.splash_color = new Color(0.5f, 0.5f, 0.55f, 1.0f);
                //鬼火ゲージ
                general1.pdata.fire_stock = 0;
                fire_gauge = Instantiate(Resources.Load<GameObject>("pf_fire"));
                fire_gauge.transform.parent = root.transform;
                fire_gauge.transform.localPosition = general1.combo_disp_pos;
                fire_gauge.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "normal", true).TimeScale = 1.0f;
                fire_gauge.GetComponent<SkeletonAnimation>().skeleton.SetColor(new Color(0.2f, 0.6f, 0.8f, 1.0f));
                fire_gauge.SetActive(false);
                fire_number = Instantiate(Resources.Load<GameObject>("pf_number"));
                fire_number.transform.parent = root.transform;
                fire_number.transform.localPosition = general1.combo_disp_pos + new Vector3(24f, -12, -1);
                fire_number.transform.localScale = new Vector3(0.4f, 0.4f, 1);
                general1.set_pf_number(0, false, fire_number, Color.white, true);
                fire_number.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Each hit adds one to the combo, up to 200, and restarts the 180-tick timer, so combo_score
    /// is read at indexes 0 to 200. It also records the best combo, replays the gauge animation at
    /// 2/3 speed, and shows the count at pos with x kept 48 inside the walls.
    /// </summary>
    public void combo_plus(Vector3 pos)
    {
        if (general1.pdata.enable_combo == false) return;
        //数値のチェック
        general1.pdata.combo_count += 1;
        general1.pdata.combo_frame = 180;
        if (general1.pdata.combo_count > 200) general1.pdata.combo_count = 200;
        if (general1.pdata.score[(int)score_genre.COUNT_COMBOMAX] < general1.pdata.combo_count) general1.pdata.score[(int)score_genre.COUNT_COMBOMAX] = general1.pdata.combo_count;
        //ゲージの表示
        combo_gauge.SetActive(true);
        SkeletonAnimation anim1 = combo_gauge.GetComponent<SkeletonAnimation>();
        anim1.state.SetAnimation(0, "anim1", false).MixDuration = 0.03f;
        anim1.timeScale = 20.0f / 30.0f;
        combo_number.SetActive(true);
        general1.set_pf_number(general1.pdata.combo_count, false, combo_number, Color.white, true);
        if (pos.x < -general1.PLAYER_LIMITX + 48f) pos.x = -general1.PLAYER_LIMITX + 48f;
        if (pos.x > general1.PLAYER_LIMITX - 48f) pos.x = general1.PLAYER_LIMITX - 48f;
        anim_cont1.effect_set(efftype.COMBO_NUMBER, pos, general1.pdata.combo_count);


    }

    /// <summary>
    /// Counts the combo timer down one per tick. When it reaches 0 the combo pays
    /// combo_score[combo_count]: five hits followed by 180 quiet ticks pay combo_score[5]. BONUS2
    /// plays for 100 or more, and the gauge hides. While disp_combo_point is set, the gauge and
    /// number sit 400 higher.
    /// </summary>
    void combo_routine()
    {
        if (general1.pdata.enable_combo == false) return;
        //コンボ制限時間
        if (general1.pdata.combo_frame > 0)
        {
            general1.pdata.combo_frame -= 1;
            if (general1.pdata.combo_frame == 0)
            {
                int get_score = general1.combo_score[general1.pdata.combo_count];
                anim_cont1.effect_set(efftype.POINT_COMBO, general1.combo_disp_pos + new Vector3(0f, -8f, 0), 0f, 0f, 0f, get_score, root);
                general1.pdata.score[(int)score_genre.SCORE_TOTAL] += get_score;
                if (get_score < 100) sound1.PlaySound(se_name.BONUS1);
                else sound1.PlaySound(se_name.BONUS2);
                general1.pdata.combo_count = 0;
                combo_gauge.SetActive(false);
                combo_number.SetActive(false);
            }
        }
        //表示
        if (general1.pdata.disp_combo_point)
        {
            combo_gauge.transform.localPosition = general1.combo_disp_pos + new Vector3(0, 400, 0);
            combo_number.transform.localPosition = general1.combo_disp_pos + new Vector3(0, 408, -1);
        }
        else
        {
            combo_gauge.transform.localPosition = general1.combo_disp_pos;
            combo_number.transform.localPosition = general1.combo_disp_pos + new Vector3(0, 8, -1);
        }
    }

    /// <summary>
    /// Adds one to the fire stock, capped at 99, and shows the gauge with the count.
    /// </summary>
    public void firecombo_get_fire()
    {
        general1.pdata.fire_stock += 1;
        if (general1.pdata.fire_stock > 99) general1.pdata.fire_stock = 99;
        general1.set_pf_number(general1.pdata.fire_stock, false, fire_number, Color.white, true);
        fire_gauge.SetActive(true);
        fire_number.SetActive(true);
    }

    /// <summary>
    /// Spends the whole stock at once for firecombo_score[fire_stock]. COUNT_BONUSMAX keeps the
    /// largest single payout. A stock of 20 or more also plays the thunder sound and effect. An
    /// empty stock does nothing.
    /// </summary>
    public void firecombo_set_fan()
    {
        if (general1.pdata.fire_stock == 0) return;
        int get_score = general1.firecombo_score[general1.pdata.fire_stock];
        anim_cont1.effect_set(efftype.POINT_COMBO, general1.combo_disp_pos + new Vector3(0f, -8f, 0), 0f, 0f, 0f, get_score, root);
        general1.pdata.score[(int)score_genre.SCORE_TOTAL] += get_score;
        if (general1.pdata.score[(int)score_genre.COUNT_BONUSMAX] < get_score) general1.pdata.score[(int)score_genre.COUNT_BONUSMAX] = get_score;
        if (general1.pdata.fire_stock >= 20)
        {
            sound1.PlaySound(se_name.KAMINARI);
            anim_cont1.effect_set(efftype.KAMINARI, Vector3.zero, 1f, 1f, 0f, 0, root);
        }
        general1.pdata.fire_stock = 0;
        fire_gauge.SetActive(false);
        fire_number.SetActive(false);
    }

    /// <summary>
    /// The int overload of Random.Range excludes its upper bound, so this picks se1 or se2 with
    /// even odds.
    /// </summary>
    public void character_voice()
    {
        if (Random.Range(0, 2) == 0)
        {
            sound1.PlaySound(general1.ch_param[chnum].se1);
        }
        else
        {
            sound1.PlaySound(general1.ch_param[chnum].se2);
        }
    }
}
