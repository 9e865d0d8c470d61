/*
 * Builds and animates one wave as a procedural mesh made of five rows of PMAX vertices, stepped at
 * the fixed rate general1.FRAMERATE. Awake allocates the buffers, then init_wave sets the fixed
 * UVs, the triangle indices and one splash sprite per column. start_wave picks the material and
 * resets the surface and the phase. Each step, framework rebuilds the vertices according to type;
 * type 0 also animates the crest splash sprites and spawns droplet effects through anim_cont.
 * Every step ends with surface_data_make copying the top row into surface. end_wave hides the
 * splash sprites and prepare4destroy destroys them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// 揺れる波面

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]

/*************************************/

public class wave_draw1 : MonoBehaviour
{

    /// <summary>
    /// Awake replaces any value set here with a new empty child; framework moves it to base_y each
    /// step, and it is passed to effect_set with droplet positions that have base_y subtracted.
    /// </summary>
    public GameObject dummy_obj;// ゲーム上にはdummy_objで生成するオブジェクトを置いておく
    public GameObject dummy_obj_non_flip;

    /// <summary>
    /// Row r, column i is stored at i + r*PMAX; row 0 is the crest line and row 4 the flat
    /// baseline.
    /// </summary>
    private Vector3[] vec_data; // 揺れる波面の座標
    private Vector2[] uv_data;
    /// <summary>
    /// Holds 24 indices for each strip between neighbouring columns: four quads per strip, each
    /// split into two triangles.
    /// </summary>
    private int[] tri_data;     // 波面を構成する四角形のデータ。３角形2ポリゴン
    private GameObject self_obj;

    /// <summary>
    /// These arrays are indexed by column 0..PMAX-1 and hold each column's splash sprite and its
    /// sprite index, rotation, alpha, x drift and on flag.
    /// </summary>
    private GameObject[] sp_splash;
    private general general1;
    private anim_cont anim_cont1;
    private int[] splash_pat;
    private float[] splash_rot;
    private float[] splash_alp;
    private float[] splash_dx;
    private bool[] splash_on;
    /// <summary>
    /// Height change of the crest row from column i-1 to column i, with 0 at column 0; a positive
    /// value counts as rising. Only make_mesh_type1 writes it, so it stays zero for type 1.
    /// </summary>
    private float[] wave_dy;

    //-------------------

    public Vector2[] surface;       // 浮き球監視用の座標データ
    /// <summary>
    /// 0 builds the tall crest with splashes and 1 the rolling wave; any other value leaves the
    /// mesh untouched while the counter still runs.
    /// </summary>
    public int type;
    public float base_y;
    public float wave_speed;
    public int wave_cycle;
    public bool splash_onoff;
    public float wave_min;
    public float wave_max;
    public float flip1;
    public int wnum;

    //-------------------

    private int PMAX; // 波を構成する列の数が入ります
    /// <summary>
    /// Frame counter that drives every sine phase; start_wave sets its starting value.
    /// </summary>
    private int cnt1;
    /// <summary>
    /// Holds the real time not yet spent on fixed steps.
    /// </summary>
    private float time1;
    /// <summary>
    /// Converts degrees to radians, since every phase here is worked out in degrees.
    /// </summary>
    private float RADIAN = 0.017453292f;

    /*************************************/

    // Use this for initialization
    void Awake()
    {
        self_obj = this.transform.gameObject;
        dummy_obj = new GameObject("empty_object");
        dummy_obj.transform.SetParent(this.transform);
        dummy_obj_non_flip = new GameObject("empty_object");
        dummy_obj_non_flip.transform.SetParent(this.transform);

        // Needs a scene object named main_controler carrying both general and anim_cont, and
        // general1 must be set before PMAX and the buffers can be sized.
        general1 = GameObject.Find("main_controler").GetComponent<general>();
        anim_cont1 = GameObject.Find("main_controler").GetComponent<anim_cont>();
        cnt1 = 0;
        PMAX = general1.DIVISON + 1;

        // 飛沫データの割当
        splash_onoff = true;
        sp_splash = new GameObject[PMAX];
        splash_pat = new int[PMAX];
        splash_rot = new float[PMAX];
        splash_alp = new float[PMAX];
        splash_on = new bool[PMAX];
        splash_dx = new float[PMAX];

        // With DIVISON = 2, PMAX is 3, so this gives 15 vertices and 48 triangle indices.
        vec_data = new Vector3[PMAX * 5];
        uv_data = new Vector2[PMAX * 5];
        tri_data = new int[24 * general1.DIVISON];

        // 浮き球対応用の水面データ
        surface = new Vector2[PMAX];
        wave_dy = new float[PMAX];

        // wave_data get

        init_wave();

    }

