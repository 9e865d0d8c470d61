/*
 * Drives the game loop: each Update runs up to two fixed-rate ticks of framework at
 * general1.FRAMERATE, then steps the screen fade. A tick turns touch into virtual controller
 * values in general1.pdata, updates animations, and manages additive scenes for the current mode.
 * Another script requests a mode change by writing pdata.mode_next; on that tick the current scene
 * is unloaded, mode_now takes the new value and modecnt restarts, so the next tick loads the new
 * scene. All state shared with other scripts lives in general1.pdata.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class main_cont : MonoBehaviour
{
    /// <summary>
    /// Full-screen sprite whose alpha fade_routine drives; it is kept inactive while fully
    /// transparent.
    /// </summary>
    [SerializeField] private GameObject mask_fade;

    private general general1;
    private anim_cont anim_cont1;

    /// <summary>
    /// Ticks spent in the current mode; reset to 0 on a mode change, so the value 1 marks the first
    /// tick of a mode.
    /// </summary>
    private int modecnt = 0;

    private float time1;

    void Start()
    {
        general1 = GameObject.Find("main_controler").GetComponent<general>();
        anim_cont1= GameObject.Find("main_controler").GetComponent<anim_cont>();

        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = general1.FRAMERATE;

        //カメラの設定
        GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize = general1.CAMERA_HEIGHT;

        
        //タイトルのモードに遷移する。ロード完了した直後から遷移する
        general1.pdata.mode_now = playmode.TITLE;
        // mode_now TITLE with modecnt 0 makes the first tick load the title scene; mode_next NONE
        // means no change is pending.
        general1.pdata.mode_next = playmode.NONE;

        //フェードマスクの設定
        mask_fade.SetActive(false);
        general1.pdata.fade_alpha = 0f;
        general1.pdata.flg_fade = false;

    }

    private void Update()
    {

        time1 += Time.deltaTime;
        // Strict greater-than: at FRAMERATE 60 the step is about 0.0167 s, and a 0.04 s frame
        // gives two ticks leaving about 0.0067 s. With only two checks, at most two ticks run per
        // Update and any larger backlog stays in time1 for later frames.
        if (time1 > 1 / (float)general1.FRAMERATE)
        {
            framework();
            time1 -= 1 / (float)general1.FRAMERATE;
        }
        if (time1 > 1 / (float)general1.FRAMERATE)
        {
            framework();
            time1 -= 1 / (float)general1.FRAMERATE;
        }

        // Runs once per Update, not per tick, so the fade speed follows the display frame rate
        // rather than FRAMERATE.
        fade_routine();



        //BackKeyで終了処理を行う
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    // FRAMERATEで決められた周期で実行
    private void framework()
    {

        //touch入力
        touch_input();

        // フレーム数カウント
        modecnt++;

        //anim_cont
        anim_cont1.anim_update();

        //***************************************
        //モードの切替

        // メインとなるモードを遷移させる
        switch (general1.pdata.mode_now)
        {
            case playmode.TITLE:
                // Loaded only on the mode's first tick; once mode_next is set, the scene is
                // unloaded in the same tick the mode switches.
                if (modecnt == 1) SceneManager.LoadScene("title", LoadSceneMode.Additive);
                if (general1.pdata.mode_next != playmode.NONE) SceneManager.UnloadSceneAsync("title");
                break;
            case playmode.PLAY1:
                if (modecnt == 1)
                {
                    touch_reset();
                    general1.pdata.pstatus = player_status.START;
                        SceneManager.LoadScene("play", LoadSceneMode.Additive);
                }
                if (general1.pdata.mode_next != playmode.NONE) SceneManager.UnloadSceneAsync("play");
                break;
        }





        //シーンセットが終了した時点でmode_nowにmode_nextを代入し、カウンターをリセットする

        if (general1.pdata.mode_next != playmode.NONE)
        {
            //ロードしたリソースの解放
            Resources.UnloadUnusedAssets();

            // Applied after the switch, so the old mode's unload already ran; modecnt 0 plus the
            // increment at the next tick's start gives 1, which triggers the new scene's load.
            general1.pdata.mode_now = general1.pdata.mode_next;
            general1.pdata.mode_next = playmode.NONE;

            modecnt = 0;

            //input有効
            general1.input_enable(true);

        }



    }

    /// <summary>
    /// ゲーム中断時、中断終了時のデータ保存や復帰処理
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        //ゲーム中断
        if (pauseStatus)
        {
            Debug.Log("バックグランドに移行");
            general1.data_save();
        }
        //ゲーム再開時
        else
        {
            Debug.Log("バックグランドから復帰");
        }
    }



    private void touch_reset()
    {
        general1.pdata.touch_alot = 0;

        general1.pdata.cont_lr = 0;
        general1.pdata.cont_up =false;
        general1.pdata.cont_up_cnt = 0;
        general1.pdata.cont_down = false;
        general1.pdata.cont_down_cnt = 0;

        for (int i = 0; i < 4; ++i) general1.pdata.touch_pos_now[i] = Vector2.zero;
        general1.pdata.touch_pos_analog_origin = Vector2.zero;
    }

    private void touch_input()
    {

        if (general1.pdata.touch_ban_frame > 0) general1.pdata.touch_ban_frame--;
        if (general1.pdata.cont_up_cnt > 0)
        {
            general1.pdata.cont_up_cnt--;
            if (general1.pdata.cont_up_cnt == 0) general1.pdata.cont_up = false;
        }
        if (general1.pdata.cont_down_cnt > 0)
        {
            general1.pdata.cont_down_cnt--;
            if (general1.pdata.cont_down_cnt == 0) general1.pdata.cont_down = false;
        }

        //タッチしている指の本数
        if (Input.touchCount > 0)
        {
            // touch_pos_now is a five-tick history of the first finger in world space, newest at
            // index 0; shifting before the write makes index 4 the position four ticks ago.
            general1.pdata.touch_pos_now[4] = general1.pdata.touch_pos_now[3];
            general1.pdata.touch_pos_now[3] = general1.pdata.touch_pos_now[2];
            general1.pdata.touch_pos_now[2] = general1.pdata.touch_pos_now[1];
            general1.pdata.touch_pos_now[1] = general1.pdata.touch_pos_now[0];

            general1.pdata.touch_alot = Input.touchCount;
            general1.pdata.touch_pos_now[0] = Camera.main.ScreenToWorldPoint(Input.touches[0].position);

            //指の状態を検出する
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                // A new touch sets the analog origin and fills the whole history with the same
                // point, so swipe distances start at zero.
                general1.pdata.touch_pos_analog_origin = general1.pdata.touch_pos_now[0];
                //画面に触れた瞬間、座標を埋める
                for (int i = 0; i < 5; i++) general1.pdata.touch_pos_now[i] = general1.pdata.touch_pos_now[0];
            }
            //指が離れた　離した位置は残す（離した後の慣性はスワイプの速さで作る）
            if (Input.touches[0].phase == TouchPhase.Ended)
            {
                return;
            }

        }
        else
        {
            if (general1.pdata.touch_alot != 0)
            {
                general1.pdata.touch_alot = 0;

                //アナログ入力リターン時の慣性情報を作る
                general1.pdata.analog_release_frame = (int)(40f * Mathf.Abs(general1.pdata.touch_pos_now[0].x - general1.pdata.touch_pos_now[3].x) / 60f);
                // Inertia length comes from the x moved over the last three ticks: 30 units gives
                // 40*30/60 = 20 ticks, and 90 units gives 60, capped to 40.
                if (general1.pdata.analog_release_frame > 40) general1.pdata.analog_release_frame = 40; //制限
                // Values beyond ±0.1 snap to full ±1 for the inertia; smaller ones are kept. The
                // same tick already decrements the counter below, and when it reaches 0 the analog
                // value becomes 0.
                if (general1.pdata.cont_lr_analog > 0.1f) general1.pdata.cont_lr_analog = 1;
                if (general1.pdata.cont_lr_analog < -0.1f) general1.pdata.cont_lr_analog = -1;

                //タッチ情報を消去
                touch_reset();
            }
            //タッチしていない場合アナログ情報を減衰
            if (general1.pdata.analog_release_frame > 0) general1.pdata.analog_release_frame --;
            else general1.pdata.cont_lr_analog =0; 
            return;
        }

        //アナログ情報構築
        const float SWITCH_RANGE = 40f;//左右の切り替わり範囲
        const float SPEED_UP_KEISU = 100f;//スピード乗数

        //左右
        float now = general1.pdata.touch_pos_now[0].x;
        float origin = general1.pdata.touch_pos_analog_origin.x;

        //仮想コントローラデータ_press
        if (now < origin - SWITCH_RANGE) general1.pdata.cont_lr = -1;
        if (now > origin + SWITCH_RANGE) general1.pdata.cont_lr = 1;

        float distance = (general1.pdata.touch_pos_now[0].x - general1.pdata.touch_pos_analog_origin.x) / SWITCH_RANGE / 2f;

        //左右入力とキャラクターの進行方向とが異なる場合はブレーキ減で計算
        float direction = (general1.pdata.touch_pos_now[0].x - general1.pdata.ch_pos.x) / SPEED_UP_KEISU;
        // distance is the offset from the origin with 80 units as 1.0; direction is the finger's x
        // relative to the character per 100 units. Opposite signs give a fixed 0.3 gain.
        if (distance * direction < 0)
        {
            general1.pdata.cont_lr_analog = distance * 0.3f;
        }
        else
        {
            // Example: an offset of 80 gives distance 1; a finger 200 units right of the character
            // gives direction 2, so 1*2*0.55 = 1.1, clamped below.
            general1.pdata.cont_lr_analog = distance * Mathf.Abs(direction) * 0.55f;
        }
        //100%以上にならないようにする
        if (general1.pdata.cont_lr_analog > 1)
        {
            // Clamping also moves the origin 120 units behind the finger, so backing off lowers
            // the value at once: the next tick's distance starts at 120/80 = 1.5 and falls as the
            // finger returns.
            general1.pdata.cont_lr_analog = 1;
            general1.pdata.touch_pos_analog_origin = new Vector2(general1.pdata.touch_pos_now[0].x - SWITCH_RANGE * 3, general1.pdata.touch_pos_now[0].y);

        }
        if (general1.pdata.cont_lr_analog < -1)
        {
            general1.pdata.cont_lr_analog = -1;
            general1.pdata.touch_pos_analog_origin = new Vector2(general1.pdata.touch_pos_now[0].x + SWITCH_RANGE * 3, general1.pdata.touch_pos_now[0].y);
        }

        // Up needs the finger more than 32 units higher than four ticks ago while within 32 units
        // of the origin in x; the flag then lasts 10 ticks. Down mirrors this.
        const float SWITCH_RANGE_UD = 32f;//上下の切り替わり範囲

        //UP
        if (general1.pdata.touch_pos_now[0].y > (general1.pdata.touch_pos_now[4].y + SWITCH_RANGE_UD) && now > origin - SWITCH_RANGE_UD && now < origin + SWITCH_RANGE_UD)
        {
            general1.pdata.cont_up = true;
            general1.pdata.cont_up_cnt = 10;
        }
        //DOWN
        if (general1.pdata.touch_pos_now[0].y < (general1.pdata.touch_pos_now[4].y - SWITCH_RANGE_UD) && now > origin - SWITCH_RANGE_UD && now < origin + SWITCH_RANGE_UD)
        {
            general1.pdata.cont_down = true;
            general1.pdata.cont_down_cnt = 10;
        }

    }

    /// <summary>
    /// 画面オーバーレイのロジック
    /// </summary>
    private void fade_routine()
    {
        // Fading in adds 0.02 per Update, so full cover takes 50 calls; fading out subtracts 0.01,
        // taking 100 calls.
        if (general1.pdata.flg_fade == true)
        {
            if (general1.pdata.fade_alpha < 1f)
            {
                //alpha値を加算
                general1.pdata.fade_alpha += 0.02f;
                mask_fade.SetActive(true);
                mask_fade.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, general1.pdata.fade_alpha);

            }
            else
            {
                general1.pdata.fade_alpha = 1f;
                mask_fade.SetActive(true);
                mask_fade.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1f);
            }
        }
        else
        {
            if (general1.pdata.fade_alpha > 0f)
            {
                //alpha値を減算
                general1.pdata.fade_alpha -= 0.01f;
                mask_fade.SetActive(true);
                mask_fade.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, general1.pdata.fade_alpha);
            }
            else
            {
                general1.pdata.fade_alpha = 0f;
                mask_fade.SetActive(false);
            }
        }
    }
}
