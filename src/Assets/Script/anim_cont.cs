/*
 * Runs a fixed pool of 240 short-lived visual effects such as splashes, sparkles, flying pickups,
 * score numbers and clouds. effect_set claims the lowest free slot in the effdata array, creates a
 * sprite, Spine or number object under a parent, and seeds that slot's motion values by type.
 * anim_update is meant to run once per game frame: it advances every slot's frame counter, then
 * moves, scales, spins or fades each live effect by its type, and frees it at a fixed count.
 * end_num, shared by all methods, bounds every scan. Start must have run before any other method,
 * because they all rely on general1 and pf_sprite.
 */
using UnityEngine;

/// <summary>
/// Selects both the setup branch in effect_set and the per-frame branch in anim_update. NONE is the
/// first value, so it is also the default of a new slot, and it marks a slot as free. Types with no
/// lifetime check in anim_update stay alive until one of the delete methods removes them.
/// </summary>
public enum efftype {
	NONE,
	SPLASH1,
	SPLASH_BOARD,
	SPLASH_JUMP1,
	SPLASH_JUMP2,
	SPLASH_EXP,
	SPLASH_CHAKUSUI,
	SPLASH_WHALE1,
	SPLASH_WHALE2,
	SPLASH_WHALE3,
	SPLASH_ROCK1,
	SPLASH_ROCK2,
	SPLASH_FISH,
	SHINE_S1,
	SHINE_S2,
	SHINE_S3,
	SHINE_COIN,
	WING,
	POINT_PLAY,
	POINT_COMBO,
	POINT_RESULT,
	FISH1_GET,
	COIN_GET,
	FIRE_GET,
	FIRE_MINI,
	FIRE_UMIBOUZU_DEATH,
	COMBO_NUMBER,
	CHIDORI,
	TSURU,
	ARROW,
	KAMINARI,
	BOAT_HAT0,
	BOAT_HAT1,
	BOAT_HAT2,
	ROCK_HIT,
	FAN_DARK,
	OIWA_BREAK,
	OIWA_DEBRIS,
	SMOKE,
	TUTORIAL_LOWER_LIMIT,
	CLOUD1,
	CLOUD2,
	MENU_CLOUD,
	COMPLETE,
	DEBUG_DOT,
}

/// <summary>
/// One pool slot. The whole struct is overwritten in place when the slot is reused, so fields that
/// a type does not set keep whatever the previous occupant left in them.
/// </summary>
[System.Serializable]
public struct effect
{
	public efftype type;
	public SpriteRenderer render;
	public GameObject obj;
	public Transform transf;
	/// <summary>
	/// Set only by effdata_set_sprite to the parent's instance ID; effect_set first resets it to 0,
	/// so effects built without that helper keep 0.
	/// </summary>
	public int parent_gameobject_id;	//消去時に対応する親ゲームオブジェクトを調べるため
	/// <summary>
	/// cnt is the effect's age in anim_update calls and drives every timing; prm1 is a per-type
	/// value: a sprite index, a starting orbit angle, the number to show, or a live rotation in
	/// degrees for SMOKE.
	/// </summary>
	public int cnt,prm1;
	/// <summary>
	/// Displacement added to localPosition on each update, in the parent's local units per frame.
	/// </summary>
	public Vector2 speed;
	public float scale;
	/// <summary>
	/// Expected to be 1 or -1; multiplying the x scale or x speed by it mirrors the effect
	/// horizontally.
	/// </summary>
	public float flip;
	/// <summary>
	/// time accumulates 1/FRAMERATE seconds per update. angle is a base rotation for WING and a
	/// spin rate in degrees per frame for OIWA_BREAK.
	/// </summary>
	public float time,angle,pos2;
	/// <summary>
	/// pos holds the orbit centre for FIRE_MINI, because that effect recomputes its position from
	/// scratch on every frame.
	/// </summary>
	public Vector3 pos,pos3;
}

public class anim_cont : MonoBehaviour {

	/// <summary>
	/// Default parent for the short effect_set overloads that take no parent argument.
	/// </summary>
	[SerializeField]
	private GameObject root;

	private general general1;

	private GameObject pf_sprite;

	string[] image_spl_board={"image/splash_a1","image/splash_a2","image/splash_a3","image/splash_a4","image/splash_a5"};
	string[] image_spl_jump1={"image/splash_b0","image/splash_b1","image/splash_b2","image/splash_b3","image/splash_b4"};
	string[] image_spl_jump2={"image/splash_c1","image/splash_c2","image/splash_c3","image/splash_c4"};
	string[] image_spl_dot={"eff_spl1","eff_spl2","eff_spl3"};
	string[] image_cloud={"cloud1","cloud2","cloud3","cloud4","cloud5","cloud6","cloud7","cloud8"};
	string[] image_whale_sp={"whale_sp1","whale_sp2","whale_sp3","whale_sp4"};
	string[] image_chidori={"chidori1","chidori1","chidori1","chidori1","chidori2","chidori2","chidori3","chidori3"};
	string[] image_oiwa_break={"oiwa_break4","oiwa_break5","oiwa_break6"};
	string[] image_oiwa_debris={"oiwa_break1","oiwa_break2","oiwa_break3"};

	/// <summary>
	/// Pool size. CHIDORI and TSURU also use it as their lifetime, so they are deleted at cnt 240.
	/// </summary>
	private const int EFFECT_MAX=240;
	/// <summary>
	/// Highest slot index that any scan visits. effect_set raises it when it fills a higher slot,
	/// and anim_update lowers it by at most one per call when the top slot is free. It is therefore
	/// an upper bound, not a count of live effects.
	/// </summary>
	private int end_num;
	private effect[] effdata=new effect[EFFECT_MAX];

	/// <summary>
	/// Equals π/180. Example: 90 * RADIAN ≈ 1.5708, so Mathf.Cos(90*RADIAN) ≈ 0.
	/// </summary>
	private float RADIAN=0.017453292f;	//ラジアンに変換

	/// <summary>
	/// Unity calls Start before this component's first Update. effect_set and anim_update
	/// dereference general1 and pf_sprite, so calling them any earlier would throw.
	/// </summary>
	void Start ()
	{
		general1=GameObject.Find("main_controler").GetComponent<general>();
		pf_sprite = Resources.Load<GameObject>("pf_sprite");

		end_num=0;

		// Already true for a freshly allocated array, because NONE is the enum's zero value. The
		// loop states it explicitly and sets end_num's scan range to hold only free slots.
		for(int n=0;n<EFFECT_MAX;n++){
			effdata[n].type=efftype.NONE;
		}
	}

	/// <summary>
	/// Spawns at pos under root with flip 1, scale 1, rotation 0 and prm1 0.
	/// </summary>
	public void effect_set(efftype type,Vector3 pos){
		effect_set(type,pos,1f,1f,0f,0,root);
	}
	/// <summary>
	/// Like the overload above, but passes prm as prm1, which is the sprite index or number for
	/// types that use it.
	/// </summary>
	public void effect_set(efftype type,Vector3 pos,int prm){
		effect_set(type,pos,1f,1f,0f,prm,root);
	}

	/// <summary>
	/// Variant with an explicit parent and no rotation argument; rotate1 is passed as 0.
	/// </summary>
	public void effect_set(efftype type,Vector3 pos1,float flip,float scale1,int prm1,GameObject parent){
		effect_set(type,pos1,flip,scale1,0f,prm1,parent);
	}

