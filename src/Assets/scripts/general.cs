/*
 * Keeps the game-wide state (pdata, save1), character and score tables, and the PlayerPrefs save
 * data, and supplies small math, easing, localisation and sprite helpers. Awake fills the bonus
 * tables, loads the save data and starts the ads service. data_load and data_save use the same
 * keys and array sizes, so a value written by one is read back by the other. Numbers are drawn as
 * digit sprites on child objects named digit0, digit1 and so on; these are made on first use and
 * reused afterwards. A finished ad unlocks the currently selected character in memory and asks the
 * title menu to refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

// キャラクターごとのパラメータ
public struct character_param
{
    public string pf_name;      // プレイヤーのプレハブ
    public bool flip_disp;      // 左右の向きをスケールの反転で表示する
    public bool short_turn;     // ショートジャンプで回転する
    public float accel;         // 左右入力の加速
    public float decay_x;       // 横方向の減衰
    public float gravity;       // 重力
    public float max_speed;     // 最大速度
    public float hit_dy;        // 当たり判定の中心　位置からの下方向の距離
    public float radius;        // 当たり判定の半径
    public float eff_scale;     // 着水エフェクトの大きさ
    public float whale_upy;     // クジラの潮で受ける上向きの力
    public se_name se1, se2;    // ボイス
}

// ゲーム全体で共有するデータ、設定、テーブル、計算、テキスト、セーブ
public class general : MonoBehaviour
{
    public readonly int FRAMERATE = 60;
    public readonly float CAMERA_HEIGHT = 568f;    // 画面の高さの半分（640x1136のレイアウト）
    public readonly float SC_WIDTH = 640f;         // 画面の幅
    public readonly int DIVISON = 30;              // 波を構成する列の数
    public readonly float WAVE_DX = 24f;           // 列の間隔
    /// <summary>
    /// 30 columns × 24 = 720, wider than the 640-pixel screen.
    /// </summary>
    public float WAVE_WIDTH => DIVISON * WAVE_DX;  // 波の幅　画面より広い
    public readonly float PLAYER_LIMITX = 280f;    // プレイヤーの左右の移動範囲
    public readonly float ENEMY_LIMIT_X = 0.1f;    // 波の端からこの割合を過ぎると敵に当たる
    public readonly float AZARASHI_MOVE_LIMIT = 0.2f; // あざらしが波の端からこの割合まで移動する
    public readonly string THIS_APP_VERSION = "1.0.0";

    public Vector3 score_disp_pos = new Vector3(0, 488f, -10f);
    public Vector3 combo_disp_pos = new Vector3(216f, 400f, -10f);
    public Vector3 panel_quit_pos = new Vector3(0, 480f, 0);

    public playdata pdata;
    public save_data save1;

    public bool input_on = true;

    // キャラクター　cha1..cha5
    public character_param[] ch_param = new character_param[]
    {
        new character_param { pf_name = "pf_player1", flip_disp = true,  short_turn = true,  accel = 0.80f, decay_x = 0.990f, gravity = 0.30f, max_speed = 16f, hit_dy = 24f, radius = 24f, eff_scale = 1.0f, whale_upy = 1.2f, se1 = se_name.VOICE_MAN1,  se2 = se_name.VOICE_MAN2 },
        new character_param { pf_name = "pf_player2", flip_disp = true,  short_turn = true,  accel = 0.85f, decay_x = 0.990f, gravity = 0.28f, max_speed = 15f, hit_dy = 24f, radius = 22f, eff_scale = 0.9f, whale_upy = 1.3f, se1 = se_name.VOICE_WOM1,  se2 = se_name.VOICE_WOM2 },
        new character_param { pf_name = "pf_player3", flip_disp = true,  short_turn = false, accel = 0.75f, decay_x = 0.992f, gravity = 0.26f, max_speed = 16f, hit_dy = 20f, radius = 26f, eff_scale = 0.8f, whale_upy = 1.4f, se1 = se_name.VOICE_FROG1, se2 = se_name.VOICE_FROG2 },
        new character_param { pf_name = "pf_player4", flip_disp = false, short_turn = false, accel = 0.80f, decay_x = 0.990f, gravity = 0.32f, max_speed = 17f, hit_dy = 28f, radius = 28f, eff_scale = 1.2f, whale_upy = 1.1f, se1 = se_name.VOICE_ASA1,  se2 = se_name.VOICE_ASA2 },
        new character_param { pf_name = "pf_player5", flip_disp = false, short_turn = true,  accel = 0.90f, decay_x = 0.988f, gravity = 0.28f, max_speed = 15f, hit_dy = 20f, radius = 20f, eff_scale = 0.8f, whale_upy = 1.3f, se1 = se_name.CAT1,        se2 = se_name.CAT2 },
    };

    // コンボ数、魂のストック数に応じたボーナス
    public int[] combo_score = new int[201];
    /// <summary>
    /// Filled in Awake: index 4 gives 20, twice combo_score's 10 for the same count.
    /// </summary>
    public int[] firecombo_score = new int[100];

    // メダル（銅、銀、金）に必要な得点　ステージごと
    readonly int[,] medal_score = { { 20, 50, 100 }, { 30, 80, 160 }, { 40, 100, 200 }, { 40, 100, 200 } };

    const string ADS_GAME_ID = "ukiyowave";
    const string ADS_PLACEMENT = "rewardedVideo";
    const float NUMBER_DX = 40f;   // 数字の間隔

    void Awake()
    {
        pdata.score = new int[50];
        pdata.touch_pos_now = new Vector2[5];
        pdata.iap_price1 = "";

        // Triangular numbers: combo 4 gives 4·5/2 = 10, and combo 0 gives 0.
        for (int i = 0; i < combo_score.Length; i++) combo_score[i] = i * (i + 1) / 2;
        for (int i = 0; i < firecombo_score.Length; i++) firecombo_score[i] = i * (i + 1);

        // data_save indexes the arrays that data_load creates, so it must not run before this
        // load.
        data_load();
        Advertisement.Initialize(ADS_GAME_ID, false);
    }

    // ----------------------------------------------------------
    // セーブ、ロード
    // ----------------------------------------------------------
    void data_load()
    {
        // These defaults apply when a key has never been saved, for example on the first run.
        save1.volume_se = PlayerPrefs.GetInt("volume_se", 3);
        save1.volume_bgm = PlayerPrefs.GetInt("volume_bgm", 3);
        save1.character = PlayerPrefs.GetInt("character", 0);
        save1.menu_pic = PlayerPrefs.GetInt("menu_pic", 4);
        // Rebuilt on every load with four entries each, read from the keys "hiscore0" to
        // "hiscore3" and so on.
        save1.hiscore = new int[4];
        save1.play_count = new int[4];
        save1.check_howto = new bool[4];
        save1.character_open = new bool[5];
        for (int i = 0; i < 4; i++)
        {
            save1.hiscore[i] = PlayerPrefs.GetInt("hiscore" + i, 0);
            save1.play_count[i] = PlayerPrefs.GetInt("play_count" + i, 0);
            // PlayerPrefs stores no bool, so flags are kept as 1 or 0; any stored value other than
            // 1 reads as false.
            save1.check_howto[i] = PlayerPrefs.GetInt("check_howto" + i, 0) == 1;
        }
        for (int i = 0; i < 5; i++) save1.character_open[i] = PlayerPrefs.GetInt("character_open" + i, 0) == 1;
        save1.fullversion = PlayerPrefs.GetInt("fullversion", 0) == 1;
        save1.review_dialog = PlayerPrefs.GetInt("review_dialog", 0) == 1;
    }

    /// <summary>
    /// Key names must match data_load exactly, or saved values will not load again.
    /// PlayerPrefs.Save writes them to storage at once.
    /// </summary>
    public void data_save()
    {
        PlayerPrefs.SetInt("volume_se", save1.volume_se);
        PlayerPrefs.SetInt("volume_bgm", save1.volume_bgm);
        PlayerPrefs.SetInt("character", save1.character);
        PlayerPrefs.SetInt("menu_pic", save1.menu_pic);
        for (int i = 0; i < 4; i++)
        {
            PlayerPrefs.SetInt("hiscore" + i, save1.hiscore[i]);
            PlayerPrefs.SetInt("play_count" + i, save1.play_count[i]);
            PlayerPrefs.SetInt("check_howto" + i, save1.check_howto[i] ? 1 : 0);
        }
        for (int i = 0; i < 5; i++) PlayerPrefs.SetInt("character_open" + i, save1.character_open[i] ? 1 : 0);
        PlayerPrefs.SetInt("fullversion", save1.fullversion ? 1 : 0);
        PlayerPrefs.SetInt("review_dialog", save1.review_dialog ? 1 : 0);
        PlayerPrefs.Save();
    }

    // 購入の効果：全てのロックを解除して保存
    public void set_fullversion()
    {
        save1.fullversion = true;
        // Saved immediately, so the purchase does not depend on a later data_save call.
        data_save();
        pdata.title_menu_renew = true;
    }

    public void input_enable(bool on)
    {
        input_on = on;
    }

    // ----------------------------------------------------------
    // 広告　見終わったら表示中のキャラクターを1プレイだけ使えるようにする
    // ----------------------------------------------------------
    public void show_unity_ads()
    {
        // If the placement is not ready, nothing is shown, no callback runs and nothing is
        // unlocked.
        if (!Advertisement.IsReady(ADS_PLACEMENT))
        {
            Debug.Log("広告の準備ができていない");
            return;
        }
        Advertisement.Show(ADS_PLACEMENT, new ShowOptions { resultCallback = ads_result });
    }

    void ads_result(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Only character_open changes here. It is not written to PlayerPrefs unless
                // data_save runs afterwards.
                save1.character_open[save1.character] = true;
                pdata.title_menu_renew = true;
                break;
            case ShowResult.Skipped: Debug.Log("広告がスキップされた"); break;
            case ShowResult.Failed: Debug.Log("広告の表示に失敗"); break;
        }
    }

    // ----------------------------------------------------------
    // 計算
    // ----------------------------------------------------------
    public Vector3 midpos(Vector3 from, Vector3 to, float rate)
    {
        // rate is not clamped: 0 gives from, 1 gives to, 0.5 gives the midpoint, and values
        // outside 0–1 extrapolate.
        return from + (to - from) * rate;
    }

    public float ease_liner(float from, float to, float t)
    {
        return from + (to - from) * t;
    }

    public float ease_in_cubic(float from, float to, float t)
    {
        // Starts slowly: t 0.5 covers 0.125 of the distance.
        return from + (to - from) * t * t * t;
    }

    public float ease_out_cubic(float from, float to, float t)
    {
        // Shifting t to t − 1 mirrors the cubic, so it starts fast: t 0.5 becomes −0.5, and −0.125
        // + 1 gives 0.875 of the distance.
        t -= 1f;
        return from + (to - from) * (t * t * t + 1f);
    }

    public float dot_product(Vector2 a, Vector2 b)
    {
        return a.x * b.x + a.y * b.y;
    }

    // ベクトルvの、単位ベクトルn方向の成分
    public Vector2 vec_component_vec(Vector2 v, Vector2 n)
    {
        // n must have length 1, or the result is scaled by n's squared length. For example, v
        // (3,4) with n (1,0) gives (3,0).
        return dot_product(v, n) * n;
    }

    public float distance_vertex(Vector2 a, Vector2 b)
    {
        return (a - b).magnitude;
    }

    public Vector2 point_between(Vector2 a, Vector2 b, float h)
    {
        return a + (b - a) * h;
    }

    // 点pから線分abに下ろした垂線の足の位置　a:0 b:1
    public float posh_dot_and_line(Vector2 p, Vector2 a, Vector2 b)
    {
        Vector2 ab = b - a;
        float len2 = dot_product(ab, ab);
        // A zero-length segment returns 0, which is point a, and avoids dividing by zero.
        if (len2 == 0f) return 0f;
        // The result is not clamped: below 0 is before a, above 1 is past b. For example, p (5,5),
        // a (0,0), b (10,0): 50 / 100 gives 0.5.
        return dot_product(p - a, ab) / len2;
    }

    // 点pが線分abのどちら側にあるか　aからbを見て左（上）が正
    public float sign_dot_and_line(Vector2 p, Vector2 a, Vector2 b)
    {
        // This is the 2D cross product, 0 when p lies on the line through a and b. For example, a
        // (0,0), b (1,0), p (0,1) gives 1·1 − 0·0 = 1, positive, on the left.
        return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
    }

    // ----------------------------------------------------------
    // テキスト　システムの言語で選ぶ　それ以外は英語
    // ----------------------------------------------------------
    public string string_localize(string ja, string en, string zh_hant, string zh_hans, string ko, string fr)
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese: return ja;
            case SystemLanguage.ChineseTraditional: return zh_hant;
            // Plain Chinese is treated the same as Simplified Chinese.
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified: return zh_hans;
            case SystemLanguage.Korean: return ko;
            case SystemLanguage.French: return fr;
            default: return en;
        }
    }

    // ----------------------------------------------------------
    // スプライト
    // ----------------------------------------------------------
    public Sprite sprite_menu(int sheet, string sprite_name)
    {
        // Loads from Resources at "image/menu{sheet}/{name}"; Resources.Load returns null when no
        // such sprite exists.
        return Resources.Load<Sprite>("image/menu" + sheet + "/" + sprite_name);
    }

    // 得点で取れるメダル　一番下に届かなければなし
    public Sprite your_medal(stagename stage, int score)
    {
        // Checks from the top threshold down, so the best medal reached wins. For example, row 0
        // with score 60 fails 100, passes 50 and gives "medal2"; a score below 20 gives null.
        for (int i = 2; i >= 0; i--)
        {
            if (score >= medal_score[(int)stage, i]) return sprite_menu(1, "medal" + (i + 1));
        }
        return null;
    }

    // 数字をスプライトで表示する　pf_number（SpriteRenderer）　flag:中央揃え
    public void set_pf_number(int num, bool with_sign, GameObject obj, Color color, bool flag)
    {
        // num 12 with a sign becomes "+12", three digits using the sprites num_plus, num_1 and
        // num_2.
        string txt = (with_sign ? "+" : "") + num;
        for (int i = 0; i < txt.Length; i++)
        {
            SpriteRenderer render = number_digit<SpriteRenderer>(obj, i, txt.Length, flag);
            render.sprite = sprite_menu(1, "num_" + (txt[i] == '+' ? "plus" : txt[i].ToString()));
            render.color = color;
        }
        // Hides digit children from index txt.Length upward, so a shorter number leaves no old
        // digits showing.
        number_digit_hide(obj, txt.Length);
    }

    // 数字をUIのImageで表示する　pf_number_ui
    public void set_pf_number_ui(int num, GameObject obj, Color color, bool flag)
    {
        // Unlike set_pf_number, there is no sign option; the layout and hiding work the same way.
        string txt = num.ToString();
        for (int i = 0; i < txt.Length; i++)
        {
            Image img = number_digit<Image>(obj, i, txt.Length, flag);
            img.sprite = sprite_menu(1, "num_" + txt[i]);
            img.color = color;
        }
        number_digit_hide(obj, txt.Length);
    }

    // 桁ごとの子オブジェクト　なければ表示のコンポーネントごと作る
    T number_digit<T>(GameObject obj, int i, int length, bool center) where T : Component
    {
        Transform t = obj.transform.Find("digit" + i);
        if (t == null)
        {
            // A new digit gets component T. An existing digitN child is reused, and
            // GetComponent<T> finds the component it already has.
            t = new GameObject("digit" + i).AddComponent<T>().transform;
            t.SetParent(obj.transform);
        }
        // When centred, 3 digits start at x0 = −2·40/2 = −40, giving −40, 0 and 40; otherwise they
        // sit at 0, 40 and 80.
        float x0 = center ? -(length - 1) * NUMBER_DX / 2f : 0f;
        t.localPosition = new Vector3(x0 + i * NUMBER_DX, 0, 0);
        t.gameObject.SetActive(true);
        return t.GetComponent<T>();
    }

    void number_digit_hide(GameObject obj, int from)
    {
        // Stops at the first missing index, so the digit children must be numbered without gaps,
        // as number_digit creates them.
        for (Transform t = obj.transform.Find("digit" + from); t != null; t = obj.transform.Find("digit" + ++from))
        {
            t.gameObject.SetActive(false);
        }
    }
}