    /// <summary>
    /// Destroys the splash sprites, which init_wave created as separate instances.
    /// </summary>
    public void prepare4destroy()
    {
        for (int i = 0; i < PMAX; i++)
        {
            Destroy(sp_splash[i]);
        }
    }



    // Update is called once per frame
    void Update()
    {
        time1 += Time.deltaTime;
        // With a FRAMERATE of 60, a step is about 0.0167 s; a 0.04 s frame runs two steps and
        // carries about 0.0067 s over.
        if (time1 > 1.0f / general1.FRAMERATE)
        {
            framework();
            time1 -= 1.0f / general1.FRAMERATE;
        }

        // なんとかフレーム処理をしなければ・・・ 同じ処理をもう一度
        if (time1 > 1.0f / general1.FRAMERATE)
        {
            framework();
            time1 -= 1.0f / general1.FRAMERATE;
        }
    }


    private void framework()
    {
        // Counts up before any mesh math, so every phase moves on by one frame per step.
        cnt1++;
        switch (type)
        {
            case 0:
                // Both helpers follow base_y each step, so objects placed under them move with the
                // wave.
                dummy_obj.transform.localPosition = new Vector3(0f, base_y, 0);//　波ごとのスクロールデータを入れておく
                dummy_obj_non_flip.transform.localPosition = new Vector3(0f, base_y, 0);//　波ごとのスクロールデータを入れておく

                make_mesh_type1();
                make_splash_type1();
                // Runs after the mesh so that surface matches the vertices just built.
                surface_data_make();
                break;

            case 1:
                dummy_obj.transform.localPosition = new Vector3(0f, base_y, 0);//　波ごとのスクロールデータを入れておく
                dummy_obj_non_flip.transform.localPosition = new Vector3(0f, base_y, 0);//　波ごとのスクロールデータを入れておく
                make_mesh_type2();
                surface_data_make();
                break;

            default:
                break;

        }


    }


    public void start_wave()
    {

        // Kanagawa and redfuji load the same pair of materials; only moonlight also checks flip1.
        // A type other than 0 or 1 keeps its current material.
        switch (general1.pdata.stage)
        {
            case stagename.kanagawa:
                if (type == 0)
                {
                    this.GetComponent<MeshRenderer>().material = Resources.Load("material_fuji1") as Material;
                }
                if (type == 1)
                {
                    this.GetComponent<MeshRenderer>().material = Resources.Load("material_fuji2") as Material;
                }
                break;

            case stagename.moonlight:
                if (flip1 == 1f)
                {
                    if (type == 0)
                    {
                        GetComponent<MeshRenderer>().material = Resources.Load("material_moon1") as Material;
                    }
                    if (type == 1)
                    {
                        GetComponent<MeshRenderer>().material = Resources.Load("material_moon2") as Material;
                    }
                }
                else
                {
                    if (type == 0)
                    {
                        GetComponent<MeshRenderer>().material = Resources.Load("material_moon3") as Material;
                    }
                    if (type == 1)
                    {
                        GetComponent<MeshRenderer>().material = Resources.Load("material_moon4") as Material;
                    }
                }
                break;

            case stagename.redfuji:
                if (type == 0)
                {
                    this.GetComponent<MeshRenderer>().material = Resources.Load("material_fuji1") as Material;
                }
                if (type == 1)
                {
                    this.GetComponent<MeshRenderer>().material = Resources.Load("material_fuji2") as Material;
                }
                break;

            case stagename.night:
                if (type == 0)
                {
                    this.GetComponent<MeshRenderer>().material = Resources.Load("material_night1") as Material;
                }
                if (type == 1)
                {
                    this.GetComponent<MeshRenderer>().material = Resources.Load("material_night2") as Material;
                }
                break;

        }

        // Sends surface far below the play area until the first step rebuilds it.
        for (int i = 0; i < PMAX; i++)
        {
            surface[i] = new Vector2(0, -2000);
        }

        // Wave 0 starts at a fixed phase of 120; the others get a random one from 0 to 1023,
        // because the integer Random.Range excludes its upper bound, so they move out of step with
        // each other.
        if (wnum == 0)
        {
            cnt1 = 120;
        }
        else
        {
            cnt1 = UnityEngine.Random.Range(0, 1024);
        }
    }