	/// <summary>
	/// Core spawner. rotate1 is a rotation in degrees or a direction for most types, but SPLASH1
	/// treats it as a speed factor. parent must not be null for any type that creates an object.
	/// prm1 must be a valid index for the types that use it as an array index: SPLASH_JUMP1 takes
	/// 0–4, SPLASH_JUMP2 0–3, OIWA_BREAK 0–2 and CLOUD1 0–7. An out-of-range value throws
	/// IndexOutOfRangeException after the slot has already been claimed.
	/// </summary>
	public void effect_set(efftype type,Vector3 pos1,float flip,float scale1,float rotate1,int prm1,GameObject parent)
	{
		// Rejects a spawn whose x lies outside half the screen width on either side. Example: with
		// SC_WIDTH 720, the allowed range is -360 to 360. The check uses the caller's pos1 even
		// for CHIDORI, TSURU, ARROW and KAMINARI, which later replace the position with their own.
		if(pos1.x<-general1.SC_WIDTH/2f || pos1.x>general1.SC_WIDTH/2f){	//画面の範囲内かどうか判定します
			return;
		}

		// Once the scan range passes slot 160, new SPLASH1 spray is dropped so that the remaining
		// slots stay free for other effects. Other types are not affected by this limit.
		if(end_num>160 && type==efftype.SPLASH1){	//しぶきは削除される
			return;
		}

		// Linear search for the lowest free slot, so freed low slots are reused first and end_num
		// tends to stay small.
		int n=-1;
		for(int i=0;i<EFFECT_MAX;i++){
			if(effdata[i].type==efftype.NONE){
				n=i;
				break;
			}
		}
		// Pool full: the request is logged and ignored, and no object is created.
		if(n<0){
			Debug.Log("effect登録できず: "+type);
			return;
		}
		// Widens the range that anim_update and the delete methods scan so that it includes the
		// new slot.
		if(end_num<n){ end_num=n; }

		// Resets the fields that every update branch reads. Slots are reused, so leaving these
		// unset would carry the previous effect's age, scale and motion into the new one.
		effdata[n].cnt=0;
		effdata[n].time=0f;
		effdata[n].type=type;
		effdata[n].prm1=prm1;
		effdata[n].flip=flip;
		effdata[n].scale=scale1;
		effdata[n].speed=Vector2.zero;
		effdata[n].parent_gameobject_id=0;

		switch(effdata[n].type){
		case efftype.NONE:
			break;
		case efftype.SPLASH1:
			// Random launch angle between 0° and 40° above the horizontal. flip decides whether
			// the spray goes left or right.
			float angle=Random.Range(0f,40f);

			effdata_set_sprite(n,pos1,parent);
			// The slot index picks one of three dot sprites, so consecutive slots cycle through
			// the variants.
			effdata[n].render.sprite = general1.sprite_menu(1,image_spl_dot[n%3]);
			effdata[n].transf.localScale = new Vector3(scale1*flip , scale1 , 1f);
			effdata[n].render.color = general1.pdata.splash_color;
			effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , Random.Range(10f,40f) );
			// Speed is 5 × rotate1² along the launch angle. Example: rotate1 = 2 and angle = 30°
			// give about (17.3·flip, 10). anim_update then adds a further fixed 1 unit per frame
			// of fall.
			effdata[n].speed = new Vector2(5*flip*rotate1*rotate1*Mathf.Cos(angle*RADIAN),5*rotate1*rotate1*Mathf.Sin(angle*RADIAN));
			break;

		case efftype.SPLASH_BOARD:
			effdata_set_sprite(n,pos1,parent);
			// Scale starts near zero here; anim_update grows it to full size over 8 frames and
			// then shrinks it.
			effdata[n].render.sprite = Resources.Load<Sprite>(image_spl_board[Random.Range(0,5)]);
			effdata[n].render.color = general1.pdata.splash_color;
			effdata[n].transf.localScale = new Vector3(0.01f, 0.01f , 1f);
			effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , rotate1);
			// Moves 0.8 units per frame opposite to the board's facing, along rotate1.
			effdata[n].speed = new Vector2( -effdata[n].flip*0.8f*Mathf.Cos(rotate1*RADIAN), -effdata[n].flip*0.8f*Mathf.Sin(rotate1*RADIAN));
			break;

