/*
 * Holds the plain data shared across the game: playdata keeps the mutable state of a run,
 * save_data the persisted settings and records, and wave_info and npc_info describe one wave or
 * one NPC. The enums name stages, modes, player states, sounds, score slots and spawn sets.
 * playdata and save_data are structs holding arrays, so copying one copies the array references
 * and both copies then write the same elements. Those array fields stay null until some code
 * allocates them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

// レイアウトタイプ　ダイアログボックスの表示形式を決める
public enum layout_type
{
    /// <summary>
    /// NORMAL and VERTICAL are the only two layouts; playdata.layout1 holds the default one.
    /// </summary>
    NORMAL, VERTICAL
}

// プレイヤー　プレイ中の可変データが入る

public struct playdata
{
    public layout_type layout1;     // ダイアログボックスのレイアウトタイプ　デフォルト


    /// <summary>
    /// mode_now and mode_next can differ, so a requested mode change can be held until it takes
    /// effect.
    /// </summary>
    public playmode mode_now;       // 現在のモード
    public playmode mode_next;      // 次のモード
    public stagename stage;         // ステージ

    // フレームカウント
    public int cnt;
    public int cnt_sc_start; // スタート地点からのフレームカウント

    // プレイヤー位置速度
    public Vector3 ch_pos;
    public Vector3 ch_spd;

    /// <summary>
    /// These copies let a move be worked out on a candidate position and speed before ch_pos and
    /// ch_spd are written.
    /// </summary>
    public Vector3 ch_pos_sub;  // 移動に使う仮のプレイヤー位置
    public Vector3 ch_spd_sub;  // 移動に使う仮のプレイヤー速度

    // プレイヤー向き
    public float ch_flip;
    public float ch_angle;

    public int ride_num; //プレイヤーが乗っている波のnum

    public int ride_num_last; //プレイヤーが乗っている波のnum

    // プレイヤーがヒットしたとき、波面の最終接触位置
    public Vector3 ch_hit_pos;

    // プレイヤーが波に着水したときに、波音の待ち時間を出しておき順番に再生する
    public int wave_sound_wait;

    // プレイヤーが飛んでいるかどうか　飛行アニメーションのため
    public bool ch_live;

    // アニメーションが中断されることへの対応用カウンター
    public int oneshot_animation_cnt;

    public bool whale_water_hit;

    // プレイヤーが鯨にジャンプしたままで、ファンをつかんだ時の処理
    public int fan_get_count_in_jump;

    // 連続ジャンプ不正条件　タッチしたまま指を離さずもう一度ジャンプを繰り返すと　絶対に蝙蝠傘で下降しない
    public int touch_ban_frame;


    // タッチしている指の本数
    public int touch_alot;
    /// <summary>
    /// Null in a default playdata; it must be allocated before a touch position is stored in it.
    /// </summary>
    public Vector2[] touch_pos_now;

    // アナログパッドタッチした時の指の位置
    public Vector2 touch_pos_analog_origin;

    //　着地後にコントローラーをグレーにし始めるまで
    public int analog_release_frame;

    public int player_flip_diplay_frame;

    // プレイヤーの動きを決めるコントロール情報
    // 左右を押したかどうか
    public int cont_lr;

    // 左右入力アナログ式；左右を入力した時間　押してから離すと　初速から始まる
    public float cont_lr_analog;

    // 上を押したかどうか
    public bool cont_up;

    // 上を押した時間を　save
    public int cont_up_cnt;

    // 下を押したかどうか
    public bool cont_down;

    // 下を押した時間
    public int cont_down_cnt;

    // プレイヤーの姿勢　向き回転状態　スタート　登場前　波の上　ジャンプ上昇　ジャンプ上昇から下降　下降　エンドレス
    public player_status pstatus;


    // スコア pointer　添字は score_genre　19まで
        public int[] score;

    // 新記録の時にこのフラグがon
    public bool flg_new_record;

    // エンドレスモード時のファンと傘の合計
    public int fan_endless_point;
    public int wing_endless_point;

    // ポーズ中TRUE
    public bool flg_pause;

    // フェードイン、フェードアウトのタイミング　アニメーション制御に利用
    public bool flg_fade;
    public float fade_alpha;

    // プレイヤーの水滴の色；反射する色
    public Color splash_color;

    public bool during_tutorial;

    public bool enable_short_jump;

    public Color menu_back_color;

    // コンボ管理
    // コンボが成立しているかどうか
    public bool enable_combo;
    // コンボの数
    public int combo_count;
    // コンボが途切れるまでのフレーム
    public int combo_frame;
    // コンボ演出のためにコンボの倍率を表示するフラグを
    public bool disp_combo_point;

    // 取った鬼火の数（魂のストック）
    public int fire_stock; // 0-99

    // waveオブジェクト
    public GameObject wave_dummy_obj;

    public string iap_price1;

    //  リニューアルオープンの動きを禁止
    public bool title_menu_renew;

}

// プレイのステータス
public enum player_status
{
    /// <summary>
    /// Lists the pose stages of one run, from NONE and START through riding, jumping and falling to
    /// RESULT, ADS and FADEOUT.
    /// </summary>
    NONE, START, ONWAVE, JUMPUP_EFF_ON, JUMPUP_EFF_OFF, JUMP_SHORT, AIRDOWN, RESULT, ADS, FADEOUT
}

// プレイヤーの動きのモードを表示　複雑に動き制御するため
public enum playmode
{
    NONE, TITLE, PLAY1
}

// るび元画像のデータ
public struct ruby_data
{
    public int num1;
    public int num2;
    public string txt;
}

// サウンドネームs
public enum se_name
{
    DUMMY,
    HOWTO,
    BTN2, BTN3, BTN4,
    WING, CHANGE, COIN, WAVE1, WAVE2, VOICE_MAN1,
    BONUS, WAVE3, FISH1, WHALE, CHIDORI, BONUS1, BONUS2, BONUS3, VOICE_WOM1, VOICE_FROG1,
    TSURU, AZARASHI, VOICE_ASA1, RAINBOW, HEIKE1,
    UMIBOUZU, HEIKE2, ARROW, KAMINARI, OIWA, ROCKHIT, YOICHI, WIND, BOMB, WATER_DOBON, LOCK, SETTIG_MUSIC, CAT1, CAT2,
    VOICE_MAN2, VOICE_WOM2, VOICE_FROG2, VOICE_ASA2
}

// セーブデータ
public struct save_data
{
    public int volume_se;      // SEのボリューム
    public int volume_bgm;     // BGMのボリューム

    public int character;   // プレイキャラクター
    public int menu_pic;    // メニューカバー

    /// <summary>
    /// These four arrays are null in a default save_data and must be sized before use; per the
    /// comments, play_count, check_howto and character_open hold one slot for each playable
    /// character.
    /// </summary>
    public int[] hiscore;   // ハイスコア保存
    public int[] play_count; //　それぞれのキャラのプレイ回数
    public bool[] check_howto; // それぞれのキャラの遊び方チェックフラグ
    public bool[] character_open; // それぞれキャラが使えるかどうかのフラグ

    public bool fullversion;        // 有料版ゲット
    public bool review_dialog; 

}

// スコアpointer
public enum score_genre
{
    /// <summary>
    /// Twenty members, 0 to 19, matching the range given for playdata.score; inserting a member
    /// moves every later slot in that array.
    /// </summary>
    SCORE_TOTAL, COUNT_WAVE, COUNT_FISH, COUNT_FAN, COUNT_CHIDORI, COUNT_AZARASHI, COUNT_OCT_FISH, COUNT_FISHFLYING, COUNT_HAT, COUNT_ROCK, COUNT_WING, COUNT_HEIKE, COUNT_UMIBOUZUFIRE, COUNT_ARROW, COUNT_KAMINARI, COUNT_OIWA, COUNT_YOICHI, COUNT_WOMAN, COUNT_COMBOMAX, COUNT_BONUSMAX
}

// ステージ名
public enum stagename
{
    kanagawa,
    moonlight,
    redfuji,
    night
}

// タイトルモード
public enum titlemode
{
    NONE, TITLE, HOWTO1, HOWTO2, HOWTO3, HOWTO4, HOWTO_CONT1, HOWTO_CONT2, GO_TO_PLAY
}

// 波のデータ		
public struct wave_info
{
    /// <summary>
    /// wave_draw1 has a field of the same name, wnum; it sets the starting phase of a wave there.
    /// </summary>
    public int num;     // ０または１固有のnum 2コペアの同じ波はペアになった。神奈川、赤富士、月提灯Aでは2コだけ、月提灯Bだけ波のレベル毎に４コ4枚floatで行う
    public int type;    // ０または１
    public bool active;
    /// <summary>
    /// wave_draw1 tests its own flip1 against exactly 1.0, which mirrors the surface data and picks
    /// the moonlight materials.
    /// </summary>
    public float flip; // 左に行く波は1　		
    public float wpos; // スクロールに使う壁紙検知位置Ｙ座標
    public float base_y;
    public GameObject waveobj; // 各波オブジェクト
}


// enemyの出現パターン

public enum npcset
{
    NONE, FISHx1, FISHx3, FISH_FLYING, OCTOPUS,
    FAN_ENDLESS, FANx3, 
    OIWAx3,
    WHALE, WHALE_STOP, ROCK_DOUBLE, BOAT_MAN, AZARASHI, HEIKEx3, HEIKE_WOMANx2, HEIKE_WOMANx5, UMIBOUZU, 
    FIRE_ENDLESS,
    YOICHI, WING
}

// npcのデータ
public struct npc_info
{
    public npctype type;
    public int cnt;
    public bool hiton;
    public int wave_array_num;
    public int wnum;
    public int point;
    public int prm1;
    public int prm2;
    public int parent_npc;
    public float flip;
    public float dx;
    public float dy;
    public Vector2 spd;
    public GameObject obj;
    /// <summary>
    /// Null until filled; the number of extra objects each NPC type needs is set outside these
    /// types.
    /// </summary>
    public GameObject[] obj_sub;
}