    /// <summary>
    /// Only hides the splash sprites; the mesh and the counter stay as they are.
    /// </summary>
    public void end_wave()
    {
        for (int i = 0; i < PMAX; i++)
        {
            sp_splash[i].SetActive(false);
        }
    }


    private void init_wave()
    {

        // 座標ダミーデータの生成 g:ガイド；波のスタート地点を知らせるため
        for (int i = 0; i < PMAX; i++)
        {
            // 頂点座標
            vec_data[i] = new Vector3(0, 1000, 0);
            vec_data[i + 1 * PMAX] = new Vector3(0, 1000, 0);
            vec_data[i + 2 * PMAX] = new Vector3(0, 1000, 0);
            vec_data[i + 3 * PMAX] = new Vector3(0, 1000, 0);
            vec_data[i + 4 * PMAX] = new Vector3(0, 1000, 0);
        }

        //  テクスチャー座標も同じ
        for (int i = 0; i < PMAX; i++)
        {
            // U runs from 1 at column 0 down to 0 at the last column; with DIVISON = 4, column 1
            // gets u = 0.75. The five rows get v = 1, 0.6, 0.4, 0.2 and 0.
            float i_uv = 1.0f - i * 1.0f / general1.DIVISON;
            uv_data[i] = new Vector2(i_uv, 1f);
            uv_data[i + 1 * PMAX] = new Vector2(i_uv, 0.6f);
            uv_data[i + 2 * PMAX] = new Vector2(i_uv, 0.4f);
            uv_data[i + 3 * PMAX] = new Vector2(i_uv, 0.2f);
            uv_data[i + 4 * PMAX] = new Vector2(i_uv, 0.0f);
        }

        //  multi_flat
        for (int i = 0; i < PMAX - 1; i++)
        {
            // For column i the first quad uses i, i+1 on row 0 and i+PMAX+1, i+PMAX on row 1; with
            // PMAX = 3 and i = 0 that is triangles (0,1,4) and (0,4,3). Each later group of six
            // moves down one row.
            tri_data[i * 24] = i;
            tri_data[i * 24 + 1] = i + 1;
            tri_data[i * 24 + 2] = i + PMAX + 1;
            tri_data[i * 24 + 3] = i;
            tri_data[i * 24 + 4] = i + PMAX + 1;
            tri_data[i * 24 + 5] = i + PMAX;

            tri_data[i * 24 + 6] = i + PMAX;
            tri_data[i * 24 + 7] = i + PMAX + 1;
            tri_data[i * 24 + 8] = i + PMAX * 2 + 1;
            tri_data[i * 24 + 9] = i + PMAX;
            tri_data[i * 24 + 10] = i + PMAX * 2 + 1;
            tri_data[i * 24 + 11] = i + PMAX * 2;

            tri_data[i * 24 + 12] = i + PMAX * 2;
            tri_data[i * 24 + 13] = i + PMAX * 2 + 1;
            tri_data[i * 24 + 14] = i + PMAX * 3 + 1;
            tri_data[i * 24 + 15] = i + PMAX * 2;
            tri_data[i * 24 + 16] = i + PMAX * 3 + 1;
            tri_data[i * 24 + 17] = i + PMAX * 3;

            tri_data[i * 24 + 18] = i + PMAX * 3;
            tri_data[i * 24 + 19] = i + PMAX * 3 + 1;
            tri_data[i * 24 + 20] = i + PMAX * 4 + 1;
            tri_data[i * 24 + 21] = i + PMAX * 3;
            tri_data[i * 24 + 22] = i + PMAX * 4 + 1;
            tri_data[i * 24 + 23] = i + PMAX * 4;

        }


        //　飛沫sprite 初期設定　数は列の数分だけ必要
        for (int i = 0; i < PMAX; i++)
        {
            // One sprite per vertex column, parented to this wave and mirrored in x.
            sp_splash[i] = Instantiate(Resources.Load("pf_sprite") as GameObject);

            sp_splash[i].transform.localPosition = vec_data[i];
            sp_splash[i].transform.parent = self_obj.transform;

            sp_splash[i].transform.localScale = new Vector3(-1f, 1f, 1f);
            sp_splash[i].transform.localRotation = Quaternion.Euler(0, 0, 0);

            // The integer range 0..5 matches the six cases. Because init_wave runs in Awake, the
            // sprite set follows the stage set at that moment, and start_wave does not reload it.
            splash_pat[i] = UnityEngine.Random.Range(0, 6);
            splash_rot[i] = 0;
            splash_alp[i] = 0;
            splash_dx[i] = 0;
            splash_on[i] = false;

            if (general1.pdata.stage == stagename.kanagawa || general1.pdata.stage == stagename.moonlight || general1.pdata.stage == stagename.redfuji)
            {
                switch (splash_pat[i])
                {
                    case 0:
                        sp_splash[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/splash1");
                        break;
                    case 1:
                        sp_splash[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/splash2");
                        break;
                    case 2:
                        sp_splash[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/splash3");
                        break;
                    case 3:
                        sp_splash[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/splash4");
                        break;
                    case 4:
                        sp_splash[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/splash5");
                        break;
                    case 5:
                        sp_splash[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/splash6");
                        break;
                    default:
                        break;
                }
            }
            if (general1.pdata.stage == stagename.night)
            {
                switch (splash_pat[i])
                {
                    case 0:
                        sp_splash[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/splash11");
                        break;
                    case 1:
                        sp_splash[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/splash12");
                        break;
                    case 2:
                        sp_splash[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/splash13");
                        break;
                    case 3:
                        sp_splash[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/splash14");
                        break;
                    case 4:
                        sp_splash[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/splash15");
                        break;
                    case 5:
                        sp_splash[i].GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("image/splash16");
                        break;
                    default:
                        break;
                }
            }

        }

    }

    //----------------------
    private void make_mesh_type1()
    {
        // Amp swings between wave_min and wave_max over 600 steps (0.6 degrees a step); with min
        // 0.5 and max 1.0, da is 0.25 and amp runs from 0.5 to 1.0.
        float da = (wave_max - wave_min) * 0.5f;

        float amp = Mathf.Sin(cnt1 * RADIAN * 0.6f) * da + (wave_min + wave_max) * 0.5f;

        Mesh mesh = GetComponent<MeshFilter>().mesh;

        float dx, dy;

        // 山型の頂点座標データ
        for (int i = 0; i < PMAX; i++)
        {
            //中央を高く、端を低くする為の傾斜として使用
            float ang1 = Mathf.Sin((cnt1 * wave_speed + i * wave_cycle) * RADIAN - 0.3455752f);
            // Forces the sine to be no more than -0.04, so after adding 1, ang1 lies in 0..0.96.
            // The crest is tallest, and leans back the most, where the sine is near zero.
            if (ang1 > 0) ang1 = -ang1;
            if (ang1 > -0.04f) ang1 = -0.04f;
            ang1 += 1.0f;

            // With ang1 = 0.96 and amp = 1, the crest vertex moves back by 122.88 and rises to
            // 199.68 + 128 = 327.68 above base_y.
            dx = ang1 * 128f;
            dy = amp * 208f * ang1 + 128f;

            vec_data[i] = new Vector3(i * general1.WAVE_DX - general1.WAVE_WIDTH / 2 - dx, dy + base_y, 0);

            // The middle rows ripple at twice the frequency, with smaller swings and fixed phase
            // offsets, and lean back less in turn (48, 16, then 0), so the face curves under the
            // crest.
            dy = -72f * amp * Mathf.Sin((cnt1 * wave_speed * 2f + i * wave_cycle * 2f) * RADIAN - 1.8849558f) + 112f + 40f * amp;
            dx = ang1 * 48f;
            vec_data[i + PMAX] = new Vector3(i * general1.WAVE_DX - general1.WAVE_WIDTH / 2 - dx, dy + base_y, 0);

            dy = -56f * amp * Mathf.Sin((cnt1 * wave_speed * 2f + i * wave_cycle * 2f) * RADIAN - 1.7592919f) + 80f + 24f * amp;
            dx = ang1 * 16f;
            vec_data[i + PMAX * 2] = new Vector3(i * general1.WAVE_DX - general1.WAVE_WIDTH / 2 - dx, dy + base_y, 0);

            dy = -36f * amp * Mathf.Sin((cnt1 * wave_speed * 2f + i * wave_cycle * 2f) * RADIAN - 1.6336281f) + 40f + 16f * amp;
            dx = 0f;
            vec_data[i + PMAX * 3] = new Vector3(i * general1.WAVE_DX - general1.WAVE_WIDTH / 2 - dx, dy + base_y, 0);

            // The bottom row stays flat at base_y and unshifted, which anchors the mesh.
            dy = 0f;
            dx = 0f;
            vec_data[i + PMAX * 4] = new Vector3(i * general1.WAVE_DX - general1.WAVE_WIDTH / 2 - dx, dy + base_y, 0);
        }

        // The triangles and UVs never change, but they are set again after the vertices on every
        // step.
        mesh.vertices = vec_data;
        mesh.triangles = tri_data;
        mesh.uv = uv_data;
        mesh.RecalculateNormals();

        // 再度MeshFilter取得してメッシュ割り当てなおす
        MeshFilter filter = GetComponent<MeshFilter>();
        filter.sharedMesh = mesh;

        //　波上昇中かどうか記録　波のスプラッシュのために利用
        for (int i = 1; i < general1.DIVISON + 1; i++)
        {
            wave_dy[i] = vec_data[i].y - vec_data[i - 1].y;
        }
        wave_dy[0] = 0;

    }

    //--------------------------
    private void make_splash_type1()
    {
        for (int i = 0; i < PMAX; i++)
        {
            // Crest height above base_y mapped so that 120 gives 0 and 240 gives 1, capped at 1.6;
            // a height of 300 gives 1.5.
            float ssize = (vec_data[i].y - base_y - 120f) / 120f;
            if (ssize > 1.6f)
            {
                ssize = 1.6f;
            }

            // 飛沫の設定
            if (ssize > 0.4f)
            {
                if (splash_on[i] == false)
                {
                    // A fresh splash starts from a random tilt drawn between -50 and -60.
                    splash_rot[i] = UnityEngine.Random.Range(-50f, -60f);
                    splash_on[i] = true;
                }

                if (wave_dy[i] > 0)
                {
                    // The sprite is rescaled only while the crest is rising, so a falling splash
                    // keeps its last size.
                    sp_splash[i].transform.localScale = new Vector3(-ssize, ssize, 1f);
                }
            }
            else
            {
                splash_on[i] = false;
            }

            if (splash_on[i])
            {
                if (wave_dy[i] > 0)
                {
                    // While rising, the splash reaches full alpha in 10 steps and turns by
                    // wave_speed each step. Once the crest stops rising, it fades over 20 steps
                    // while drifting 1.5 left per step, then switches off.
                    splash_alp[i] = splash_alp[i] + 0.1f;
                    if (splash_alp[i] > 1f)
                    {
                        splash_alp[i] = 1f;
                    }
                    splash_dx[i] = 0f;
                    splash_rot[i] = splash_rot[i] + 1.0f * wave_speed;

                }
                else
                {
                    splash_alp[i] = splash_alp[i] - 0.05f;
                    if (splash_alp[i] < 0f)
                    {
                        splash_alp[i] = 0f;
                        splash_on[i] = false;
                    }
                    splash_dx[i] = splash_dx[i] - 1.5f;
                }

                sp_splash[i].SetActive(true);
                // Z goes slightly more negative as x grows, so the splashes sort by their x
                // position.
                sp_splash[i].transform.localPosition = new Vector3(vec_data[i].x + splash_dx[i] - 12f, vec_data[i].y - ssize * 16f, -1.0f - vec_data[i].x * 0.001f);
                sp_splash[i].transform.localRotation = Quaternion.Euler(0, 0, splash_rot[i]);
                sp_splash[i].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, splash_alp[i]);
            }
            else
            {
                sp_splash[i].SetActive(false);
            }

        }

        //　2/fpsごとに水滴の処理
        if (splash_onoff)
        {
            for (int i = 0; i < general1.DIVISON + 1; i++)
            {
                // 水しぶきを生成するかどうか判定
                if ((cnt1 + i * 23) % 30 == 0)
                {
                    // 水しぶきの基準位置となる座標から、水しぶきの大きさを算出
                    float ssize = (vec_data[i].y - base_y - 128f) / (128f - 32f);

                    if (ssize > 1.2f)
                    {
                        ssize = 1.2f;
                    }

                    if (ssize >= 0.4f)
                    {
                        if (wave_dy[i] > 0)
                        {
                            // 波頂点の位置にエフェクトして、水しぶきを生成
                            anim_cont1.effect_set(efftype.SPLASH1, new Vector3(vec_data[i].x - 80f, vec_data[i].y - base_y, -0.001f), -1f, UnityEngine.Random.Range( 0.2f , 0.6f) * ssize, wave_speed, 0, dummy_obj);
                        }
                    }
                }
            }

        }

    }
    //----------------------
    private void make_mesh_type2()
    {
        float da = (wave_max - wave_min) * 0.5f;

        // Amp swings between wave_min and wave_max over 240 steps (1.5 degrees a step).
        float amp = Mathf.Sin(cnt1 * RADIAN * 1.5f) * da + (wave_min + wave_max) * 0.5f;

        Mesh mesh = GetComponent<MeshFilter>().mesh;

        float dy;

        // 山の頂点座標データ
        for (int i = 0; i < PMAX; i++)
        {
            // Every row uses the same doubled phase, but later rows have a larger phase lag and a
            // smaller swing (64 down to 16) around offsets from 190 down to -10. Rows keep their
            // x, so this wave rolls without leaning.
            dy = -64f * amp * Mathf.Sin((cnt1 * wave_speed + i * wave_cycle) * 2f * RADIAN - 0.31415927f) + 190f;
            vec_data[i] = new Vector3(i * general1.WAVE_DX - general1.WAVE_WIDTH / 2, dy + base_y, 0);


            dy = -56f * amp * Mathf.Sin((cnt1 * wave_speed + i * wave_cycle) * 2f * RADIAN - 0.62831855f) + 140f;
            vec_data[i + PMAX] = new Vector3(i * general1.WAVE_DX - general1.WAVE_WIDTH / 2, dy + base_y, 0);

            dy = -48f * amp * Mathf.Sin((cnt1 * wave_speed + i * wave_cycle) * 2f * RADIAN - 1.2566371f) + 90f;
            vec_data[i + PMAX * 2] = new Vector3(i * general1.WAVE_DX - general1.WAVE_WIDTH / 2, dy + base_y, 0);

            dy = -32f * amp * Mathf.Sin((cnt1 * wave_speed + i * wave_cycle) * 2f * RADIAN - 2.5132742f) + 40f;
            vec_data[i + PMAX * 3] = new Vector3(i * general1.WAVE_DX - general1.WAVE_WIDTH / 2, dy + base_y, 0);

            dy = -16f * amp * Mathf.Sin((cnt1 * wave_speed + i * wave_cycle) * 2f * RADIAN - 3.7699115f) - 10f;
            vec_data[i + PMAX * 4] = new Vector3(i * general1.WAVE_DX - general1.WAVE_WIDTH / 2, dy + base_y, 0);
        }

        mesh.vertices = vec_data;
        mesh.triangles = tri_data;
        mesh.uv = uv_data;
        mesh.RecalculateNormals();

        // 再度MeshFilter取得してメッシュ割り当てなおす
        MeshFilter filter = GetComponent<MeshFilter>();
        // Type 1 neither sets wave_dy nor drives splashes; only the mesh and the surface are
        // updated.
        filter.sharedMesh = mesh;
    }

    private void surface_data_make()
    {
        // When flip1 is exactly 1, the crest row is copied with x negated and its order reversed,
        // so index 0 takes the last column. Any other value copies it as it is.
        if (flip1 == 1.0f)
        {
            for (int j = 0; j < PMAX; j++)
            {
                surface[j] = new Vector2(-vec_data[PMAX - 1 - j].x, vec_data[PMAX - 1 - j].y);
            }
        }
        else
        {
            for (int j = 0; j < PMAX; j++)
            {
                surface[j] = new Vector2(vec_data[j].x, vec_data[j].y);
            }
        }
        // 浮き球対応用の水面データ
        if (surface[0].x > -328f)
        {
            surface[0] = new Vector2(-328f, surface[0].y);
        }
        if (surface[PMAX - 1].x < 328f)
        {
            surface[PMAX - 1] = new Vector2(328f, surface[PMAX - 1].y);
        }
    }

}