		case efftype.SPLASH_JUMP1:
			effdata_set_sprite(n,pos1,parent);
			// prm1 chooses the animation frame from image_spl_jump1.
			effdata[n].render.sprite = Resources.Load<Sprite>(image_spl_jump1[prm1]);
			effdata[n].render.color = general1.pdata.splash_color;
			effdata[n].transf.localScale = new Vector3(1f*effdata[n].flip , 1f , 1f);
			effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , rotate1);
			// Unit speed along rotate1 minus 90°, which is perpendicular to the sprite's own
			// rotation.
			effdata[n].speed = new Vector2( Mathf.Cos((rotate1-90f)*RADIAN), Mathf.Sin((rotate1-90f)*RADIAN));
			break;

		case efftype.SPLASH_JUMP2:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = Resources.Load<Sprite>(image_spl_jump2[prm1]);
			effdata[n].render.color = general1.pdata.splash_color;
			effdata[n].transf.localScale = new Vector3(1f*effdata[n].flip , 1f , 1f);
			effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , rotate1);
			// Unit speed opposite to flip along rotate1, the same direction rule as SPLASH_BOARD
			// but at full speed.
			effdata[n].speed = new Vector2(-effdata[n].flip*Mathf.Cos(rotate1*RADIAN), -effdata[n].flip*Mathf.Sin(rotate1*RADIAN));
			break;

		case efftype.SPLASH_EXP:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"splash_exp");
			effdata[n].transf.localScale = new Vector3(scale1 , scale1 , 1f);
			effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , Random.Range(0f,180f) );
			break;

		case efftype.SPLASH_CHAKUSUI:
			// Spine-based effect: it has no SpriteRenderer, is tinted with splash_color, and plays
			// "animation" once at 1.8× speed. anim_update removes it at cnt 60.
			effdata[n].obj = GameObject.Instantiate(Resources.Load<GameObject>("pf_chakusui"));
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			effdata[n].transf.localPosition = pos1;
			effdata[n].transf.localScale = new Vector3(scale1,scale1,1f);
			effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , rotate1);
			effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetColor(general1.pdata.splash_color);
			effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0 , "animation" , false).TimeScale=1.8f;
			break;

		case efftype.SPLASH_WHALE1:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = Resources.Load<Sprite>("image/whale_sp6");
			// Starts invisible at scale 0; anim_update sets the scale from cnt on every frame.
			effdata[n].transf.localScale = new Vector3(0f,0f,1f);
			break;

		case efftype.SPLASH_WHALE2:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,image_whale_sp[Random.Range(0,4)]);
			effdata[n].transf.localScale = new Vector3(0f,0f,1f);
			// The caller's position is overridden with a fixed point 128 units above the parent's
			// origin.
			effdata[n].transf.localPosition = new Vector3(0f,128f,0f);
			// Rises at 12 units per frame and loses 0.4 each update, so it reaches zero at cnt 30,
			// the frame on which it is deleted.
			effdata[n].speed = new Vector2(0f,12f);
			break;

		case efftype.SPLASH_WHALE3:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"whale_sp5");
			effdata[n].transf.localScale = new Vector3(0f,0f,1f);
			// Starts 240 units above the parent's origin with a random x offset of ±40.
			effdata[n].transf.localPosition = new Vector3(Random.Range(-40f,40f),240f,0f);
			// Launches at 8 units per frame directly away from the parent's origin. Example: x = 0
			// gives (0, 8), and x = 40 gives about (1.3, 7.9).
			effdata[n].speed = new Vector2(8*effdata[n].transf.localPosition.normalized.x,8*effdata[n].transf.localPosition.normalized.y);
			break;

		case efftype.SPLASH_ROCK1:
			effdata[n].obj = GameObject.Instantiate(Resources.Load<GameObject>("pf_rock_sp"));
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			effdata[n].transf.localPosition = pos1;
			effdata[n].transf.localScale = new Vector3(100f,100f,1f);
			effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0 , "anim1" , false).TimeScale=1.0f;
			break;

		case efftype.SPLASH_ROCK2:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"whale_sp5");
			effdata[n].transf.localScale = new Vector3(0f,0f,1f);
			effdata[n].transf.localPosition = pos1;
			effdata[n].speed = new Vector2(8*effdata[n].flip,8f);
			// The caller's scale1 is replaced by 0.5, which anim_update then grows by 1% per
			// frame.
			effdata[n].scale=0.5f;
			break;

		case efftype.SPLASH_FISH:
			effdata[n].obj = GameObject.Instantiate(Resources.Load<GameObject>("pf_fish_sp"));
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			effdata[n].transf.localPosition = pos1;
			effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0 , "anim1" , false).TimeScale=2.0f;
			break;

		case efftype.SHINE_S1:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"eff_shine1");
			effdata[n].speed = new Vector2(1.8f*Mathf.Cos(rotate1*RADIAN),1.8f*Mathf.Sin(rotate1*RADIAN));
			// Pushes the start point 20 speed steps outward, which is 36 units along rotate1, so
			// the sparkle appears away from the spawn point.
			effdata[n].transf.localPosition += new Vector3(20f*effdata[n].speed.x,20f*effdata[n].speed.y,0f);
			effdata[n].scale=Random.Range(0.2f,0.8f);
			effdata[n].transf.localScale = new Vector3(effdata[n].scale , effdata[n].scale , 1f);
			break;

		case efftype.SHINE_S2:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"eff_shine2");
			effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , Random.Range(0f,360f) );
			// Pops upward at 1.2 units per frame; anim_update's gravity of 0.1 per frame brings it
			// to a stop around cnt 12.
			effdata[n].speed = new Vector2(0f,1.2f);
			break;

		case efftype.SHINE_S3:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"eff_shine3");
			effdata[n].scale=0.8f;
			effdata[n].transf.localScale = new Vector3(effdata[n].scale , effdata[n].scale , 1f);
			break;

		case efftype.SHINE_COIN:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"eff_shine4");
			break;

		case efftype.WING:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"eff_smoke");
			effdata[n].speed = new Vector2(2f*Mathf.Cos(rotate1*RADIAN),2f*Mathf.Sin(rotate1*RADIAN));
			effdata[n].scale=scale1;
			effdata[n].transf.localScale = new Vector3(effdata[n].scale , effdata[n].scale , 1f);
			// Random starting rotation; anim_update adds 2° per frame on top of it.
			effdata[n].angle=Random.Range(0f,360f);
			break;

		case efftype.FISH1_GET:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"fish1");
			// Aims at general1.score_disp_pos in 45 equal steps. anim_update applies 44 of them,
			// from cnt 17 to cnt 60, so the icon stops about one step short of that point when it
			// is deleted.
			effdata[n].speed = new Vector2((general1.score_disp_pos.x-pos1.x)/45f,(general1.score_disp_pos.y-pos1.y)/45f);
			break;

		case efftype.COIN_GET:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"coin1");
			effdata[n].speed = new Vector2((general1.score_disp_pos.x-pos1.x)/45f,(general1.score_disp_pos.y-pos1.y)/45f);
			effdata[n].transf.localScale = new Vector3(scale1,scale1,1f);
			break;

		case efftype.FIRE_GET:
			effdata[n].obj = GameObject.Instantiate(Resources.Load<GameObject>("pf_fire"));
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			effdata[n].transf.localPosition = pos1;
			effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0 , "normal" , false).TimeScale=2f;
			effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetColor(new Color(0.2f,0.6f,0.8f,1f));
			effdata[n].transf.localScale = new Vector3(scale1*100f,scale1*100f,1f);
			// Aims at general1.combo_disp_pos in 40 steps. anim_update moves it from cnt 9 to cnt
			// 48 inclusive, which is exactly 40 steps, so it arrives on its deletion frame.
			effdata[n].speed = new Vector2((general1.combo_disp_pos.x-pos1.x)/40f,
											(general1.combo_disp_pos.y-pos1.y)/40f);
			break;

		case efftype.FIRE_MINI:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"fire_mini");
			// The sprite helper already filled in obj, so this reassigns the same transform.
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.localScale = new Vector3(1f,1f,1f);
			// Records the spawn point as the orbit centre for anim_update. prm1 is the starting
			// orbit angle in degrees.
			effdata[n].pos=pos1;
			break;

		case efftype.FIRE_UMIBOUZU_DEATH:
			effdata[n].obj = GameObject.Instantiate(Resources.Load<GameObject>("pf_fire"));
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			effdata[n].transf.localPosition = pos1;
			effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0 , "normal" , false).TimeScale=1;
			effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetColor(new Color(0.1f,0.1f,0.1f,1f));
			effdata[n].transf.localScale = new Vector3(scale1*100f,scale1*100f,1f);
			break;

		case efftype.POINT_PLAY:
			effdata[n].obj = GameObject.Instantiate(Resources.Load<GameObject>("pf_number"));
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			// Clamps the number to stay 48 units inside ±PLAYER_LIMITX and no lower than y = -560,
			// so a popup near an edge remains readable.
			if(pos1.x<-general1.PLAYER_LIMITX+48){ pos1.x=-general1.PLAYER_LIMITX+48; }
			if(pos1.x> general1.PLAYER_LIMITX-48){ pos1.x= general1.PLAYER_LIMITX-48; }
			if(pos1.y<-560f){ pos1.y=-560f; }
			effdata[n].transf.localPosition = pos1;
			effdata[n].transf.localScale = new Vector3(0.4f , 0.4f , 1f);
			// Rises at 3.5 units per frame. anim_update slows it by 0.1 per frame until it reaches
			// about 0.2, then keeps that slow drift.
			effdata[n].speed = new Vector3(0f,3.5f,0f);
			// prm1 is the value passed to set_pf_number, which fills in the instantiated number
			// object.
			general1.set_pf_number(prm1,true,effdata[n].obj,Color.white,true);
			break;

		case efftype.POINT_COMBO:
			effdata[n].obj = GameObject.Instantiate(Resources.Load<GameObject>("pf_number"));
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			effdata[n].transf.localPosition = pos1;
			effdata[n].transf.localScale = new Vector3(0.5f , 0.5f , 1f);
			effdata[n].speed = new Vector3(0f,0.25f,0f);
			general1.set_pf_number(prm1,true,effdata[n].obj,new Color(0.9f,0.23f,0.23f,1f),true);
			// Flag on shared player data that stays true while this combo popup is alive;
			// anim_update clears it when the popup is deleted at cnt 120.
			general1.pdata.disp_combo_point=true;
			break;

		case efftype.POINT_RESULT:
			effdata[n].obj = GameObject.Instantiate(Resources.Load<GameObject>("pf_number"));
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			effdata[n].transf.localPosition = pos1;
			effdata[n].transf.localScale = new Vector3(scale1 , scale1 , 1f);
			general1.set_pf_number(prm1,false,effdata[n].obj,new Color(0f,0f,0f,1f),true);
			break;

		case efftype.COMBO_NUMBER:
			effdata[n].obj = GameObject.Instantiate(Resources.Load<GameObject>("pf_combo_num"));
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			// Each larger prm1 gets a slightly more negative z. Example: prm1 = 12 gives z =
			// -100.12 and prm1 = 13 gives -100.13, so overlapping numbers sort by value.
			pos1.z=-100f-prm1*0.01f;
			effdata[n].transf.localPosition = pos1;
			effdata[n].scale=0.1f;
			effdata[n].transf.localScale = new Vector3(0.1f , 0.1f , 1f);
			effdata[n].speed = new Vector3(0f,0f,0f);
			general1.set_pf_number(prm1,false,effdata[n].obj,Color.black,true);
			break;

		case efftype.CHIDORI:
			// Ignores pos1 and spawns at a random point up and to the right of the parent's
			// origin. It then flies left while slowing and climbing.
			pos1=new Vector3(Random.Range(200f,600f),Random.Range(80f,240f),0f);
			effdata[n].speed = new Vector2(-22f,8f);
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"chidori1");
			effdata[n].transf.localScale = new Vector3(1f,1f,1f);
			break;

		case efftype.TSURU:
			// Spawns around (440, 280) with ±40 jitter. The looping Spine animation and the motion
			// rules match CHIDORI.
			pos1=new Vector3(Random.Range(-40f,40f)+440f,Random.Range(-40f,40f)+280f,0f);
			effdata[n].speed = new Vector2(-18f,6f);
			effdata[n].obj = GameObject.Instantiate(Resources.Load<GameObject>("pf_tsuru"));
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			effdata[n].transf.localPosition = pos1;
			effdata[n].transf.localScale = new Vector3(100f,100f,1f);
			effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0 , "normal" , true).TimeScale=1.0f;
			break;

		case efftype.ARROW:
			// z = 50 places the arrow behind objects at z = 0.
			pos1=new Vector3(Random.Range(200f,600f),Random.Range(180f,360f),50f);
			effdata[n].speed = new Vector2(-12f,8f);
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"arrow");
			effdata[n].transf.localScale = new Vector3(1f,1f,1f);
			effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , -20f );
			break;

		case efftype.KAMINARI:
			effdata[n].obj = GameObject.Instantiate(Resources.Load<GameObject>("pf_kaminari"));
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			// Fixed at 560 units above the parent's origin at 180× scale, whatever pos1 was. It
			// plays once at half speed.
			effdata[n].transf.localPosition = new Vector3(0f,560f,0f);
			effdata[n].transf.localScale = new Vector3(180f,180f,1f);
			effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0 , "anim1" , false).TimeScale=0.5f;
			break;

		case efftype.BOAT_HAT0:
			// The three hat variants differ only in launch velocity and, in anim_update, in
			// gravity, spin and lifetime.
			effdata[n].speed = new Vector2(-1f*flip,0.5f);
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"boat_hat");
			effdata[n].transf.localScale = new Vector3(0.9f*flip , 0.9f , 1f);
			break;

		case efftype.BOAT_HAT1:
			effdata[n].speed = new Vector2(-3.2f*flip,0.5f);
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"boat_hat");
			effdata[n].transf.localScale = new Vector3(0.9f*flip , 0.9f , 1f);
			break;

		case efftype.BOAT_HAT2:
			effdata[n].speed = new Vector2(1f*flip,4.5f);
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"boat_hat");
			effdata[n].transf.localScale = new Vector3(0.9f*flip , 0.9f , 1f);
			break;

		case efftype.ROCK_HIT:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"hit_eff_rock");
			effdata[n].transf.localScale = new Vector3(1.2f , 1.2f , 1f);
			break;

		case efftype.FAN_DARK:
			effdata[n].speed = new Vector2(-1f,6f);
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"fan_dark");
			effdata[n].transf.localScale = new Vector3(1f , 1f , 1f);
			break;

		case efftype.OIWA_BREAK:
			// Spin rate of ±3° per frame, which anim_update multiplies by cnt.
			effdata[n].angle=Random.Range(-3f,3f);
			float rand=Random.Range(-1f,1f);
			// prm1 0, 1 and 2 give upward speeds of 2, 1 and 0, plus a random sideways drift of
			// ±1, so the pieces separate vertically.
			if(prm1==0){ effdata[n].speed = new Vector2(rand,2f); }
			if(prm1==1){ effdata[n].speed = new Vector2(rand,1f); }
			if(prm1==2){ effdata[n].speed = new Vector2(rand,0f); }
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = general1.sprite_menu(1,image_oiwa_break[effdata[n].prm1]);
			effdata[n].transf.localScale = new Vector3(scale1 , scale1 , 1f);
			break;

		case efftype.OIWA_DEBRIS:
			// Random speed of 0.8–1.6 units per frame along rotate1. The sprite starts 8 steps out
			// along that path, like SMOKE below.
			float speed=Random.Range(0.8f,1.6f);
			effdata[n].speed = new Vector2(speed*Mathf.Cos(rotate1*RADIAN),speed*Mathf.Sin(rotate1*RADIAN));
			effdata_set_sprite(n,pos1+new Vector3(effdata[n].speed.x*8f,effdata[n].speed.y*8f,0f),parent);
			// The slot index chooses one of three debris sprites.
			effdata[n].render.sprite = general1.sprite_menu(1,image_oiwa_debris[n%3]);
			effdata[n].transf.localScale = new Vector3(scale1 , scale1 , 1f);
			break;

		case efftype.SMOKE:
			effdata[n].speed = new Vector2(2f*Mathf.Cos(rotate1*RADIAN),2f*Mathf.Sin(rotate1*RADIAN));
			effdata_set_sprite(n,pos1+new Vector3(effdata[n].speed.x*8f,effdata[n].speed.y*8f,0f),parent);
			effdata[n].render.sprite = general1.sprite_menu(1,"eff_smoke");
			effdata[n].transf.localScale = new Vector3(scale1,scale1 , 1f);
			// prm1 is reused as the current rotation in degrees: a random start that anim_update
			// advances by 2 per frame.
			effdata[n].prm1=Random.Range(0,360);
			effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , effdata[n].prm1 );
			effdata[n].render.color = new Color(0.12f,0.15f,0.18f,1f);
			break;

		case efftype.TUTORIAL_LOWER_LIMIT:
			effdata_set_sprite(n,pos1,parent);
			effdata[n].render.sprite = Resources.Load<Sprite>("image/dummy");
			// A 430×16 bar drawn from a plain sprite, tinted red. anim_update pulses its alpha and
			// never deletes it.
			effdata[n].transf.localScale = new Vector3(430f , 16f , 1f);
			effdata[n].render.color = new Color(1f,0f,0f,1f);
			break;

		case efftype.CLOUD1:
			effdata_set_sprite(n,pos1,parent);
			// prm1 chooses which of the eight cloud sprites to use.
			effdata[n].render.sprite = general1.sprite_menu(1,image_cloud[prm1]);
			effdata[n].transf.localScale = new Vector3(1.5f,1.5f , 1f);
			break;

		case efftype.CLOUD2:
			effdata[n].obj = GameObject.Instantiate(Resources.Load<GameObject>("pf_cloudblack"));
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			effdata[n].transf.localPosition = pos1;
			effdata[n].transf.localScale = new Vector3(100f*scale1,100f*scale1,1f);
			// Looping Spine cloud with a random playback speed of 0.2–0.6. anim_update has no
			// branch for this type, so it stays until deleted.
			effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0 , "normal" , true).TimeScale=Random.Range(0.2f,0.6f);
			break;

		case efftype.MENU_CLOUD:
			effdata[n].obj = GameObject.Instantiate(Resources.Load<GameObject>("pf_cloud_title"));
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			effdata[n].transf.localPosition = pos1;
			effdata[n].transf.localScale = new Vector3(100f*scale1,100f*scale1,1f);
			effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0 , "anim1" , true).TimeScale=Random.Range(0.6f,1.2f);
			effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetColor(general1.pdata.menu_back_color);
			break;

		case efftype.COMPLETE:
			// Occupies a slot without creating anything, so it works as a marker that
			// count_effect_type can see until a delete method frees it.
			break;

		case efftype.DEBUG_DOT:
			effdata[n].obj = GameObject.Instantiate(pf_sprite);
			effdata[n].render = effdata[n].obj.GetComponent<SpriteRenderer>();
			effdata[n].render.color = new Color(0f,1f,0f,1f);
			effdata[n].render.sprite = general1.sprite_menu(1,"dummy");
			// Sorting order 20 draws the dot above the other effect sprites, which the helper sets
			// to order 0.
			effdata[n].render.sortingOrder = 20;
			effdata[n].transf = effdata[n].obj.transform;
			effdata[n].transf.parent = parent.transform;
			effdata[n].transf.localPosition = pos1;
			effdata[n].transf.localScale = new Vector3(2.5f,2.5f,1f);
			effdata[n].speed = Vector2.zero;
			break;
		}
	}

	/// <summary>
	/// Instantiates the shared sprite prefab, parents it, and positions it in the parent's local
	/// space. It resets scale and sorting order because the prefab instance may carry other values.
	/// It also records the parent's instance ID, which is the only way delete_effect_same_parent
	/// finds these effects.
	/// </summary>
	private void effdata_set_sprite(int n , Vector3 pos1 , GameObject parent){
		effdata[n].obj = GameObject.Instantiate(pf_sprite);
		effdata[n].render = effdata[n].obj.GetComponent<SpriteRenderer>();
		effdata[n].render.sortingOrder=0;
		effdata[n].transf = effdata[n].obj.transform;
		effdata[n].transf.parent = parent.transform;
		effdata[n].transf.localPosition = pos1;
		effdata[n].transf.localScale = Vector3.one;
		effdata[n].parent_gameobject_id=parent.GetInstanceID();
	}

	/// <summary>
	/// Advances every slot by one frame. Call it once per game frame: all lifetimes, fades and
	/// speeds are counted in calls to this method, not in seconds. A slot deleted during the scan
	/// becomes free immediately, and Unity destroys its object at the end of the frame.
	/// </summary>
	public void anim_update(){
		for(int n=0;n<=end_num;n++){
			// Runs on free slots too. This is harmless, because effect_set zeroes cnt and time on
			// reuse.
			effdata[n].cnt++;
			effdata[n].time+=1f/general1.FRAMERATE;
			switch(effdata[n].type){
			case efftype.NONE:
				break;

			case efftype.SPLASH1:
				// Drag of 1% on x and 2% on y, plus a constant 1-unit fall added to y below, so
				// the spray arcs down.
				effdata[n].speed = new Vector2(effdata[n].speed.x*0.99f,effdata[n].speed.y*0.98f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
										effdata[n].transf.localPosition.y+effdata[n].speed.y-1f,
										effdata[n].obj.transform.localPosition.z);
				if(effdata[n].cnt > 60){
					// Fades out over frames 61–90. Alpha = (90 − cnt)/30, so cnt 75 gives 0.5 and
					// cnt 90 gives 0 as the slot is freed.
					effdata[n].render.color = general1.pdata.splash_color*new Color(1f,1f,1f,(90-effdata[n].cnt)/30f);
				}
				if(effdata[n].cnt==90){ delete_effect_num(n); }
				break;

			case efftype.SPLASH_BOARD:
				// Keeps 99% of its speed and adds a pull of 0.25 downward per frame.
				effdata[n].speed = new Vector2(effdata[n].speed.x*0.99f,effdata[n].speed.y*0.99f-0.25f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
										effdata[n].transf.localPosition.y+effdata[n].speed.y,
										effdata[n].transf.localPosition.z);
				if(effdata[n].cnt < 8){
					// Grows from zero to full size over 8 frames. Example: cnt 4 gives 0.5 ×
					// scale.
					float scale1=(effdata[n].cnt/8f)*effdata[n].scale;
					effdata[n].transf.localScale = new Vector3(
										scale1*effdata[n].flip,scale1,1f);
				}else{
					// Shrinks from full size at cnt 8. Example: cnt 24 gives (40 − 24)/32 = 0.5 ×
					// scale, and deletion at cnt 30 leaves it at about 0.31 × scale.
					float scale1=((40-effdata[n].cnt)/32f)*(effdata[n].scale);
					effdata[n].transf.localScale = new Vector3(
										scale1*effdata[n].flip,scale1,1f);
				}
				if(effdata[n].cnt==30){ delete_effect_num(n); }
				break;

			case efftype.SPLASH_JUMP1:
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
															effdata[n].transf.localPosition.y+effdata[n].speed.y,
															effdata[n].transf.localPosition.z);
				effdata[n].transf.localScale *= 0.995f;
				// Fades over the last 10 frames. Alpha = (40 − cnt)/10, so cnt 35 gives 0.5.
				if(effdata[n].cnt>30){ effdata[n].render.color = general1.pdata.splash_color*new Color(1f,1f,1f,(40-effdata[n].cnt)/10f); }
				if(effdata[n].cnt==40){ delete_effect_num(n); }
				break;

			case efftype.SPLASH_JUMP2:
				effdata[n].transf.localPosition = new Vector3(
							effdata[n].transf.localPosition.x+effdata[n].speed.x,
							effdata[n].transf.localPosition.y+effdata[n].speed.y,
							effdata[n].transf.localPosition.z);
				effdata[n].transf.localScale *= 0.995f;
				if(effdata[n].cnt>30){ effdata[n].render.color = general1.pdata.splash_color*new Color(1f,1f,1f,(40-effdata[n].cnt)/10f); }
				if(effdata[n].cnt==40){ delete_effect_num(n); }
				break;

			case efftype.SPLASH_EXP:
				if(effdata[n].cnt<20){
					// Swells by 0.5% per frame for the first 19 frames while it sinks 0.5 units
					// per frame.
					effdata[n].scale *= 1.005f;
					effdata[n].obj.transform.localScale = new Vector3(effdata[n].scale,effdata[n].scale,1f);
				}
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x,
															effdata[n].transf.localPosition.y-0.5f,
															effdata[n].transf.localPosition.z);
				if(effdata[n].cnt==40){ delete_effect_num(n); }
				break;

			case efftype.SPLASH_CHAKUSUI:
				if(effdata[n].cnt == 60 ){ delete_effect_num(n); }
				break;

			case efftype.SPLASH_WHALE1:
				// Ramps in by 0.1 per frame to 1.0 at cnt 10 and holds there. From cnt 81 it ramps
				// down again: cnt 85 gives 0.5, and cnt 90 gives 0 as it is deleted.
				if(effdata[n].cnt<=10){ effdata[n].scale=effdata[n].cnt*0.1f; }
				if(effdata[n].cnt>80){ effdata[n].scale=(90-effdata[n].cnt)*0.1f; }
				effdata[n].obj.transform.localScale = new Vector3(effdata[n].scale,effdata[n].scale,1f);
				if(effdata[n].cnt==90){ delete_effect_num(n); }
				break;

			case efftype.SPLASH_WHALE2:
				effdata[n].speed = new Vector2(effdata[n].speed.x,effdata[n].speed.y-0.4f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
															effdata[n].transf.localPosition.y+effdata[n].speed.y,
															effdata[n].transf.localPosition.z);
				// Grows by 4% per frame starting from the spawn's scale1, so the zero scale set in
				// effect_set lasts only until the first update.
				effdata[n].scale=effdata[n].scale*1.04f;
				effdata[n].obj.transform.localScale = new Vector3(effdata[n].scale,effdata[n].scale,1f);
				if(effdata[n].cnt>20){ effdata[n].render.color = new Color(1f,1f,1f,(30-effdata[n].cnt)/10f); }
				if(effdata[n].cnt==30){ delete_effect_num(n); }
				break;

			case efftype.SPLASH_WHALE3:
				// Speed relaxes toward (1, −0.2): x settles where x = 0.9x + 0.1, and y settles
				// where y = 0.9y − 0.02. The effect drifts slightly right and sinks.
				effdata[n].speed = new Vector2(effdata[n].speed.x*0.9f+0.1f,effdata[n].speed.y*0.9f-0.02f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
															effdata[n].transf.localPosition.y+effdata[n].speed.y,
															effdata[n].transf.localPosition.z);
				effdata[n].scale=effdata[n].scale*1.005f;
				effdata[n].obj.transform.localScale = new Vector3(effdata[n].scale,effdata[n].scale,1f);
				// Fades in over cnt 1–9 and out from cnt 11. At cnt 10 neither branch runs, so the
				// alpha of 0.9 from the previous frame carries over.
				if(effdata[n].cnt<10){ effdata[n].render.color = new Color(1f,1f,1f,(effdata[n].cnt)/10f); }
				if(effdata[n].cnt>10){ effdata[n].render.color = new Color(1f,1f,1f,(40-effdata[n].cnt)/30f); }
				if(effdata[n].cnt==40){ delete_effect_num(n); }
				break;

			case efftype.SPLASH_ROCK1:
				if(effdata[n].cnt==120){ delete_effect_num(n); }
				break;

			case efftype.SPLASH_ROCK2:
				effdata[n].speed = new Vector2(effdata[n].speed.x*0.9f,effdata[n].speed.y*0.9f-0.05f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
															effdata[n].transf.localPosition.y+effdata[n].speed.y,
															effdata[n].transf.localPosition.z);
				effdata[n].scale=effdata[n].scale*1.01f;
				effdata[n].obj.transform.localScale = new Vector3(effdata[n].scale,effdata[n].scale,1f);
				// From cnt 11 alpha = (60 − cnt)/50, so cnt 35 gives 0.5.
				if(effdata[n].cnt>10){ effdata[n].render.color = new Color(1f,1f,1f,(60-effdata[n].cnt)/50f); }
				if(effdata[n].cnt==60){ delete_effect_num(n); }
				break;

			case efftype.SPLASH_FISH:
				if(effdata[n].cnt==30){ delete_effect_num(n); }
				break;

			case efftype.SHINE_S1:
				// Drag of 4% plus a downward pull of 0.05, then a 10% shrink per frame after cnt
				// 10.
				effdata[n].speed = new Vector2(effdata[n].speed.x*0.96f,effdata[n].speed.y*0.96f-0.05f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
															effdata[n].transf.localPosition.y+effdata[n].speed.y,
															effdata[n].transf.localPosition.z);
				if(effdata[n].cnt>10){
					effdata[n].scale=effdata[n].scale*0.9f;
					effdata[n].obj.transform.localScale = new Vector3(effdata[n].scale,effdata[n].scale,1f);
				}
				if(effdata[n].cnt==30){ delete_effect_num(n); }
				break;

			case efftype.SHINE_S2:
				// Gravity of 0.1 per frame against the initial 1.2 rise.
				effdata[n].speed = new Vector2(effdata[n].speed.x,effdata[n].speed.y-0.1f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
															effdata[n].transf.localPosition.y+effdata[n].speed.y,
															effdata[n].transf.localPosition.z);
				if(effdata[n].cnt < 16 ){
					effdata[n].scale*=1.02f;
					effdata[n].obj.transform.localScale = new Vector3(effdata[n].scale,effdata[n].scale,1f);
				}
				// Alpha = (35 − cnt)/10 over the last 10 frames.
				if(effdata[n].cnt > 25 ){ effdata[n].render.color = new Color(1f,1f,1f,(35-effdata[n].cnt)/10f); }
				if(effdata[n].cnt == 35 ){ delete_effect_num(n); }
				break;

			case efftype.SHINE_S3:
				if(effdata[n].cnt > 20 ){
					effdata[n].scale*=0.9f;
					effdata[n].obj.transform.localScale = new Vector3(effdata[n].scale,effdata[n].scale,1f);
				}
				// Spins at 3° per frame and shrinks from cnt 21 onward.
				effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , effdata[n].cnt*3 );
				if(effdata[n].cnt == 30 ){ delete_effect_num(n); }
				break;

			case efftype.SHINE_COIN:
				// The sprite can be destroyed from outside, for example together with its parent.
				// Unity's overloaded null check then reports it as null, and the slot is released
				// without touching the object.
				if(effdata[n].obj==null){
					effdata[n].type=efftype.NONE;
				}else{
					effdata[n].scale*=1.005f;
					effdata[n].obj.transform.localScale = new Vector3(effdata[n].scale,effdata[n].scale,1f);
					effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , effdata[n].cnt*2f );
					// Alpha = (60 − cnt)/30 from cnt 31, so cnt 45 gives 0.5.
					if(effdata[n].cnt>30){ effdata[n].render.color = new Color(1f,1f,1f,(60-effdata[n].cnt)/30f); }
					if(effdata[n].cnt==60){ delete_effect_num(n); }
				}
				break;

			case efftype.WING:
				effdata[n].speed = new Vector2(effdata[n].speed.x*0.98f,effdata[n].speed.y*0.98f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
														effdata[n].transf.localPosition.y+effdata[n].speed.y,
														effdata[n].transf.localPosition.z);
				if(effdata[n].cnt>20){
					effdata[n].scale*=0.96f;
					effdata[n].obj.transform.localScale = new Vector3(effdata[n].scale,effdata[n].scale,1f);
				}
				// Base angle from spawn plus 2° per frame; the smoke puff also shrinks from cnt 21
				// and fades out over cnt 31–50.
				effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , effdata[n].angle + effdata[n].cnt*2 );
				if(effdata[n].cnt>30){ effdata[n].render.color = new Color(1f,1f,1f,(50-effdata[n].cnt)/20f); }
				if(effdata[n].cnt==50){ delete_effect_num(n); }
				break;

			case efftype.FISH1_GET:
				// Spins at 12° per frame throughout. It stays in place for 16 frames before flying
				// toward the score display.
				effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , effdata[n].cnt*12f );
				if(effdata[n].cnt>16){
					effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
																effdata[n].transf.localPosition.y+effdata[n].speed.y,
																effdata[n].transf.localPosition.z);
				}
				if(effdata[n].cnt==60){ delete_effect_num(n); }
				break;

			case efftype.COIN_GET:
				// Spins faster than FISH1_GET, at 16° per frame, with the same pause-then-fly
				// timing toward the score display.
				effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , effdata[n].cnt*16f );
				if(effdata[n].cnt>16){
					effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
																effdata[n].transf.localPosition.y+effdata[n].speed.y,
																effdata[n].transf.localPosition.z);
				}
				if(effdata[n].cnt==60){ delete_effect_num(n); }
				break;

			case efftype.FIRE_GET:
				// The fire stays in place for 8 frames, then travels the 40 pre-computed steps
				// toward the combo display.
				if(effdata[n].cnt>8){
					effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
																effdata[n].transf.localPosition.y+effdata[n].speed.y,
																effdata[n].transf.localPosition.z);
				}
				if(effdata[n].cnt==48){ delete_effect_num(n); }
				break;

			case efftype.FIRE_MINI:
				// Spiral outward: radius = 10 + cnt and angle = cnt × 4° + prm1. Example: prm1 0
				// at cnt 30 gives radius 40 at 120° from the centre.
				effdata[n].transf.localPosition = new Vector3(
								effdata[n].pos.x+(10f+effdata[n].cnt)*Mathf.Cos((effdata[n].cnt*4f+effdata[n].prm1)*Mathf.PI/180f),
								effdata[n].pos.y+(10f+effdata[n].cnt)*Mathf.Sin((effdata[n].cnt*4f+effdata[n].prm1)*Mathf.PI/180f),
								effdata[n].transf.localPosition.z);
				if(effdata[n].cnt>30){ effdata[n].render.color = new Color(1f,1f,1f,(60-effdata[n].cnt)/30f); }
				if(effdata[n].cnt==60){ delete_effect_num(n); }
				break;

			case efftype.FIRE_UMIBOUZU_DEATH:
				// Rises at 1.5 units per frame while the skeleton's alpha is animated below.
				effdata[n].transf.localPosition = new Vector3(
								effdata[n].transf.localPosition.x,
								effdata[n].transf.localPosition.y+1.5f,
								effdata[n].transf.localPosition.z);
				if(effdata[n].cnt<10){ 
					// Fades in at alpha cnt/10 until cnt 9, holds at 0.9 through cnt 30, then
					// fades out as (60 − cnt)/30.
					effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetColor(new Color(0.1f,0.1f,0.1f,effdata[n].cnt/10f)); }
				if(effdata[n].cnt>30){ 
					effdata[n].obj.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetColor(new Color(0.1f,0.1f,0.1f,(60-effdata[n].cnt)/30f)); }
				if(effdata[n].cnt==60){ delete_effect_num(n); }
				break;

			case efftype.POINT_PLAY:
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
										effdata[n].transf.localPosition.y+effdata[n].speed.y,
										effdata[n].transf.localPosition.z);
				// Decelerates only while the upward speed exceeds 0.2, so after about 33 frames
				// the number keeps drifting up slowly until cnt 120.
				if(effdata[n].speed.y>0.2f){ effdata[n].speed = effdata[n].speed + new Vector2(0,-0.1f); }
				if(effdata[n].cnt == 120){ delete_effect_num(n); }
				break;

			case efftype.POINT_COMBO:
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
										effdata[n].transf.localPosition.y+effdata[n].speed.y,
										effdata[n].transf.localPosition.z);
				// The combo flag is cleared in the same step that removes the popup.
				if(effdata[n].cnt == 120){ delete_effect_num(n); general1.pdata.disp_combo_point=false; }
				break;

			case efftype.POINT_RESULT:
				// Result numbers have no motion and no lifetime; they stay until they are deleted
				// explicitly.
				break;

			case efftype.COMBO_NUMBER:
				effdata[n].transf.localPosition = 
						new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
						effdata[n].transf.localPosition.y+effdata[n].speed.y,
						effdata[n].transf.localPosition.z+0.02f);
				// Grows by 0.03 per frame from 0.1 until it is at least 0.5. Example: the 14th
				// update takes it from 0.49 to 0.52, and it stops growing there.
				if(effdata[n].scale<0.5f){
					effdata[n].scale+=0.03f;
					effdata[n].transf.localScale = new Vector3(effdata[n].scale , effdata[n].scale , 1f);
				}
				if(effdata[n].cnt == 40){ delete_effect_num(n); }
				break;

			case efftype.CHIDORI:
				// Glides with 6% drag for the first 60 frames, then speeds up by 3% on x and 5% on
				// y per frame and climbs away.
				if(effdata[n].cnt < 60){ effdata[n].speed = new Vector2(effdata[n].speed.x*0.94f,effdata[n].speed.y*0.94f); }
				else{ effdata[n].speed = new Vector2(effdata[n].speed.x*1.03f,effdata[n].speed.y*1.05f); }
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
													effdata[n].transf.localPosition.y+effdata[n].speed.y,
													effdata[n].transf.localPosition.z);
				// Integer division changes the frame every 3 updates. The 8-entry table repeats
				// chidori1 four times, giving a 24-update cycle: chidori1 for 12 updates, then
				// chidori2 and chidori3 for 6 each.
				effdata[n].render.sprite = general1.sprite_menu(1,image_chidori[(effdata[n].cnt/3)%8]);
				if(effdata[n].cnt==EFFECT_MAX){ delete_effect_num(n); }
				break;

			case efftype.TSURU:
				if(effdata[n].cnt < 60){ effdata[n].speed = new Vector2(effdata[n].speed.x*0.94f,effdata[n].speed.y*0.94f); }
				else{ effdata[n].speed = new Vector2(effdata[n].speed.x*1.03f,effdata[n].speed.y*1.05f); }
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
													effdata[n].transf.localPosition.y+effdata[n].speed.y,
													effdata[n].transf.localPosition.z);
				if(effdata[n].cnt==EFFECT_MAX){ delete_effect_num(n); }
				break;

			case efftype.ARROW:
				effdata[n].speed = new Vector2(effdata[n].speed.x*0.99f,effdata[n].speed.y-0.2f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
													effdata[n].transf.localPosition.y+effdata[n].speed.y,
													effdata[n].transf.localPosition.z);
				// Tilts from −20° by 0.6° per frame, reaching 88° at cnt 180, so the arrow noses
				// down as gravity bends its path.
				effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , effdata[n].cnt*0.6f-20f );
				// Shrinks linearly. Example: cnt 40 gives 1.0 and cnt 180 gives 0.65.
				effdata[n].transf.localScale = new Vector3( (440-effdata[n].cnt)/400f , (440-effdata[n].cnt)/400f,0);
				if(effdata[n].cnt==180){ delete_effect_num(n); }
				break;

			case efftype.KAMINARI:
				if(effdata[n].cnt==60){ delete_effect_num(n); }
				break;

			case efftype.BOAT_HAT0:
				// Each hat variant falls under gravity while spinning clockwise, and fades over
				// its last frames before deletion.
				effdata[n].speed = new Vector2(effdata[n].speed.x,effdata[n].speed.y-0.1f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
													effdata[n].transf.localPosition.y+effdata[n].speed.y,
													effdata[n].transf.localPosition.z);
				effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , -effdata[n].cnt*12f );
				if(effdata[n].cnt>30){ effdata[n].render.color = new Color(1f,1f,1f,(60-effdata[n].cnt)/30f); }
				if(effdata[n].cnt==60){ delete_effect_num(n); }
				break;

			case efftype.BOAT_HAT1:
				effdata[n].speed = new Vector2(effdata[n].speed.x,effdata[n].speed.y-0.1f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
													effdata[n].transf.localPosition.y+effdata[n].speed.y,
													effdata[n].transf.localPosition.z);
				effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , -effdata[n].cnt*4f );
				if(effdata[n].cnt>60){ effdata[n].render.color = new Color(1f,1f,1f,(80-effdata[n].cnt)/20f); }
				if(effdata[n].cnt==80){ delete_effect_num(n); }
				break;

			case efftype.BOAT_HAT2:
				effdata[n].speed = new Vector2(effdata[n].speed.x,effdata[n].speed.y-0.15f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
													effdata[n].transf.localPosition.y+effdata[n].speed.y,
													effdata[n].transf.localPosition.z);
				effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , -effdata[n].cnt*12f );
				if(effdata[n].cnt>90){ effdata[n].render.color = new Color(1f,1f,1f,(120-effdata[n].cnt)/30f); }
				if(effdata[n].cnt==120){ delete_effect_num(n); }
				break;

			case efftype.ROCK_HIT:
				// Grows from 1.3 by 0.005 per frame, reaching 1.6 at cnt 60. It holds full alpha
				// for 30 frames and then fades linearly.
				float hit_scale=1.3f+effdata[n].cnt/200f;
				effdata[n].transf.localScale = new Vector3(hit_scale , hit_scale , 1f);
				if(effdata[n].cnt<30){ effdata[n].render.color = new Color(1f,1f,1f,1f); }
				else{ effdata[n].render.color = new Color(1f,1f,1f,(60-effdata[n].cnt)/30f); }
				if(effdata[n].cnt==60){ delete_effect_num(n); }
				break;

			case efftype.FAN_DARK:
				// Launches up at 6, and gravity of 0.1 stops it around cnt 60. It stays opaque
				// until cnt 90, then fades out by cnt 120.
				effdata[n].speed = new Vector2(effdata[n].speed.x,effdata[n].speed.y-0.1f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
													effdata[n].transf.localPosition.y+effdata[n].speed.y,
													effdata[n].transf.localPosition.z);
				effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , -effdata[n].cnt*8f );
				if(effdata[n].cnt<90){ effdata[n].render.color = new Color(1f,1f,1f,1f); }
				else{ effdata[n].render.color = new Color(1f,1f,1f,(120-effdata[n].cnt)/30f); }
				if(effdata[n].cnt==120){ delete_effect_num(n); }
				break;

			case efftype.OIWA_BREAK:
				effdata[n].speed = new Vector2(effdata[n].speed.x,effdata[n].speed.y-0.1f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
														effdata[n].transf.localPosition.y+effdata[n].speed.y,
														effdata[n].obj.transform.localPosition.z);
				// Rotation is cnt times the random rate from spawn, so each piece spins at a
				// steady speed.
				effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , effdata[n].cnt*effdata[n].angle );
				// Fades over cnt 31–60 while tinted with the splash colour.
				if(effdata[n].cnt>30){ effdata[n].render.color = general1.pdata.splash_color*new Color(1f,1f,1f,(60-effdata[n].cnt)/30f); }
				if(effdata[n].cnt==60){ delete_effect_num(n); }
				break;

			case efftype.OIWA_DEBRIS:
				effdata[n].speed = new Vector2(effdata[n].speed.x,effdata[n].speed.y-0.08f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
														effdata[n].transf.localPosition.y+effdata[n].speed.y,
														effdata[n].obj.transform.localPosition.z);
				// The slot index offsets the start angles so that pieces spawned together tumble
				// differently around the y and z axes.
				effdata[n].transf.localRotation = Quaternion.Euler(0f , n*60+effdata[n].cnt , n*50+effdata[n].cnt*4f);
				if(effdata[n].cnt>40){ effdata[n].render.color = general1.pdata.splash_color*new Color(1f,1f,1f,(60-effdata[n].cnt)/20f); }
				if(effdata[n].cnt==60){ delete_effect_num(n); }
				break;

			case efftype.SMOKE:
				// Drifts with 4% drag, turns 2° per frame, and grows by 0.2% per frame.
				effdata[n].speed = new Vector2(effdata[n].speed.x*0.96f,effdata[n].speed.y*0.96f);
				effdata[n].transf.localPosition = new Vector3(effdata[n].transf.localPosition.x+effdata[n].speed.x,
														effdata[n].transf.localPosition.y+effdata[n].speed.y,
														effdata[n].obj.transform.localPosition.z);
				effdata[n].prm1+=2;
				effdata[n].transf.localRotation = Quaternion.Euler(0f , 0f , effdata[n].prm1 );
				effdata[n].transf.localScale = new Vector3(effdata[n].transf.localScale.x*1.002f , 
															effdata[n].transf.localScale.y*1.002f , 1f);
				// From cnt 31 the colour switches from the fixed dark tint set at spawn to a
				// darkened splash_color, with alpha falling from 1 to 0 by cnt 60.
				if(effdata[n].cnt>30){ effdata[n].render.color = general1.pdata.splash_color*new Color(0.2f,0.25f,0.3f,(60-effdata[n].cnt)/30f); }
				if(effdata[n].cnt==60){ delete_effect_num(n); }
				break;

			case efftype.TUTORIAL_LOWER_LIMIT:
				// Pulses with a period of 60 frames and a maximum alpha of 0.6. Example: cnt 1
				// gives about 0.59, cnt 59 gives 0.01, and cnt 60 jumps back to 0.6.
				effdata[n].render.color = new Color(1f,0f,0f,((60-effdata[n].cnt%60)/60f)*0.6f );
				break;

			case efftype.CLOUD1:
				// Sway amplitude depends on height: px = (y − 96) × 0.3. Example: y = 196 gives px
				// = 30, so x swings ±30 with a phase offset of 300 × 0.2° and a period of 1800
				// frames. The spawn x is overwritten on the first update.
				float px=(effdata[n].obj.transform.localPosition.y-96f)*0.3f;
				effdata[n].transf.localPosition = new Vector3( px*Mathf.Sin((px*10f+effdata[n].cnt)*0.2f*RADIAN),
													effdata[n].transf.localPosition.y,effdata[n].transf.localPosition.z);
				break;

			case efftype.MENU_CLOUD:
				break;

			case efftype.COMPLETE:
				break;

			case efftype.DEBUG_DOT:
				if(effdata[n].cnt == 60){ delete_effect_num(n); }
				break;
			}
		}
		// Shrinks the scan range by at most one slot per call, so after a burst of deletions
		// end_num falls back gradually over the following frames.
		if(effdata[end_num].type==efftype.NONE && end_num>0 ){ end_num--; }
	}

	// エフェクトを削除（番号を指定）
	public void delete_effect_num(int n){
		// Marks the slot free before destroying its object, so effect_set can reuse it in the same
		// frame. Unity's Destroy takes effect at the end of the frame.
		effdata[n].type = efftype.NONE;
		Destroy( effdata[n].obj );
	}

	// エフェクトを削除（種類を指定）
	public void delete_effect_type(efftype type){
		// Scans only up to end_num. end_num itself is not lowered here; anim_update shrinks it
		// later.
		for(int i=0;i<=end_num;i++){
			if( effdata[i].type==type ){
				effdata[i].type = efftype.NONE;
				Destroy( effdata[i].obj );
			}
		}
	}

	// エフェクトを削除（親になるゲームオブジェクトのIDを指定）
	public void delete_effect_same_parent(int id){
		// id is compared with the value that effdata_set_sprite stored. Effects created without
		// that helper hold 0, so a call with 0 matches them as well.
		for(int i=0;i<=end_num;i++){
			if( effdata[i].parent_gameobject_id==id ){
				effdata[i].type = efftype.NONE;
				Destroy( effdata[i].obj );
			}
		}
	}

	// すべてのエフェクトを削除
	public void delete_effect_all(){
		// Frees every live slot in range, for example when a scene or round is torn down. end_num
		// is left as it is and is reduced gradually by anim_update.
		for(int i=0;i<=end_num;i++){
			if( effdata[i].type != efftype.NONE ){
				effdata[i].type = efftype.NONE;
				Destroy( effdata[i].obj );
			}
		}
	}

	// 指定したtypeのエフェクトの数を返す
	public int count_effect_type(efftype type){
		int n=0;
		// Counts within the scan range only. Asking for NONE therefore returns the free slots at
		// or below end_num, not the whole pool.
		for(int i=0;i<=end_num;i++){
			if( effdata[i].type == type ){
				n++;
			}
		}
		return n;
	}

}
