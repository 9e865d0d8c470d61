/*
 * Runs the title menu: eight pages scrolled sideways (developer, settings, upgrade, player change
 * and four stages), with volume and character pickers, purchase and restore buttons, how-to
 * panels, and the zoom-out that hands control over to play. Start takes shared components from the
 * main_controler object, builds the clouds, high-score numbers, localized texts and medals, and
 * fills the current page from save data. Update turns real time into fixed steps that call
 * framework, which advances the shared counter general1.pdata.cnt and runs the current titlemode.
 * Every mode change resets that counter, so a mode's one-time setup runs on the next step, when
 * the counter reads 1. Button handlers only change save data or the mode, and framework or the
 * disp_ methods redraw. Most state lives in general1.save1 and general1.pdata, which the rest of
 * the game also reads.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class title : MonoBehaviour {

    /// <summary>
    /// Parent object for the fifteen cloud effects that Start creates.
    /// </summary>
    [SerializeField] private GameObject root;
    /// <summary>
    /// Its CanvasGroup gates all menu input. Start turns input off, the TITLE mode turns it back on
    /// after 90 steps, and GO_TO_PLAY turns it off again.
    /// </summary>
    [SerializeField] private Canvas canvas1;

    [SerializeField] private GameObject logo;

    [SerializeField] private GameObject scroll_root;

    [SerializeField] private GameObject img_se, img_bgm;

    /// <summary>
    /// Eight page images, indexed like save1.menu_pic from 0 to 7. pic5 to pic8 are the four stage
    /// pages and carry the high-score numbers.
    /// </summary>
    [SerializeField] private GameObject pic1, pic2, pic3, pic4, pic5, pic6, pic7, pic8;
    /// <summary>
    /// Caption Text for the current page. pic_change rewrites it on every page change.
    /// </summary>
    [SerializeField] private GameObject pic_text;

    [SerializeField] private GameObject cha_img;

    // HOWTO
    [SerializeField] private GameObject btn_howto;
    [SerializeField] private GameObject eff_howto;
    /// <summary>
    /// Two scroll hint marks. They loop left and right from Start until sc_mark_fadeout fades them
    /// on the first page scroll.
    /// </summary>
    [SerializeField] private GameObject img_sc1, img_sc2;
    [SerializeField] private GameObject howto1, howto2, howto3, howto4;
    [SerializeField] private GameObject howto_cont1, howto_cont2;
    [SerializeField] private Text howto_txt1, howto_txt2, howto_txt3, howto_txt4, howto_txt5, howto_txt6, howto_txt7, howto_txt8, howto_txt9, howto_txt10;
    [SerializeField] private Text howto_txt11, howto_txt12, howto_txt13, howto_txt14, howto_txt15;

    // MEDAL
    [SerializeField] private GameObject meadal_kanagawa, meadal_moon, meadal_redfuji, meadal_dannoura;

    // ADS
    [SerializeField] private GameObject btn_ads;

    // IAP
    [SerializeField] private GameObject btn_payment, btn_restore, img_purchased;
    [SerializeField] private Text text_payment, text_restore, text_purchased, text_upgrade;

    // LOCK
    [SerializeField] private GameObject img_lock1, img_lock2, img_lock3, img_lock4;

    // DEBUG
    [SerializeField] private GameObject btn_debug;

    /// <summary>
    /// Components found on main_controler in Start. Every other method assumes Start has already
    /// run.
    /// </summary>
    sound sound1;
    general general1;
    anim_cont anim_cont1;
    iap_controler iap_cont1;
    /// <summary>
    /// Current menu state. Every assignment also resets general1.pdata.cnt to 0.
    /// </summary>
    titlemode mode = titlemode.TITLE;

    /// <summary>
    /// Leftover real time that has not yet been spent on fixed steps in Update.
    /// </summary>
    float time1;

    GameObject camera_title;
    /// <summary>
    /// Four high-score number objects, one per stage. Start creates them and OnDestroy destroys
    /// them.
    /// </summary>
    GameObject[] hiscore;

    /// <summary>
    /// Scroll target x for each page, equal to 1760 - 440 * menu_pic. Page 0 gives 1760, page 4
    /// gives 0 and page 7 gives -1320, so menu_pic must stay within 0..7, which scroll_check
    /// enforces.
    /// </summary>
    float[] picpos_x = new float[] {
        1760.0f,
        1320,
        880,
        440,
        0,
        -440,
        -880,
        -1320,
    };

    /// <summary>
    /// Cooldown in steps after a scroll. While it is above zero, scroll_check ignores input.
    /// </summary>
    int pic_scr_cnt;

    /// <summary>
    /// True until the scroll hint marks start fading, so their fade is started only once.
    /// </summary>
    bool sc_mark_disp_on;

    // ----------------------------------------------------------
    // Use this for initialization
    // ----------------------------------------------------------
    void Start() {

        // Each lookup assumes an object named main_controler exists and carries the component. If
        // either is missing, later calls fail.
        sound1 = GameObject.Find("main_controler").GetComponent<sound>();
        general1 = GameObject.Find("main_controler").GetComponent<general>();
        anim_cont1 = GameObject.Find("main_controler").GetComponent<anim_cont>();
        iap_cont1 = GameObject.Find("main_controler").GetComponent<iap_controler>();

        camera_title = GameObject.Find("camera_title");
        // Starts at the full height. GO_TO_PLAY later shrinks this size by 6 per step.
        camera_title.GetComponent<Camera>().orthographicSize = general1.CAMERA_HEIGHT;

        canvas1.GetComponent<CanvasGroup>().interactable = false;
        pic_scr_cnt = 0;
        // Resets the shared step counter so the TITLE mode's cnt == 1 setup runs on the first
        // step.
        general1.pdata.cnt = 0;
        general1.pdata.flg_fade = false;

        disp_volume();
        pic_change();
        // Uses degree 1.0 here instead of the per-step 0.1 used by framework, together with the
        // scroll position set directly on the next line, so the first frame starts at the saved
        // page without a slide.
        pic_size_change(1.0f);
        scroll_root.transform.localPosition = new Vector3(picpos_x[general1.save1.menu_pic], 0, 0);

        // string_localize takes six variants, in the order Japanese, English, Traditional Chinese,
        // Simplified Chinese, Korean and French, as the texts below show. Here only the Japanese
        // slot gets a different logo sprite.
        logo.GetComponent<SpriteRenderer>().sprite = general1.sprite_menu(2, general1.string_localize("logo_jp", "logo_en", "logo_en", "logo_en", "logo_en", "logo_en"));

        // SetLoops(-1) repeats each tween without end. img_sc1 gets a negative x scale, so it is
        // mirrored against img_sc2.
        img_sc1.transform.DOMove(new Vector3(-264, 0, 0), 1.2f).SetLoops(-1);
        img_sc1.transform.DOScale(new Vector3(-0.9f, 0.9f, 1.0f), 1.2f).SetLoops(-1);
        img_sc2.transform.DOMove(new Vector3(264, 0, 0), 1.2f).SetLoops(-1);
        img_sc2.transform.DOScale(new Vector3(0.9f, 0.9f, 1.0f), 1.2f).SetLoops(-1);
        // Arms sc_mark_fadeout for the first scroll.
        sc_mark_disp_on = true;

        // The int overload of Random.Range excludes the upper bound, so the result is 0..4 and all
        // five cases are reachable.
        switch (UnityEngine.Random.Range(0, 5)) {
            case 0: general1.pdata.menu_back_color = new Color(0.35f, 0.50f, 0.50f, 1.0f); break;
            case 1: general1.pdata.menu_back_color = new Color(0.45703125f, 0.59765625f, 0.26953125f, 1.0f); break;
            case 2: general1.pdata.menu_back_color = new Color(0.0f / 256.0f, 118.0f / 256.0f, 161.0f / 256.0f, 1.0f); break;
            case 3: general1.pdata.menu_back_color = new Color(156.0f / 256.0f, 116.0f / 256.0f, 179.0f / 256.0f, 1.0f); break;
            case 4: general1.pdata.menu_back_color = new Color(166.0f / 256.0f, 78.0f / 256.0f, 33.0f / 256.0f, 1.0f); break;
        }

        // The chosen color is also stored in pdata.menu_back_color, where other code can read it.
        camera_title.GetComponent<Camera>().backgroundColor = general1.pdata.menu_back_color;

        // CLOUD
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(0, 464, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        // The clouds form a grid of five rows at y 464, 232, 0, -232 and -464, each with three
        // columns. Each cloud gets its own random z between 0 and 4.
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(-268, 464, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(268, 464, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(-300, 232, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(0, 232, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(300, 232, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(0, 0, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(-268, 0, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(268, 0, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(-300, -232, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(0, -232, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(300, -232, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(0, -464, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(-268, -464, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);
        anim_cont1.effect_set(efftype.MENU_CLOUD, new Vector3(268, -464, UnityEngine.Random.Range(0.0f, 4.0f)), 1.0f, 1.2f, 0, root);

        // HISCORE
        hiscore = new GameObject[4];
        // The same four-step setup is repeated for each stage. Load the number prefab, parent it
        // under the stage page, place it above center at half scale, and draw that stage's saved
        // high score.
        hiscore[0] = Instantiate(Resources.Load<GameObject>("pf_number_ui"));
        hiscore[0].transform.SetParent(pic5.transform);
        hiscore[0].transform.localPosition = new Vector3(0, 148, -1);
        hiscore[0].transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        general1.set_pf_number_ui(general1.save1.hiscore[0], hiscore[0], Color.white, true);
        // The number is hidden until that stage has been played at least once.
        if (general1.save1.play_count[0] == 0) { hiscore[0].SetActive(false); }
        else { hiscore[0].SetActive(true); }

        hiscore[1] = Instantiate(Resources.Load<GameObject>("pf_number_ui"));
        hiscore[1].transform.SetParent(pic6.transform);
        hiscore[1].transform.localPosition = new Vector3(0, 148, -1);
        hiscore[1].transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        general1.set_pf_number_ui(general1.save1.hiscore[1], hiscore[1], Color.white, true);
        if (general1.save1.play_count[1] == 0) { hiscore[1].SetActive(false); }
        else { hiscore[1].SetActive(true); }

        hiscore[2] = Instantiate(Resources.Load<GameObject>("pf_number_ui"));
        hiscore[2].transform.SetParent(pic7.transform);
        hiscore[2].transform.localPosition = new Vector3(0, 148, -1);
        hiscore[2].transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        general1.set_pf_number_ui(general1.save1.hiscore[2], hiscore[2], Color.white, true);
        if (general1.save1.play_count[2] == 0) { hiscore[2].SetActive(false); }
        else { hiscore[2].SetActive(true); }

        hiscore[3] = Instantiate(Resources.Load<GameObject>("pf_number_ui"));
        hiscore[3].transform.SetParent(pic8.transform);
        hiscore[3].transform.localPosition = new Vector3(0, 148, -1);
        hiscore[3].transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
        general1.set_pf_number_ui(general1.save1.hiscore[3], hiscore[3], Color.white, true);
        if (general1.save1.play_count[3] == 0) { hiscore[3].SetActive(false); }
        else { hiscore[3].SetActive(true); }

        // HOWTO
        howto_txt1.text = general1.string_localize(
            "操作方法", 
            "How to operate", 
            "操作方法", 
            "操作方法", 
            "조작 방법",
            "Modes de déplacement"
        );
        // Texts 2 and 3 belong to the first control panel, and texts 4 to 8 repeat its headings
        // and directions for the second layout.
        howto_txt2.text = general1.string_localize(
            "左へ移動", 
            "Move to the left", 
            "往左移動", 
            "向左移动",
            "왼쪽으로 이동",
            "Déplacement vers\nla gauche"
        );
        howto_txt3.text = general1.string_localize(
            "右へ移動", 
            "Move to the right", 
            "往右移動", 
            "向右移动",
            "오른쪽으로 이동",
            "Déplacement vers\nla droite"
        );

        // Same heading as howto_txt1, set again for a second panel.
        howto_txt4.text = general1.string_localize(
            "操作方法", 
            "How to operate", 
            "操作方法", 
            "操作方法",
            "조작 방법",
            "Modes de déplacement"
        );
        howto_txt5.text = general1.string_localize(
            "ショートジャンプ", 
            "Short jump", 
            "小跳躍", 
            "小跳",
            "쇼트 점프",
            "Petit saut"
        );
        howto_txt6.text = general1.string_localize(
            "下の波に降りる", 
            "Go down to the lower wave",  
            "降到下方波浪",  
            "降到下面的波浪",
            "밑의 파도로 내려가기",
            "Descendre vers la vague\nsituée au-dessous"
        );
        howto_txt7.text = general1.string_localize(
            "左へ移動", 
            "Move to the left", 
            "往左移動", 
            "向左移动",
            "왼쪽으로 이동",
            "Déplacement vers\nla gauche"
        );
        howto_txt8.text = general1.string_localize(
            "右へ移動", 
            "Move to the right", 
            "往右移動", 
            "向右移动",
            "오른쪽으로 이동",
            "Déplacement vers\nla droite"
        );
        // Texts 9 and 10 explain the basic goal and how the game ends. Texts 11 to 15 explain the
        // scoring items.
        howto_txt9.text = general1.string_localize(
            "上の波に乗っていこう。", 
            "Let's ride the wave above.", 
            "乘上上方波浪吧", 
            "上到上面的波浪",
            "위의 파도를 타고 가자",
            "Montons sur la vague du haut!"
        );
        
        howto_txt10.text = general1.string_localize(
            "波はだんだん下がってきます。\nプレイヤーが画面の下に落ちてしまうと\nゲーム終了です。", 
            "The waves gradually come down.\nThe game ends when the player falls\nto the bottom of the screen.", 
            "波浪會漸漸下降。\n玩家掉到畫面下方的話遊戲就會結束。", 
            "波浪逐渐降落\n玩家落到画面外则游戏结束。",
            "파도는 점점 내려옵니다.\n플레이어가 화면 아래로 떨어지면 게임 종료입니다.",
            "La vague commence à descendre\npetit à petit.\nSi le joueur passe au-dessous de l'écran,c'est la fin de la partie."
        );

        howto_txt11.text = general1.string_localize(
            "鶴の羽は取るたびに得点がアップします。", 
            "Your score will go up each time you get a crane's feather.", 
            "每取得一片羽毛就能提高分數。",
            "获得仙鹤羽毛时得分提高。",
            "학 날개는 잡을 때마다 득점이 올라갑니다.",
            "Pour chaque plume de grue attrapée,\nvous gagnez des points\nspéciaux supplémentaires."
        );

        howto_txt12.text = general1.string_localize(
            "笠を上に飛ばすと高得点です。", 
            "Flying the hat above will give you a high score. ",
            "飛越斗笠上方可獲得高分。",
            "飞到斗笠上会得到高分。",
            "삿갓을 위로 날리면 고득점입니다.", 
            "Si vous sautez au-dessus\ndu chapeau de paille,\nvous remportez le score maximum."
        );

        howto_txt13.text = general1.string_localize(
            "魚や鳥を取っていくと、\nコンボがカウントされます。\n間が空くとコンボ終了となり、\nそのときのコンボ数に応じて\nボーナスがもらえます。",
            "Combos are counted when you get fish and birds. When there is a gap, the combo ends, and you receive a bonus according to the number of combos at that time. ",
            "不斷取得魚或鳥，可進入連擊(Combo)狀態。\n若超過時間間隔則會結束連擊，\n這時候會依連擊數獲得獎勵。",
            "抓到鱼或鸟的话，算作连招。\n产生间隔，连招即为结束，\n同时会根据连招次数获得相应奖励。",
            "물고기나 새를 계속 잡으면 콤보가 카운트됩니다. 사이가 비면 콤보가 종료되며, 그때의 콤보 개수에 따라 보너스를 받을 수 있습니다.",
            "Dès que vous commencez à attraper des poissons ou des oiseaux, le compteur de combo démarre. Si vous vous arrêtez un instant, les combos prennent fin, et vous recevez un bonus en fonction du nombre\nde combos réalisés à ce moment."
        );

        howto_txt14.text = general1.string_localize(
            "怨霊たちを取ると魂がストックされます。",
            "Souls are stocked when you get the ghosts.",
            "取得怨靈們就可以儲存靈魂。",
            "抓到怨灵之后会积攒魂。",
            "원령들을 잡으면 영혼이 저장됩니다.",
            "Si vous attrapez les 'onryō',\nleurs esprits seront stockés."
        );

        howto_txt15.text = general1.string_localize(
            "扇を取ると、ストックされている魂が\nボーナス点になります。",
            "When you get a fan,\nthe stocked souls turn into bonus points.",
            "取得扇子的話，\n儲存的靈魂就會變成獎勵分數。",
            "获得扇子的话积攒的魂会变为奖励分。",
            "부채를 잡으면 저장되어 있는 영혼이 보너스 점수가 됩니다.",
            "Si vous attrapez l'éventail,\nles esprits stockés se\ntransformeront alors en bonus."
        );

        // MEDAL
        meadal_kanagawa.GetComponent<Image>().sprite = general1.your_medal(stagename.kanagawa, general1.save1.hiscore[0]);
        // Medals follow the same stage order as the hiscore array: kanagawa, moonlight, redfuji,
        // night.
        meadal_moon.GetComponent<Image>().sprite = general1.your_medal(stagename.moonlight, general1.save1.hiscore[1]);
        meadal_redfuji.GetComponent<Image>().sprite = general1.your_medal(stagename.redfuji, general1.save1.hiscore[2]);
        meadal_dannoura.GetComponent<Image>().sprite = general1.your_medal(stagename.night, general1.save1.hiscore[3]);

        // UPGRADE
        disp_upgrade();

        // CHARACTER
        if (!general1.save1.fullversion) { general1.save1.character = 0; }
        // Runs after the free-version reset on the line above, so the sprite shown matches the
        // forced character 0.
        disp_character();
    }

    // ----------------------------------------------------------
    // destroy
    // ----------------------------------------------------------
    void OnDestroy() {

        // Removes the cloud effects that anim_cont1 created for this screen.
        anim_cont1.delete_effect_all();

        for (int i = 0; i < 4; i++) {
            // Unity's overloaded null check also skips numbers that have already been destroyed.
            if (hiscore[i] != null) { Destroy(hiscore[i]); }
        }
    }

    // プレイ開始
    // ----------------------------------------------------------
    public void push_play_start(int st1) {

        // Ignores presses while the analog stick is outside the ±0.1 dead zone, so scrolling with
        // the stick cannot start a stage by accident.
        if (general1.pdata.cont_lr_analog > 0.1f || general1.pdata.cont_lr_analog < -0.1f) {
            return;
        }

        // Stages 1 to 3 are locked in the free version. Each locked press snaps the lock's running
        // tween to its end with DOComplete, tilts the lock to -20°, springs it back over 0.5 s and
        // plays the lock sound without starting play. Completing first means repeated presses
        // always restart the shake from the same angle.
        if (!general1.save1.fullversion && st1 == 1) {
            img_lock2.transform.DOComplete();
            img_lock2.transform.localRotation = Quaternion.Euler(0, 0, -20);
            img_lock2.transform.DORotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutElastic);
            sound1.PlaySound(se_name.LOCK); return;
        }

        if (!general1.save1.fullversion && st1 == 2) {
            img_lock3.transform.DOComplete();
            img_lock3.transform.localRotation = Quaternion.Euler(0, 0, -20);
            img_lock3.transform.DORotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutElastic);
            sound1.PlaySound(se_name.LOCK); return;
        }

        if (!general1.save1.fullversion && st1 == 3) {
            img_lock4.transform.DOComplete();
            img_lock4.transform.localRotation = Quaternion.Euler(0, 0, -20);
            img_lock4.transform.DORotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutElastic);
            sound1.PlaySound(se_name.LOCK); return;
        }

        // st1 is cast straight to stagename, so the button indices 0..3 must match the enum order.
        general1.pdata.stage = (stagename)st1;

        // The counter reset makes GO_TO_PLAY's setup run on the next step.
        mode = titlemode.GO_TO_PLAY; general1.pdata.cnt = 0;
        sound1.PlaySound(se_name.BONUS);

    }

    // ----------------------------------------------------------
    // Scroll Chech
    // ----------------------------------------------------------
    void scroll_check() {

        // Runs before the cooldown and mode checks, so the page keeps sliding toward the picpos_x
        // target even while input is ignored.
        scroll_root.transform.localPosition = general1.midpos(scroll_root.transform.localPosition, new Vector3(picpos_x[general1.save1.menu_pic], 0, 0), 0.15f);

        // While the cooldown is positive, one step is used up and input is skipped. After a
        // scroll, the next 16 steps ignore the stick.
        if (pic_scr_cnt > 0) { pic_scr_cnt--; return; }
        if (mode == titlemode.GO_TO_PLAY) { return; }
        // cont_lr at or above 1 moves to the previous page and at or below -1 moves to the next.
        // The bounds checks keep menu_pic within 0..7, the range of picpos_x.
        if (general1.pdata.cont_lr >= 1.0f && general1.save1.menu_pic > 0) {
            // pic_change redraws the caption and buttons for the new page immediately. The slide
            // itself happens over later calls.
            general1.save1.menu_pic--; sound1.PlaySound(se_name.BTN2, 2.0f); pic_scr_cnt = 16; pic_change();
            sc_mark_fadeout();
        }
        if (general1.pdata.cont_lr <= -1.0f && general1.save1.menu_pic < 7) {
            general1.save1.menu_pic++; sound1.PlaySound(se_name.BTN2, 2.0f); pic_scr_cnt = 16; pic_change();
            sc_mark_fadeout();
        }

    }

    // SEボリューム変更ボタン
    // ----------------------------------------------------------
    public void push_change_se() {
        // Volume steps down and wraps: 3, 2, 1, 0, then back to 3.
        general1.save1.volume_se--;
        if (general1.save1.volume_se < 0) { general1.save1.volume_se = 3; }
        // volume_init applies the new level before the sample sound plays, so the sound is heard
        // at the new volume.
        sound1.volume_init(); disp_volume();
        sound1.PlaySound(se_name.CHIDORI);
    }

    // BGMボリューム変更ボタン
    // ----------------------------------------------------------
    public void push_change_bgm() {
        // Same 3 to 0 wrap as the sound-effect volume. The music is then replayed with the new
        // setting.
        general1.save1.volume_bgm--;
        if (general1.save1.volume_bgm < 0) { general1.save1.volume_bgm = 3; }
        sound1.volume_init(); disp_volume();
        sound1.music_setting_play();
    }

    // CHARACTER変更ボタン
    // ----------------------------------------------------------
    public void push_character_change() {

        // Same dead-zone guard as push_play_start.
        if (general1.pdata.cont_lr_analog > 0.1f || general1.pdata.cont_lr_analog < -0.1f) {
            return;
        }

        sound1.PlaySound(se_name.BTN4);
        // Cycles through characters 0..4 and wraps back to 0. disp_character then shows the lock
        // and ad button if the new character is closed.
        general1.save1.character++;
        if (general1.save1.character >= 5) { general1.save1.character = 0; }
        disp_character();

    }

    // 広告ボタン
    // ----------------------------------------------------------
    public void push_ads() {
        // The button is hidden before the ad is requested, so it cannot be pressed twice while the
        // ad shows.
        btn_ads.SetActive(false);
        general1.show_unity_ads();
    }

    // UPGRADEボタン
    // ----------------------------------------------------------
    public void push_upgrade() {
        sound1.PlaySound(se_name.BTN4);

        // The button pops to 1.3 times its size and shrinks back over 0.2 s as feedback before the
        // purchase is requested.
        btn_payment.transform.localScale = new Vector3(1.3f, 1.3f, 1.0f);
        btn_payment.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.2f);

        // The purchase result is not read here. disp_upgrade picks up save1.fullversion on its
        // next run, which happens every 30 steps in the TITLE mode.
        iap_cont1.BuyNonConsumable();
    }

    // RESTOREボタン
    // ----------------------------------------------------------
    public void push_restore() {
        sound1.PlaySound(se_name.BTN4);

        btn_restore.transform.localScale = new Vector3(1.3f, 1.3f, 1.0f);
        btn_restore.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.2f);

        // Like a purchase, a restore shows up through disp_upgrade's periodic refresh.
        iap_cont1.RestorePurchases();
    }

    // デバッグ
    // ----------------------------------------------------------
    public void push_debug() {
        sound1.PlaySound(se_name.BTN4);
        // Flips the full-version flag. The locks and purchase buttons follow on the next
        // disp_upgrade refresh.
        if (general1.save1.fullversion) { general1.save1.fullversion = false; }
        else { general1.save1.fullversion = true; }
    }

    // HOWTO
    // ----------------------------------------------------------
    public void push_howto() {

        // Same dead-zone guard as push_play_start.
        if (general1.pdata.cont_lr_analog > 0.1f || general1.pdata.cont_lr_analog < -0.1f) {
            return;
        }

        // Only the title mode opens a panel, and only on the four stage pages (menu_pic 4..7).
        // Those are also the only pages where pic_change shows btn_howto.
        if (mode == titlemode.TITLE) {
            if (general1.save1.menu_pic == 4) { mode = titlemode.HOWTO1; general1.pdata.cnt = 0; }
            if (general1.save1.menu_pic == 5) { mode = titlemode.HOWTO2; general1.pdata.cnt = 0; }
            if (general1.save1.menu_pic == 6) { mode = titlemode.HOWTO3; general1.pdata.cnt = 0; }
            if (general1.save1.menu_pic == 7) { mode = titlemode.HOWTO4; general1.pdata.cnt = 0; }
        }
    }

    // HOWTO_NEXT
    // ----------------------------------------------------------
    public void push_howto_next() {
        // Each branch returns after its change. Without the returns, HOWTO1 would become
        // HOWTO_CONT1 and the later check would send it straight back to TITLE in the same call.
        // HOWTO1 continues to the first control panel, and HOWTO2 to HOWTO4 share the second.
        if (mode == titlemode.HOWTO1) { mode = titlemode.HOWTO_CONT1; general1.pdata.cnt = 0; return; }
        if (mode == titlemode.HOWTO2) { mode = titlemode.HOWTO_CONT2; general1.pdata.cnt = 0; return; }
        if (mode == titlemode.HOWTO3) { mode = titlemode.HOWTO_CONT2; general1.pdata.cnt = 0; return; }
        if (mode == titlemode.HOWTO4) { mode = titlemode.HOWTO_CONT2; general1.pdata.cnt = 0; return; }
        if (mode == titlemode.HOWTO_CONT1) { mode = titlemode.TITLE; general1.pdata.cnt = 0; return; }
        if (mode == titlemode.HOWTO_CONT2) { mode = titlemode.TITLE; general1.pdata.cnt = 0; return; }
    }

    // ----------------------------------------------------------
    // Update
    // ----------------------------------------------------------
    void Update() {

        // Runs framework once for each full period of 1 / FRAMERATE that has built up, and keeps
        // the remainder. The repeated check allows one catch-up step, so there are at most two
        // steps per frame. For example, with a FRAMERATE of 60, a 0.04 s frame runs two steps and
        // carries about 0.0067 s over.
        time1 += Time.deltaTime; if (time1 > (1.0f / general1.FRAMERATE)) { framework(); time1 -= (1.0f / general1.FRAMERATE); }
        if (time1 > (1.0f / general1.FRAMERATE)) { framework(); time1 -= (1.0f / general1.FRAMERATE); }
    }

    // ----------------------------------------------------------
    // framework
    // ----------------------------------------------------------
    void framework() {

        // The counter goes up before the mode switch. After any reset to 0, the first step
        // therefore sees cnt == 1, and each mode's one-time setup keys on that.
        general1.pdata.cnt++;
        // The page images ease toward their selected or normal size on every step, whatever the
        // mode.
        pic_size_change(0.1f);
        ios_store_review();
        // title_menu_renew is a shared flag that pic_change clears. Setting it from elsewhere
        // forces a redraw of the current page on the next step.
        if (general1.pdata.title_menu_renew) { pic_change(); }

        switch (mode) {

            case titlemode.TITLE:
                if (general1.pdata.cnt == 1) { howto_un_disp(); }
                // Fires at counts 1, 31, 61 and so on, so the price text and purchase state
                // refresh about every 30 steps.
                if (general1.pdata.cnt % 30 == 1) { disp_upgrade(); }
                // Input stays off for the first 90 steps after entering the title mode. Only
                // GO_TO_PLAY turns it off again.
                if (general1.pdata.cnt > 90) { canvas1.GetComponent<CanvasGroup>().interactable = true; }

                // Scrolling is handled only in the title mode, so the page cannot change while a
                // how-to panel is open.
                disp_eff_howto();
                scroll_check();
                break;

            case titlemode.HOWTO1:
                // Each how-to mode hides every panel, shows its own panel popping from 0.8 to full
                // scale over 0.1 s, and on the four stage panels records check_howto as seen. That
                // record stops the pulse effect in disp_eff_howto.
                if (general1.pdata.cnt == 1) {
                    howto_un_disp();
                    howto1.SetActive(true);
                    howto1.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                    howto1.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.1f);

                    sound1.PlaySound(se_name.HOWTO);
                    // check_howto indices 0..3 match stage pages menu_pic 4..7.
                    general1.save1.check_howto[0] = true;
                }
                break;

            case titlemode.HOWTO2:
                if (general1.pdata.cnt == 1) {
                    howto_un_disp();
                    howto2.SetActive(true);
                    howto2.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                    howto2.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.1f);

                    sound1.PlaySound(se_name.HOWTO);
                    general1.save1.check_howto[1] = true;
                }
                break;

            case titlemode.HOWTO3:
                if (general1.pdata.cnt == 1) {
                    howto_un_disp();
                    howto3.SetActive(true);
                    howto3.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                    howto3.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.1f);

                    sound1.PlaySound(se_name.HOWTO);
                    general1.save1.check_howto[2] = true;
                }
                break;

            case titlemode.HOWTO4:
                if (general1.pdata.cnt == 1) {
                    howto_un_disp();
                    howto4.SetActive(true);
                    howto4.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                    howto4.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.1f);

                    sound1.PlaySound(se_name.HOWTO);
                    general1.save1.check_howto[3] = true;
                }
                break;

            case titlemode.HOWTO_CONT1:
                if (general1.pdata.cnt == 1) {
                    howto_un_disp();
                    howto_cont1.SetActive(true);
                    howto_cont1.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                    howto_cont1.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.1f);

                    sound1.PlaySound(se_name.HOWTO);
                }
                break;

            case titlemode.HOWTO_CONT2:
                if (general1.pdata.cnt == 1) {
                    howto_un_disp();
                    howto_cont2.SetActive(true);
                    howto_cont2.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                    howto_cont2.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.1f);

                    sound1.PlaySound(se_name.HOWTO);
                }
                break;

            case titlemode.GO_TO_PLAY:

                if (general1.pdata.cnt == 1) {
                    // Setup on the first step: block input, raise the shared fade flag, and in the
                    // free version clear the open flag of the chosen character.
                    canvas1.GetComponent<CanvasGroup>().interactable = false;
                    general1.pdata.flg_fade = true;
                    if (!general1.save1.fullversion) { general1.save1.character_open[general1.save1.character] = false; }
                }

                // The camera zooms in by 6 units per step. At step 50 the size is CAMERA_HEIGHT -
                // 300.
                camera_title.GetComponent<Camera>().orthographicSize = general1.CAMERA_HEIGHT - general1.pdata.cnt * 6.0f;

                // After 50 steps this menu object deactivates itself, and pdata.mode_next asks for
                // the PLAY1 mode.
                if (general1.pdata.cnt == 50) {
                    this.gameObject.SetActive(false);
                    general1.pdata.mode_next = playmode.PLAY1;
                }

                break;
        }
    }

    // ----------------------------------------------------------
    // howtoを非表示にする
    // ----------------------------------------------------------
    void howto_un_disp() {
        // Hides all six panels. Each how-to mode calls this before showing its own panel, so only
        // one is ever visible.
        howto1.SetActive(false);
        howto2.SetActive(false);
        howto3.SetActive(false);
        howto4.SetActive(false);
        howto_cont1.SetActive(false);
        howto_cont2.SetActive(false);
    }

    // ----------------------------------------------------------
    // disp_volume
    // ----------------------------------------------------------
    void disp_volume() {

        // Volume levels 0..3 each map to a sprite. A value outside that range leaves the sprite
        // unchanged.
        switch (general1.save1.volume_se) {
            case 0: img_se.GetComponent<Image>().sprite = general1.sprite_menu(1, "volume0"); break;
            case 1: img_se.GetComponent<Image>().sprite = general1.sprite_menu(1, "volume1"); break;
            case 2: img_se.GetComponent<Image>().sprite = general1.sprite_menu(1, "volume2"); break;
            case 3: img_se.GetComponent<Image>().sprite = general1.sprite_menu(1, "volume3"); break;
        }

        switch (general1.save1.volume_bgm) {
            case 0: img_bgm.GetComponent<Image>().sprite = general1.sprite_menu(1, "volume0"); break;
            case 1: img_bgm.GetComponent<Image>().sprite = general1.sprite_menu(1, "volume1"); break;
            case 2: img_bgm.GetComponent<Image>().sprite = general1.sprite_menu(1, "volume2"); break;
            case 3: img_bgm.GetComponent<Image>().sprite = general1.sprite_menu(1, "volume3"); break;
        }

    }

    // ----------------------------------------------------------
    // pic_size_change
    // ----------------------------------------------------------
    void pic_size_change(float degree) {

        // The selected page (menu_pic) gets a target scale of 1.3 and every other page gets 1.0.
        // midpos receives the current scale, the target and degree, and its result replaces the
        // current scale.
        switch (general1.save1.menu_pic) {
            case 0:
                pic1.transform.localScale = general1.midpos(pic1.transform.localScale, new Vector3(1.3f, 1.3f, 1.0f), degree);
                pic2.transform.localScale = general1.midpos(pic2.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic3.transform.localScale = general1.midpos(pic3.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic4.transform.localScale = general1.midpos(pic4.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic5.transform.localScale = general1.midpos(pic5.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic6.transform.localScale = general1.midpos(pic6.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic7.transform.localScale = general1.midpos(pic7.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic8.transform.localScale = general1.midpos(pic8.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                break;

            case 1:
                pic1.transform.localScale = general1.midpos(pic1.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic2.transform.localScale = general1.midpos(pic2.transform.localScale, new Vector3(1.3f, 1.3f, 1.0f), degree);
                pic3.transform.localScale = general1.midpos(pic3.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic4.transform.localScale = general1.midpos(pic4.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic5.transform.localScale = general1.midpos(pic5.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic6.transform.localScale = general1.midpos(pic6.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic7.transform.localScale = general1.midpos(pic7.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic8.transform.localScale = general1.midpos(pic8.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                break;

            case 2:
                pic1.transform.localScale = general1.midpos(pic1.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic2.transform.localScale = general1.midpos(pic2.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic3.transform.localScale = general1.midpos(pic3.transform.localScale, new Vector3(1.3f, 1.3f, 1.0f), degree);
                pic4.transform.localScale = general1.midpos(pic4.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic5.transform.localScale = general1.midpos(pic5.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic6.transform.localScale = general1.midpos(pic6.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic7.transform.localScale = general1.midpos(pic7.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic8.transform.localScale = general1.midpos(pic8.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                break;

            case 3:
                pic1.transform.localScale = general1.midpos(pic1.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic2.transform.localScale = general1.midpos(pic2.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic3.transform.localScale = general1.midpos(pic3.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic4.transform.localScale = general1.midpos(pic4.transform.localScale, new Vector3(1.3f, 1.3f, 1.0f), degree);
                pic5.transform.localScale = general1.midpos(pic5.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic6.transform.localScale = general1.midpos(pic6.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic7.transform.localScale = general1.midpos(pic7.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic8.transform.localScale = general1.midpos(pic8.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                break;

            case 4:
                pic1.transform.localScale = general1.midpos(pic1.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic2.transform.localScale = general1.midpos(pic2.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic3.transform.localScale = general1.midpos(pic3.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic4.transform.localScale = general1.midpos(pic4.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic5.transform.localScale = general1.midpos(pic5.transform.localScale, new Vector3(1.3f, 1.3f, 1.0f), degree);
                pic6.transform.localScale = general1.midpos(pic6.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic7.transform.localScale = general1.midpos(pic7.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic8.transform.localScale = general1.midpos(pic8.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                break;

            case 5:
                pic1.transform.localScale = general1.midpos(pic1.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic2.transform.localScale = general1.midpos(pic2.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic3.transform.localScale = general1.midpos(pic3.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic4.transform.localScale = general1.midpos(pic4.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic5.transform.localScale = general1.midpos(pic5.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic6.transform.localScale = general1.midpos(pic6.transform.localScale, new Vector3(1.3f, 1.3f, 1.0f), degree);
                pic7.transform.localScale = general1.midpos(pic7.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic8.transform.localScale = general1.midpos(pic8.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                break;

            case 6:
                pic1.transform.localScale = general1.midpos(pic1.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic2.transform.localScale = general1.midpos(pic2.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic3.transform.localScale = general1.midpos(pic3.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic4.transform.localScale = general1.midpos(pic4.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic5.transform.localScale = general1.midpos(pic5.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic6.transform.localScale = general1.midpos(pic6.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic7.transform.localScale = general1.midpos(pic7.transform.localScale, new Vector3(1.3f, 1.3f, 1.0f), degree);
                pic8.transform.localScale = general1.midpos(pic8.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                break;

            case 7:
                pic1.transform.localScale = general1.midpos(pic1.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic2.transform.localScale = general1.midpos(pic2.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic3.transform.localScale = general1.midpos(pic3.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic4.transform.localScale = general1.midpos(pic4.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic5.transform.localScale = general1.midpos(pic5.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic6.transform.localScale = general1.midpos(pic6.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic7.transform.localScale = general1.midpos(pic7.transform.localScale, new Vector3(1.0f, 1.0f, 1.0f), degree);
                pic8.transform.localScale = general1.midpos(pic8.transform.localScale, new Vector3(1.3f, 1.3f, 1.0f), degree);
                break;
        }
    }

    // ----------------------------------------------------------
    // pic_change
    // ----------------------------------------------------------
    void pic_change() {

        // Clears the shared redraw request, so framework does not call this again until the flag
        // is set once more.
        general1.pdata.title_menu_renew = false;
        // These buttons start hidden, and only the page cases below show them again.
        btn_ads.SetActive(false);
        btn_howto.SetActive(false);
        btn_restore.SetActive(false);
        pic_text.SetActive(false);
        btn_debug.SetActive(false);

        switch (general1.save1.menu_pic) {
            case 0: pic_text.GetComponent<Text>().text = general1.string_localize("デベロッパー", "Developer", "開發者", "开发者", "개발자", "Développeur"); break;
            case 1: pic_text.GetComponent<Text>().text = general1.string_localize("設定", "Settings", "設定", "设定", "설정", "Réglages et options"); break;
            // The upgrade page refreshes the purchase state right away. Because btn_restore was
            // just hidden above, this call shows it again in the free version.
            case 2: pic_text.GetComponent<Text>().text = general1.string_localize("アップグレード", "Upgrade", "升級", "升级", "업그레이드", "Passer à la version\nsupérieure"); disp_upgrade(); break;
            case 3: pic_text.GetComponent<Text>().text = general1.string_localize("プレイヤー変更", "Player Change", "變更玩家", "玩家更换", "플레이어 변경", "Changement de joueur"); disp_character(); break;
            // The first stage's how-to button is always available. The other three stages show it
            // only in the full version, where they are unlocked.
            case 4: pic_text.GetComponent<Text>().text = general1.string_localize("[神奈川沖浪裏:かながわおきなみうら]ステージ", "Kanagawa Stage", "神奈川關卡", "神奈川舞台", "가나가와 스테이지", "Niveau Kanagawa"); btn_howto.SetActive(true); break;
            case 5: pic_text.GetComponent<Text>().text = general1.string_localize("[月夜:つきよ]ステージ", "Moonlight Stage", "月夜關卡", "月夜舞台", "달밤 스테이지", "Niveau Tsukiyo"); if (general1.save1.fullversion) { btn_howto.SetActive(true); } break;
            case 6: pic_text.GetComponent<Text>().text = general1.string_localize("[赤富士:あかふじ]ステージ", "RedFuji Stage", "赤富士關卡", "赤富士舞台", "붉은 후지 스테이지", "Niveau Akafuji"); if (general1.save1.fullversion) { btn_howto.SetActive(true); } break;
            case 7: pic_text.GetComponent<Text>().text = general1.string_localize("[壇ノ浦:だんのうら]ステージ", "Dan-no-ura Stage", "壇之浦關卡", "壇之浦舞台", "단노우라 스테이지", "Niveau Dan-no-Ura"); if (general1.save1.fullversion) { btn_howto.SetActive(true); } break;
        }

        pic_text.SetActive(true);

        // In the free version, leaving or redrawing a page with a closed character selected falls
        // back to character 0.
        if (!general1.save1.fullversion && !general1.save1.character_open[general1.save1.character]) {
            general1.save1.character = 0;
            disp_character();
        }
    }

    // キャラクター表示の更新
    // ----------------------------------------------------------
    void disp_character() { 

        // Hides the lock and ad button first, and finishes any lock rotation still running, so
        // each call starts from a clean state. The case below then shows them again if they are
        // needed.
        btn_ads.SetActive(false);
        img_lock1.SetActive(false);
        img_lock1.transform.DOComplete();

        switch (general1.save1.character) {

            // Character 0 has no lock check, so it is always playable.
            case 0:
                cha_img.GetComponent<Image>().sprite = general1.sprite_menu(1, "cha1");
                break;

            case 1:
                cha_img.GetComponent<Image>().sprite = general1.sprite_menu(1, "cha2");
                // A character is shown as locked only in the free version and only while its
                // character_open flag is false. The ad button is then offered next to the lock.
                if (!general1.save1.character_open[1] && !general1.save1.fullversion) {
                    img_lock1.SetActive(true);
                    img_lock1.transform.localRotation = Quaternion.Euler(0, 0, -20);
                    img_lock1.transform.DORotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutElastic);
                    sound1.PlaySound(se_name.LOCK);
                    btn_ads.SetActive(true);
                }
                break;

            case 2:
                cha_img.GetComponent<Image>().sprite = general1.sprite_menu(1, "cha3");
                if (!general1.save1.character_open[2] && !general1.save1.fullversion) {
                    img_lock1.SetActive(true);
                    img_lock1.transform.localRotation = Quaternion.Euler(0, 0, -20);
                    img_lock1.transform.DORotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutElastic);
                    sound1.PlaySound(se_name.LOCK);
                    btn_ads.SetActive(true);
                }
                break;

            case 3:
                cha_img.GetComponent<Image>().sprite = general1.sprite_menu(1, "cha4");
                if (!general1.save1.character_open[3] && !general1.save1.fullversion) {
                    img_lock1.SetActive(true);
                    img_lock1.transform.localRotation = Quaternion.Euler(0, 0, -20);
                    img_lock1.transform.DORotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutElastic);
                    sound1.PlaySound(se_name.LOCK);
                    btn_ads.SetActive(true);
                }
                break;

            case 4:
                cha_img.GetComponent<Image>().sprite = general1.sprite_menu(1, "cha5");
                if (!general1.save1.character_open[4] && !general1.save1.fullversion) {
                    img_lock1.SetActive(true);
                    img_lock1.transform.localRotation = Quaternion.Euler(0, 0, -20);
                    img_lock1.transform.DORotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutElastic);
                    sound1.PlaySound(se_name.LOCK);
                    btn_ads.SetActive(true);
                }
                break;
        
        }
    }

    // ----------------------------------------------------------
    // sc_mark_fadeout
    // ----------------------------------------------------------
    void sc_mark_fadeout() {
        // Runs once. Later scrolls return here without starting new fades.
        if (!sc_mark_disp_on) { return; }
        sc_mark_disp_on = false;
        // Fades each mark's SpriteRenderer alpha to 0 over 2 s. The looping move and scale tweens
        // from Start keep running.
        var fadeImage = img_sc1.GetComponent<SpriteRenderer>(); DOTween.ToAlpha(() => fadeImage.color, color => fadeImage.color = color, 0f, 2.0f);
        var fadeImage2 = img_sc2.GetComponent<SpriteRenderer>(); DOTween.ToAlpha(() => fadeImage2.color, color => fadeImage2.color = color, 0f, 2.0f);
    }

    // ----------------------------------------------------------
    // disp_upgrade
    // ----------------------------------------------------------
    void disp_upgrade() {
        text_upgrade.text = general1.string_localize("全てのロックの解除\n広告の解除", "Remove all locks\nRemove ads", "解除所有封鎖部分\n取消廣告", "全部解锁\n去除广告", "잠금 모두 해제\n광고 해제", "Tout déverrouiller\nSupprimer la publicité");
        text_restore.text = general1.string_localize("復元する", "RESTORE", "要恢復", "要恢复", "복원", "Restaurer");
        text_purchased.text = general1.string_localize("購入済み", "Purchased", "已購買", "已购买", "구입 완료", "Acheté");

        // iap_price1 is a price string taken from pdata. This method only copies it into the
        // button text.
        text_payment.text = general1.pdata.iap_price1;
        // In the full version, the purchase and restore buttons give way to the purchased mark and
        // the stage locks are hidden. In the free version, the reverse is shown.
        if (general1.save1.fullversion) {
            btn_payment.SetActive(false);
            btn_restore.SetActive(false);
            img_purchased.SetActive(true);
            img_lock2.SetActive(false);
            img_lock3.SetActive(false);
            img_lock4.SetActive(false);
        }
        else {
            btn_payment.SetActive(true);
            btn_restore.SetActive(true);
            img_purchased.SetActive(false);
            img_lock2.SetActive(true);
            img_lock3.SetActive(true);
            img_lock4.SetActive(true);
        }
    }

    // ----------------------------------------------------------
    // メール送信
    // ----------------------------------------------------------
    public void OpenMailer() {

        // The body ends with device, OS, app version and system language below a divider, with
        // blank lines left above for the user's message.
        string device1 = SystemInfo.deviceModel;
        string ver1 = general1.THIS_APP_VERSION;

        string body_data = "\n\n\n ---------------------- \n";
        body_data += "Device   : " + device1 + "\n";
        body_data += "OS       : " + SystemInfo.operatingSystem + "\n";
        body_data += "Ver      : " + ver1 + "\n";
        body_data += "Language : " + Application.systemLanguage.ToString() + "\n";
        // Percent-encodes the body so that newlines, spaces and colons survive inside the mailto
        // URI.
        body_data = Uri.EscapeDataString(body_data);
        Application.OpenURL("mailto:support@mail.example?subject=UkiyoWave&body=" + body_data);

    }

    public void open_twitter() {
        // Opens one of two social profile pages, chosen by whether the system language is
        // Japanese.
        if (Application.systemLanguage == SystemLanguage.Japanese) {
            Application.OpenURL("https://twitter.com/example_dev");
        }
        else {
            Application.OpenURL("https://twitter.com/example_game");
        }

    }

    // ----------------------------------------------------------
    // メニュー画像変化エフェクト
    // ----------------------------------------------------------
    void disp_eff_howto() {

        // Maps stage pages 4..7 to check_howto indices 0..3. For example, menu_pic 6 gives 2, and
        // pages 0..3 return early.
        int check_no = general1.save1.menu_pic - 4;
        if (check_no < 0 || check_no > 3) {
            return;
        }

        // In the free version, only the first stage (index 0) pulses, because the other stages are
        // locked.
        if (!general1.save1.fullversion && check_no != 0) {
            return;
        }

        if (!general1.save1.check_howto[check_no]) {
            // While the panel is unseen, a pulse fires at counts 1, 71, 141 and so on. Each pulse
            // grows the effect from 1.5 to 2.0 and fades its alpha from 1 to 0 over 1 s.
            if (general1.pdata.cnt % 70 == 1) {

                eff_howto.SetActive(true);
                eff_howto.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
                eff_howto.transform.DOScale(new Vector3(2.0f, 2.0f, 1.0f), 1.0f);
                eff_howto.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                var fadeImage = eff_howto.GetComponent<Image>(); DOTween.ToAlpha(() => fadeImage.color, color => fadeImage.color = color, 0f, 1.0f);
            }
        }
        else {
            // Once that stage's how-to has been viewed, the effect is hidden for good.
            eff_howto.SetActive(false);
        }

    }

    // ----------------------------------------------------------
    // apple
    // ----------------------------------------------------------
    void ios_store_review() {
        if (general1.save1.review_dialog) { return; }

        if (general1.save1.play_count[0] >= 3 && general1.save1.menu_pic == 3) {
        }
    }
}
