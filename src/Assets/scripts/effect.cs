using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public enum efftype
{
    NONE, SPLASH1, SPLASH_BOARD, SPLASH_JUMP1, SPLASH_JUMP2, SPLASH_EXP, SPLASH_CHAKUSUI, SPLASH_WHALE1, SPLASH_WHALE2, SPLASH_WHALE3, SPLASH_ROCK1, SPLASH_ROCK2, SPLASH_FISH,
    SHINE_S1, SHINE_S2, SHINE_S3, SHINE_COIN, WING, FISH1_GET, COIN_GET, FIRE_GET, FIRE_MINI, FIRE_UMIBOUZU_DEATH, POINT_PLAY, POINT_COMBO, POINT_RESULT, COMBO_NUMBER, CHIDORI, TSURU, ARROW, KAMINARI, BOAT_HAT0, BOAT_HAT1, BOAT_HAT2, ROCK_HIT, FAN_DARK, OIWA_BREAK, OIWA_DEBRIS, TUTORIAL_LOWER_LIMIT, CLOUD1, CLOUD2, SMOKE, MENU_CLOUD, COMPLETE, DEBUG_DOT
}

// エフェクト構造体
public struct effect
{
    public efftype type;
    public int cnt;
    public float time;
    public float flip;
    public float scale;
    public float angle;
    public Vector3 pos;
    public Vector2 speed;
    public int prm1;
    public GameObject obj;
    public SpriteRenderer render;
    public Transform transf;
    public int parent_gameobject_id;
}
