/*
 * Runs the scrolling sea. It keeps a pool of twelve wave objects, moves each one along a fixed
 * path as the scroll speed changes, works out which wave the player rides, and spawns, moves,
 * scores and removes up to eighty NPCs tied to those waves. Start fills the pools and calls setup,
 * which lays down the first waves. Each call to framework then updates the speed, starts a wave
 * when the countdown crosses zero, moves the waves and finally runs npc_move. Waves carry rising
 * serial numbers, and the ride checks and blocking obstacles compare these with
 * general1.pdata.ride_num. Each NPC is a small state machine: npc_move switches it from one
 * npctype to the next and reuses cnt, prm1, prm2, dx and dy in a different way for each type.
 */
using UnityEngine;

using DG.Tweening;

//NPCの種類
public enum npctype
{
	/// <summary>
	/// NONE marks a free slot in the NPC pool: npc_form takes the first NONE slot and
	/// npc_obj_delete sets a slot back to NONE. Many later members are successive states of one
	/// NPC, such as FAN1 to FAN3, OIWA1 to OIWA3 and WING1 to WING4, and npc_move switches between
	/// them.
	/// </summary>
	NONE,
	FISH1,
	OCTOPUS,
	OCT_FISH,
	FISH_FLYING_FORM,
	FISH_FLYING,
	FAN1,
	FAN2,
	FAN3,
	FAN_ENDLESS1,
	FAN_ENDLESS2,
	FAN_ENDLESS3,
	FAN_ENDLESS4,
	OIWA1,
	OIWA2,
	OIWA3,
	WHALE_L,
	WHALE_R,
	WHALE_STOP,
	ROCK_DOUBLE,
	ROCK_CHIDORI1,
	ROCK_CHIDORI2,
	BOAT_MAN1,
	BOAT_MAN2,
	BOAT_MAN3,
	AZARASHI1,
	AZARASHI2,
	AZARASHI3,
	HEIKE,
	HEIKE_WOMAN,
	UMIBOUZU,
	UMIBOUZU_FIRE,
	UMIBOUZU_DEATH,
	FIRE,
	FIRE_ENDLESS,
	YOICHI1,
	YOICHI2,
	YOICHI3,
	WING1,
	WING2,
	WING3,
	WING4,
	HIT_TEST,
}

/// <summary>
/// Holds all wave and NPC state in arrays indexed by slot. A slot number stored in another entry,
/// such as wave_array_num or parent_npc, stays meaningful only while that slot is not freed and
/// reused.
/// </summary>
public class wave_controler : MonoBehaviour 
{
	/// <summary>
	/// Parent of every wave and NPC object created here, and the parent passed to many of the
	/// effects.
	/// </summary>
	[SerializeField]private GameObject root;

	general		general1;
	sound		sound1;
	anim_cont	anim_cont1;
	stage_data	stage_data1;
	play_cont	play_cont1;

	/// <summary>
	/// Passed as parent_npc_number when an NPC has no owner; only UMIBOUZU_FIRE and FIRE read their
	/// parent index.
	/// </summary>
	const int	NO_PARENT=-1;
	/// <summary>
	/// Size of the wave pool. It is also the modulus used to index umibouzu_fire_pos, which has the
	/// same twelve entries.
	/// </summary>
	const int	W_ALOT=12;
	const float	UMIBOUZU_DISP_SCALE=0.8f;
	/// <summary>
	/// Limit on the fires one UMIBOUZU spawns; that NPC's prm2 counts them.
	/// </summary>
	const int	UMIBOUZU_FIRE_MAX=5;

	/// <summary>
	/// Countdown to the next wave. It is negative while waiting and grows by speed_now each frame.
	/// Once it reaches zero or more, a wave starts at a wpos equal to the overshoot, and the
	/// interval from the table is subtracted.
	/// </summary>
	float	nextwave_cnt;
	/// <summary>
	/// Fraction of the whole path each active wave covers per frame; set_scroll_speed eases it
	/// toward a target from the stage table.
	/// </summary>
	float	speed_now;
	/// <summary>
	/// Serial given to each new wave. Only setup resets it, so serials keep rising during play, and
	/// every ride_num comparison relies on that order.
	/// </summary>
	int		wave_count;
	/// <summary>
	/// Index into the stage's wave table; wave_start advances it and loops it.
	/// </summary>
	int		wave_table_count;

	const int	NPCMAX=80;
	/// <summary>
	/// Frames a whale spout lasts; whale_splash_routine counts prm1 down from this value.
	/// </summary>
	const int	SQUIRTING_TIME=90;
	/// <summary>
	/// Frames between a whale's spout attempts, tested as cnt modulo this value.
	/// </summary>
	const int	SQUIRTING_INTERVAL=150;

	/// <summary>
	/// Bird animation frames, indexed by a frame counter modulo 8. Repeated names hold a frame
	/// longer, so chidori1 shows for four steps and the others for two.
	/// </summary>
	string[]	image_chidori=new string[8]
	{
		"chidori1","chidori1","chidori1","chidori1","chidori2","chidori2","chidori3","chidori3"
	};

	wave_info[]	waved;
	/// <summary>
	/// Offsets for UMIBOUZU fires. npc_form picks an entry by (parent slot + fires already spawned)
	/// modulo 12 and scales it.
	/// </summary>
	Vector2[]	umibouzu_fire_pos=new Vector2[W_ALOT]
	{
	new Vector2( 40, 18 ),new Vector2( -32,116 ),new Vector2( -76,32 ),new Vector2( 76,108 ),
	new Vector2( -28, 10 ),new Vector2( -4,140 ),new Vector2( 76,40 ),new Vector2( -48,64 ),
	new Vector2( 24,104 ),new Vector2( -76,136 ),new Vector2( -68,96 ),new Vector2( 44,144 )
	};
	/// <summary>
	/// Spawn positions for WING1, indexed by point 0 to 6. The sign of x picks the start_r or
	/// start_l animation.
	/// </summary>
	Vector3[] 	wing_set_pos=new Vector3[7]{
	new Vector3( 216,340,-20 ),new Vector3( 0,340,-20 ),new Vector3( -216,340,-20 ),new Vector3( -216,120,-20 ),
	new Vector3( 216,120,-20 ),new Vector3( -120,-240,-20 ),new Vector3( 120,-240,-20 )
	};

	/// <summary>
	/// Mirror sign for the next wave; wave_start alternates it between 1 and -1.
	/// </summary>
	float		wave_flip=1;
	/// <summary>
	/// Five waypoints for the wave path. The y values are the base heights that framework's
	/// piecewise easing moves between, and z falls from 40 to 0 over the path.
	/// </summary>
	Vector3[]	linepos=new Vector3[5];
	/// <summary>
	/// Fixed pool of NPC slots; a slot is free when its type is NONE.
	/// </summary>
	npc_info[]	npc=new npc_info[NPCMAX];
	/// <summary>
	/// Five spawn positions for fans and OIWA, chosen by point 0 to 4.
	/// </summary>
	Vector3[]	fan_first_pos=new Vector3[5];

	
	/// <summary>
	/// Finds shared components by object name, so main_controler and play_controler must exist when
	/// this runs. Wave objects are created once here and reused, switched on by wave_start and off
	/// by wave_end. NPC objects are created and destroyed for each spawn. setup runs last because
	/// wave_start needs the pools, stage_data1 and linepos to be ready.
	/// </summary>
	void Start()
	{
		general1	=GameObject.Find("main_controler").GetComponent<general>();
		sound1		=GameObject.Find("main_controler").GetComponent<sound>();
		anim_cont1	=GameObject.Find("main_controler").GetComponent<anim_cont>();
		stage_data1	=GameObject.Find("play_controler").GetComponent<stage_data>();
		play_cont1	=GameObject.Find("play_controler").GetComponent<play_cont>();

		// Path heights: the wave rises from -400 to -120 in the first quarter, falls back to -400,
		// then sinks to -660 and finally -1080.
		linepos[0]	=new Vector3(0,-400,40);
		linepos[1]	=new Vector3(0,-120,30);
		linepos[2]	=new Vector3(0,-400,20);
		linepos[3]	=new Vector3(0,-660,10);
		linepos[4]	=new Vector3(0,-1080,0);
		fan_first_pos[0]	=new Vector3(-132,256,40);
		fan_first_pos[1]	=new Vector3(   0 ,320,40);
		fan_first_pos[2]	=new Vector3( 132,256,40);
		fan_first_pos[3]	=new Vector3(-264,320,40);
		fan_first_pos[4]	=new Vector3( 264,320,40);

		// Each pool slot gets its own instance, parented under root and hidden until wave_start
		// claims it.
		waved=new wave_info[W_ALOT];
		for(int i=0;i<W_ALOT;i++)
		{
			waved[i].waveobj=Instantiate(	Resources.Load<GameObject>("pf_wave"));
			waved[i].waveobj.transform.parent=root.transform;
			waved[i].waveobj.SetActive(false);
		}
		for(int i=0;i<NPCMAX;i++)
		{
			npc[i].type		=npctype.NONE;
			npc[i].obj		=null;
			// Eight sub-object slots per NPC; npc_obj_delete destroys every one that is set.
			npc[i].obj_sub	=new GameObject[8];
			for(int j=0;j<8;j++)
			{
				npc[i].obj_sub[j]=null;
			}
		}

		setup();
		// Endless fan and wing rewards start at 5 and rise by 5 with each pickup.
		general1.pdata.fan_endless_point	=5;
		general1.pdata.wing_endless_point	=5;
		speed_now							=0.0f;
		general1.pdata.cnt_sc_start			=0;
	}

	//ゲーム終了直前にメモリ解放
	public void destroy()
	{
		// Destroys only the pooled wave objects; live NPC objects are not touched here.
		for(int i=0;i<W_ALOT;i++)
			Destroy(waved[i].waveobj);
	}
	
	//初期化
	public void setup()
	{
		// Places waves along the path before play starts. From a stage-specific start it places a
		// wave, subtracts the table interval and repeats while the position is still non-negative.
		// Example: a start of 0.45 with intervals of 0.2 gives waves at 0.45, 0.25 and 0.05,
		// leaving -0.15 for framework to count up from. A stage outside these four cases keeps the
		// previous nextwave_cnt.
		switch(general1.pdata.stage)
		{
		case stagename.kanagawa:	nextwave_cnt=0.45f;	break;
		case stagename.moonlight:	nextwave_cnt=0.45f;	break;
		case stagename.redfuji:		nextwave_cnt=0.6f;	break;
		case stagename.night:		nextwave_cnt=0.6f;	break;
		}
		wave_table_count=0;
		wave_count=0;
		// When the pool is full, wave_start returns 0.1, so this loop still ends.
		while(nextwave_cnt>=0.0f)
		{
			nextwave_cnt-=wave_start(nextwave_cnt);
		}
	}
	
	/// <summary>
	/// Work for one frame. Speed is set first, so spawning and movement both use the new speed_now.
	/// Waves move before NPCs, so NPCs read wave state from this frame. At most one wave is spawned
	/// per frame.
	/// </summary>
	public void framework()
	{
		set_scroll_speed();
		nextwave_cnt+=speed_now;

		if(nextwave_cnt>=0)
		{
			nextwave_cnt-=wave_start(nextwave_cnt);
		}

		for(int i=0;i<W_ALOT;i++)
		{
			if(waved[i].active==false) continue;
			waved[i].wpos+=speed_now;
			// A wave that reaches the end of the path goes back to the pool. NPCs bound to it then
			// see active == false in npc_move and delete themselves.
			if(waved[i].wpos>=1.0f)
			{
				wave_end(i);
			}
			else
			{
				// Each quarter of the path maps wpos to a local 0..1 value: subtract the start of
				// the quarter, then multiply by 4. Example: wpos 0.3 lies in the second quarter,
				// so t = (0.3 - 0.25) * 4 = 0.2 on the way from -120 toward -400.
				if(waved[i].wpos<0.25f)
				{
					waved[i].base_y=general1.ease_out_cubic(	linepos[0].y,linepos[1].y,waved[i].wpos*4.0f	);
				}
				if(waved[i].wpos>=0.25f && waved[i].wpos<0.5f)
				{
					waved[i].base_y=general1.ease_in_cubic(		linepos[1].y,linepos[2].y,(waved[i].wpos-0.25f)*4.0f	);
				}
				if(waved[i].wpos>=0.5f && waved[i].wpos<0.75f)
				{
					waved[i].base_y=general1.ease_liner(		linepos[2].y,linepos[3].y,(waved[i].wpos-0.5f)*4.0f	);
				}
				if(waved[i].wpos>=0.75f && waved[i].wpos<=1.0f)
				{
					waved[i].base_y=general1.ease_liner(		linepos[3].y,linepos[4].y,(waved[i].wpos-0.75f)*4.0f	);
				}
				// Depth is interpolated over the whole path with wpos itself as the parameter, not
				// per quarter.
				float	z=general1.ease_liner(		linepos[0].z,linepos[4].z,waved[i].wpos	);
				waved[i].waveobj.transform.localPosition=new Vector3(0,0,z);
				waved[i].waveobj.GetComponent<wave_draw1>().base_y=waved[i].base_y;
				// An x scale of -1 mirrors every other wave.
				waved[i].waveobj.transform.localScale=new Vector3(	waved[i].flip,1,1	);
			}
		}

		//NPCの移動
		npc_move();
	}

	/// <summary>
	/// Returns the z of the ridden wave plus one, or -100 when no active wave carries serial
	/// ride_num.
	/// </summary>
	public float wave_z()
	{
		for(int i=0;i<W_ALOT;i++)
		{
			if(waved[i].active==false) continue;
			if(waved[i].num!=general1.pdata.ride_num) continue;
			return waved[i].waveobj.transform.localPosition.z+1;
		}
		return -100;
	}

	//波の作成
	float wave_start(float point_start)
	{
		//未使用の波情報を一つ見つける
		int	array_num=-1;
		// Takes the first inactive pool slot and starts a wave at point_start along the path. It
		// returns the table's interval to the next wave. The new wave gets the next serial, the
		// alternating mirror sign, drawing values from stage_data1, and whatever NPCs its table
		// entry lists.
		for(int j=0;j<W_ALOT;j++)
		{
			if(waved[j].active==false) { array_num=j; break; }
		}
		// With the pool full, no wave is made, and 0.1 is returned so the caller's countdown still
		// moves on.
		if(array_num==-1)
		{
			Debug.Log("波が生成できず");
			return 0.1f;
		}
		waved[array_num].num	=wave_count;
		wave_count++;
		waved[array_num].wpos	=point_start;
		waved[array_num].active	=true;
		waved[array_num].waveobj.SetActive(true);
		waved[array_num].base_y	=linepos[0].y;
		// The current wave_flip is stored for this wave and then toggled, so from here on
		// wave_flip holds the sign of the next wave. flip1, the dummy scale and the UMIBOUZU side
		// below all read that toggled value.
		if(wave_flip==1)
		{
			waved[array_num].flip	=wave_flip;
			wave_flip				=-1;
		}
		else
		{
			waved[array_num].flip	=wave_flip;
			wave_flip				=1;
		}

		//テーブルで定められた波の種類を取得する
		int	i=stage_data1.wave_pattern((int)general1.pdata.stage,wave_table_count);
		// After index 71 the counter jumps back to 56. Entries 0 to 55 therefore play once, and
		// entries 56 to 71 then repeat for as long as play lasts.
		wave_table_count++;
		if(wave_table_count>=72)
		{
			wave_table_count=56;
		}
		// Faster scrolling also speeds the wave animation. Above 0.01 the excess is multiplied by
		// 50, so a speed_now of 0.012 adds 0.1 to wave_speed.
		float	speed_adj=0.0f;
		if(speed_now>0.01f)
		{
			speed_adj=(speed_now-0.01f)*50.0f;
		}
		waved[array_num].type=stage_data1.wave_pat[i].type;
		waved[array_num].waveobj.GetComponent<wave_draw1>().type		=stage_data1.wave_pat[i].type;
		waved[array_num].waveobj.GetComponent<wave_draw1>().wave_speed	=stage_data1.wave_pat[i].speed+speed_adj;
		waved[array_num].waveobj.GetComponent<wave_draw1>().wave_cycle	=stage_data1.wave_pat[i].cycle;
		waved[array_num].waveobj.GetComponent<wave_draw1>().wave_min	=stage_data1.wave_pat[i].min;
		waved[array_num].waveobj.GetComponent<wave_draw1>().wave_max	=stage_data1.wave_pat[i].max;
		waved[array_num].waveobj.GetComponent<wave_draw1>().base_y		=linepos[0].y;
		waved[array_num].waveobj.GetComponent<wave_draw1>().flip1		=wave_flip;
		waved[array_num].waveobj.GetComponent<wave_draw1>().wnum		=waved[array_num].num;
		// start_wave is called only after all the fields above are set, so it starts with this
		// wave's values.
		waved[array_num].waveobj.GetComponent<wave_draw1>().start_wave();
		if(wave_flip==1)
		{
			waved[array_num].waveobj.GetComponent<wave_draw1>().dummy_obj_non_flip.transform.localScale=new Vector3(-1,1,1);
		}
		else
		{
			waved[array_num].waveobj.GetComponent<wave_draw1>().dummy_obj_non_flip.transform.localScale=new Vector3(1,1,1);
		}


		//NPCの生成
		if(stage_data1.wave_pat[i].on_npc==npcset.FISHx1)
		{
			npc_form(npctype.FISH1,array_num,waved[array_num].num,
			Random.Range(10,20),NO_PARENT);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.FISHx3)
		{
			npc_form(npctype.FISH1,array_num,waved[array_num].num,10,NO_PARENT);
			npc_form(npctype.FISH1,array_num,waved[array_num].num,15,NO_PARENT);
			npc_form(npctype.FISH1,array_num,waved[array_num].num,20,NO_PARENT);
		}

		if(stage_data1.wave_pat[i].on_npc==npcset.OCTOPUS)
		{
			npc_form(npctype.OCTOPUS,array_num,waved[array_num].num,17,NO_PARENT);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.FANx3)
		{
			npc_form(npctype.FAN1,array_num,waved[array_num].num,0,NO_PARENT);
			npc_form(npctype.FAN1,array_num,waved[array_num].num,1,NO_PARENT);
			npc_form(npctype.FAN1,array_num,waved[array_num].num,2,NO_PARENT);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.FAN_ENDLESS)
		{
			npc_form(npctype.FAN_ENDLESS1,0,0,Random.Range(0,5),NO_PARENT);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.WHALE)
		{
			if(Random.Range(0,2)==0)
			{
				npc_form(npctype.WHALE_L,array_num,waved[array_num].num,0,NO_PARENT);
			}
			else
			{
				npc_form(npctype.WHALE_R,array_num,waved[array_num].num,0,NO_PARENT);
			}
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.WHALE_STOP)
		{
			npc_form(npctype.WHALE_STOP,array_num,waved[array_num].num,0,NO_PARENT);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.ROCK_DOUBLE)
		{
			npc_form(npctype.ROCK_DOUBLE,array_num,waved[array_num].num,15,NO_PARENT);
			// The fourth argument of each bird call (460 to 650) is its height above the wave
			// base; npc_form stores it in prm1.
			npc_form(npctype.ROCK_CHIDORI1,array_num,waved[array_num].num,460,NO_PARENT);
			npc_form(npctype.ROCK_CHIDORI1,array_num,waved[array_num].num,540,NO_PARENT);
			npc_form(npctype.ROCK_CHIDORI1,array_num,waved[array_num].num,600,NO_PARENT);
			npc_form(npctype.ROCK_CHIDORI1,array_num,waved[array_num].num,650,NO_PARENT);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.BOAT_MAN)
		{
			npc_form(npctype.BOAT_MAN1,array_num,waved[array_num].num,
			Random.Range(10,20),NO_PARENT);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.AZARASHI)
		{
			if(Random.Range(0,2)==0)
			{
				npc_form(npctype.AZARASHI1,array_num,waved[array_num].num,0,NO_PARENT);
			}
			else
			{
				npc_form(npctype.AZARASHI2,array_num,waved[array_num].num,0,NO_PARENT);
			}
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.HEIKEx3)
		{
			npc_form(npctype.HEIKE,array_num,waved[array_num].num,10,NO_PARENT);
			npc_form(npctype.HEIKE,array_num,waved[array_num].num,15,NO_PARENT);
			npc_form(npctype.HEIKE,array_num,waved[array_num].num,20,NO_PARENT);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.UMIBOUZU)
		{
			// wave_flip was toggled above, so the side chosen here follows the next wave's sign.
			// Point 9 gets a positive x scale and point 21 a mirrored one, because npc_form splits
			// at 15.
			if(wave_flip==1)
			{
				npc_form(npctype.UMIBOUZU,array_num,waved[array_num].num,9,NO_PARENT);
			}
			else
			{
				npc_form(npctype.UMIBOUZU,array_num,waved[array_num].num,21,NO_PARENT);
			}
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.FIRE_ENDLESS)
		{
			npc_form(npctype.FIRE_ENDLESS,0,0,0,NO_PARENT);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.OIWAx3)
		{
			npc_form(npctype.OIWA1,array_num,waved[array_num].num,0,NO_PARENT);
			npc_form(npctype.OIWA1,array_num,waved[array_num].num,1,NO_PARENT);
			npc_form(npctype.OIWA1,array_num,waved[array_num].num,2,NO_PARENT);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.YOICHI)
		{
			npc_form(npctype.YOICHI1,0,0,0,NO_PARENT);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.HEIKE_WOMANx2)
		{
			// Both women share one random delay base and are spaced 60 frames apart; npc_form
			// stores the value as each woman's start delay in prm1.
			int		point=Random.Range(0,60);

			npc_form(npctype.HEIKE_WOMAN,array_num,waved[array_num].num,point,NO_PARENT);
			npc_form(npctype.HEIKE_WOMAN,array_num,waved[array_num].num,point+60,NO_PARENT);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.HEIKE_WOMANx5)
		{
			int		point=0;

			npc_form(npctype.HEIKE_WOMAN,array_num,waved[array_num].num,point+0,NO_PARENT);
			npc_form(npctype.HEIKE_WOMAN,array_num,waved[array_num].num,point+60,NO_PARENT);
			npc_form(npctype.HEIKE_WOMAN,array_num,waved[array_num].num,point+120,NO_PARENT);
			npc_form(npctype.HEIKE_WOMAN,array_num,waved[array_num].num,point+180,NO_PARENT);
			npc_form(npctype.HEIKE_WOMAN,array_num,waved[array_num].num,point+240,NO_PARENT);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.WING)
		{
			// wing_endless_point stays 5 until the first wing is collected, so the first wing
			// always appears at position 0; later wings pick any of the seven positions.
			if(general1.pdata.wing_endless_point==5)
			{
				npc_form(npctype.WING1,0,0,0,NO_PARENT);
			}
			else
			{
				npc_form(npctype.WING1,0,0,Random.Range(0,7),NO_PARENT);
			}
			sound1.PlaySound(se_name.TSURU);
			anim_cont1.effect_set(efftype.TSURU,Vector3.zero,1.0f,1.0f,0.0f,0,root);
		}
		if(stage_data1.wave_pat[i].on_npc==npcset.FISH_FLYING)
		{
			npc_form(npctype.FISH_FLYING_FORM,0,0,0,NO_PARENT);
		}

		return stage_data1.wave_pat[i].next_interval;
	}
	
	//波を終了させる関数
	void wave_end(int n)
	{
		// end_wave runs before the object is hidden. num is set to -1 so lookups by serial stop
		// finding this slot.
		waved[n].waveobj.GetComponent<wave_draw1>().end_wave();
		waved[n].active=false;
		waved[n].num=-1;
		waved[n].waveobj.SetActive(false);
	}
	
	//最後にすべての波を強制終了する
	public void all_wave_stop()
	{
		// Unlike wave_end, this destroys the pooled objects, so the wave pool cannot be used again
		// afterwards.
		for(int i=0;i<W_ALOT;i++)
		{
			waved[i].active=false;
			waved[i].waveobj.GetComponent<wave_draw1>().prepare4destroy();
			waved[i].waveobj.SetActive(false);
			Destroy(waved[i].waveobj);
		}
	}

	//wavenumから波配列の番号を取得する
	public int	wave_array_number(int wave_num)
	{
		// Linear search of the pool by serial; returns -1 when no slot holds it.
		int		num=-1;
		for(int i=0;i<W_ALOT;i++)
		{
			if(waved[i].num==wave_num) { num=i;break; }
		}
		return num;
	}

	//最近傍点の座標を返す
	public Vector2 search_near_point(Vector2 p1,int wavenum)
	{
		// Finds the point on the wave's surface polyline closest to p1, checking each of the
		// DIVISON segments. Segments where sign_dot_and_line is negative are skipped. h is the
		// projection parameter along the segment, and the point is taken at an end of the segment
		// when h is below 0 or at least 1. If no wave has that serial, or no segment passes the
		// sign test, (0,100000) is returned.
		Vector2	min_poi=new Vector2(0,100000);
		float	min_dist=1000000.0f;
		int		n=wave_array_number(wavenum);
		if(n==-1) { return min_poi; }
		for(int i=0;i<general1.DIVISON;i++)
		{
			float	s=general1.sign_dot_and_line(p1,
			waved[n].waveobj.GetComponent<wave_draw1>().surface[i],
			waved[n].waveobj.GetComponent<wave_draw1>().surface[i+1]);
			if(s<0) { continue; }
			float	h=general1.posh_dot_and_line(p1,
			waved[n].waveobj.GetComponent<wave_draw1>().surface[i],
			waved[n].waveobj.GetComponent<wave_draw1>().surface[i+1]);
			Vector2	poi;
			float	dist;
			if(h<0)
			{
				poi=waved[n].waveobj.GetComponent<wave_draw1>().surface[i];
				dist=general1.distance_vertex(p1,
					waved[n].waveobj.GetComponent<wave_draw1>().surface[i]);
			}
			else if(h>=1)
			{
				poi=waved[n].waveobj.GetComponent<wave_draw1>().surface[i+1];
				dist=general1.distance_vertex(p1,
					waved[n].waveobj.GetComponent<wave_draw1>().surface[i+1]);
			}
			else
			{
				poi=general1.point_between(
					waved[n].waveobj.GetComponent<wave_draw1>().surface[i],
					waved[n].waveobj.GetComponent<wave_draw1>().surface[i+1],h);
				dist=general1.distance_vertex(p1,poi);
			}
			if(min_dist>dist)
			{
				min_dist=dist;
				min_poi=poi;
			}
		}
		return min_poi;
	}

	//プレイヤーが乗っている波を判別する
	public void wave_number_ride()
	{
		// Moves ride_num forward to the furthest wave the player stands on. It never skips a wave
		// the player is not on, and never passes a wave lying beyond a colliding obstacle. stat 0
		// means ignored (inactive, or behind ride_num). stat 1 means a wave the player is not on
		// or may not take. stat 2 means the player is on it.
		int[]	stat=new int[W_ALOT];
		// Each collision check returns the serial of the wave carrying the obstacle that was hit,
		// or 99999999 when nothing is hit, so the comparisons below are false when nothing is hit.
		// rock_collision(true) also plays the hit effect.
		int		oct=octopus_collision();
		int		rock=rock_collision(true);
		int		umi=umibouzu_collision();
		
		//ステータスを求める
		for(int i=0;i<W_ALOT;i++)
		{
			if(waved[i].active==false)
			{
				stat[i]=0;
			}
			else if(waved[i].num<general1.pdata.ride_num)
			{
				stat[i]=0;
			}
			else if(waved[i].num>oct) ///		タコが当たっていたら
			{
				// Waves past an obstacle's wave are blocked, but the obstacle's own wave is still
				// eligible because the test is greater-than.
				stat[i]=1;
			}
			else if(waved[i].num>rock) ///		岩が当たっていたら
			{
				stat[i]=1;
			}
			else if(waved[i].num>umi) ///		海坊主が当たっていたら
			{
				stat[i]=1;
			}
			else if(judge_point_on_wave(general1.pdata.ch_pos,i)==true)	
			{
				stat[i]=2;
			}
			else
			{
				stat[i]=1;
			}
		}
		//通常状態のもので最も番号の低いものを探す
		int		m=99999999;
		// Example: ride_num is 3 and the player is on waves 3, 4 and 6 but not 5. m becomes 5 and
		// wave 6 is forced to stat 1, so m2 is 4 and ride_num becomes 4.
		for(int i=0;i<W_ALOT;i++)
		{
			if(stat[i]==1 && m>waved[i].num) { m=waved[i].num; }
		}
		///乗れるのはこれまで
		for(int i=0;i<W_ALOT;i++)
		{
			if(waved[i].num>m) { stat[i]=1; }
		}
		//乗っている状態で最も大きい番号を探す
		int		m2=-1;
		for(int i=0;i<W_ALOT;i++)
		{
			if(stat[i]==2 && m2<waved[i].num) { m2=waved[i].num; }
		}

		//上記で探して、プレイヤー番号よりも小さい番号になる場合
		if(m2<general1.pdata.ride_num) { m2=general1.pdata.ride_num; }

		//番号が更新された場合、最終更新番号も更新して番号を書き換える
		//書き換える際に各波の基礎座標とプレイヤーの座標を使って計算
		if(m2>general1.pdata.ride_num)
		{
			// During the tutorial or a short jump the advance is limited to one wave.
			// ride_num_last keeps the previous serial, and renew_wave_data_player_on then makes
			// wave_dummy_obj match the new wave.
			if(general1.pdata.during_tutorial==true) { m2=general1.pdata.ride_num+1; }
			if(general1.pdata.pstatus==player_status.JUMP_SHORT) { m2=general1.pdata.ride_num+1; }
			general1.pdata.ride_num_last	=general1.pdata.ride_num;
			general1.pdata.ride_num			=m2;
			renew_wave_data_player_on();
		}
	}

	//波番号を一つ下げる処理。波番号が変化したらtrue、しなければfalse
	public bool ride_down_wave()
	{
		// Steps back one wave only when that wave is still active, carries no colliding obstacle
		// and has the player standing on it. The obstacle test here is equality, unlike the
		// greater-than test in wave_number_ride. rock_collision(false) keeps this check from
		// playing effects.
		int	newnum=general1.pdata.ride_num-1;
		int	i=wave_array_number(newnum);
		if(i==-1) return false;
		if(waved[i].active==false) return false;
		int	oct=octopus_collision();
		int	rock=rock_collision(false);
		int	umi=umibouzu_collision();
		if(newnum==oct) return false;
		if(newnum==rock) return false;
		if(newnum==umi) return false;
		
		//波上にプレイヤーがいた場合
		if(judge_point_on_wave(general1.pdata.ch_pos,i)==true)	
		{
			general1.pdata.ride_num	=newnum;
			renew_wave_data_player_on();
			return true;
		}
		return false;
	}

	//波の上にいるかどうかの判定、31以下の波上の点を取得
	public bool judge_point_on_wave(Vector2 p1,int n)
	{
		// Returns true when every surface point within 32 units in x lies at least 40 below p1. A
		// wave still early on the path (wpos below 0.16) never counts. If no surface point falls
		// inside the x range, nothing fails and the result is true.
		if(n==-1) { return false; }
		if(waved[n].active==false) { return false; }
		if(waved[n].wpos<0.16f) { return false; }	//上昇中の波は無効
		bool	ret=true;
		for(int i=0;i<general1.DIVISON+1;i++)
		{
			Vector2	surp=waved[n].waveobj.GetComponent<wave_draw1>().surface[i];
			if(surp.x>p1.x-32 && surp.x<p1.x+32)
			{
				if(surp.y>p1.y-40) ret=false;
			}
		}
		return ret;
	}

	//波の中にいるかどうかの判定,31以下の波上の点よりも上にいる
	public bool judge_point_in_wave(Vector2 p1,int n)
	{
		// Same scan as judge_point_on_wave but without the 40-unit margin: true when no nearby
		// surface point is above p1.
		if(n==-1) { return false; }
		if(waved[n].active==false) { return false; }
		if(waved[n].wpos<0.16f) { return false; }
		bool	ret1=true;
		for(int i=0;i<general1.DIVISON+1;i++)
		{
			Vector2	surp=waved[n].waveobj.GetComponent<wave_draw1>().surface[i];
			if(surp.x>p1.x-32 && surp.x<p1.x+32)
			{
				if(surp.y>p1.y) ret1=false;
			}
		}
		return ret1;
	}

	//NPCを作成する
	void	npc_form(npctype type,int w_array_num,int wnum,int point,int parent_npc_number)
	{
		// Fills the first free NPC slot with start values for its type and a new object. Nothing
		// spawns in the RESULT or ADS status. The common fields are reset first because slots are
		// reused and would otherwise keep older values.
		if(general1.pdata.pstatus==player_status.RESULT || general1.pdata.pstatus==player_status.ADS)
			return;

		int		array_num=-1;
		for(int j=0;j<NPCMAX;j++)
		{
			if(npc[j].type==npctype.NONE) { array_num=j; break; }
		}
		// When the pool is full, the spawn is dropped with only a log line.
		if(array_num==-1)
		{
			Debug.Log("NPCが生成できない");
			return;
		}

		npc[array_num].type				=type;
		npc[array_num].cnt				=0;
		npc[array_num].hiton			=false;
		npc[array_num].prm1				=0;
		npc[array_num].parent_npc		=parent_npc_number;
		npc[array_num].wave_array_num	=w_array_num;
		npc[array_num].wnum				=wnum;
		
		if(type==npctype.FISH1)
		{
			if(waved[w_array_num].active==false) {	return; }
			npc[array_num].point	=point;
			// The fish starts 88 below its surface point. prm1 is a hidden delay of 1 to 59 frames
			// that npc_move counts down.
			npc[array_num].dy		=-88;
			npc[array_num].prm1		=Random.Range(1,60);

			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_fish"));
			npc[array_num].hiton	=false;
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=Vector3.zero;
			npc[array_num].obj.SetActive(false);
			return;
		}
		if(type==npctype.OCTOPUS)
		{
			if(waved[w_array_num].active==false) {	return; }
			npc[array_num].point	=point;
			npc[array_num].dy		=0;

			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_octopus"));
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=new Vector3(-200,-200,100);
			// Zero scale keeps it invisible until npc_move sets the real scale at cnt 2.
			npc[array_num].obj.transform.localScale		=new Vector3(0,0,0);
			var anim=npc[array_num].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
			anim.state.SetAnimation(0, "animation", true).TimeScale = 1f;
			npc[array_num].obj.SetActive(true);
			return;
		}
		// Marker NPC: each frame npc_move places a debug dot on its bone2.
		if(type==npctype.HIT_TEST)
		{
			if(waved[w_array_num].active==false) {	return; }
			npc[array_num].point	=point;
			npc[array_num].dy		=0;

			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_hittest"));
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=new Vector3(-200,-200,100);
			npc[array_num].obj.transform.localScale		=new Vector3(100,100,0);
			var anim=npc[array_num].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
			anim.state.SetAnimation(0, "animation", true).TimeScale = 1f;
			npc[array_num].obj.SetActive(true);

			npc[array_num].obj_sub[0]		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			npc[array_num].obj_sub[0].GetComponent<SpriteRenderer>().sprite	=general1.sprite_menu(1,"boat_hat");
			npc[array_num].obj_sub[0].SetActive(true);
			npc[array_num].obj_sub[0].transform.parent		=npc[array_num].obj.transform;
			npc[array_num].obj_sub[0].transform.localPosition=new Vector3(0,0,-1);
			npc[array_num].obj_sub[0].transform.localScale=new Vector3(0.01f,0.01f,1);
			return;
		}
		if(type==npctype.OCT_FISH)
		{
			if(waved[w_array_num].active==false) {	return; }
			npc[array_num].hiton	=false;
			// The surface point (12 to 16) comes from the slot number. Example: slot 7 gives (7 *
			// 3) % 5 = 1, so point 13.
			npc[array_num].point	=12+(array_num*3)%5;
			npc[array_num].dx		=0;
			npc[array_num].dy		=0;
			if(Random.Range(0,2)==0)
			{
				npc[array_num].flip=1;
			}
			else
			{
				npc[array_num].flip=-1;
			}
			// Random horizontal speed of 1 to 5 in the chosen direction and an upward start of 8;
			// npc_move adds these each frame.
			npc[array_num].spd=new Vector2(Random.Range(1.0f,5.0f)*npc[array_num].flip,8);
			npc[array_num].prm1=0;

			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			npc[array_num].obj.GetComponent<SpriteRenderer>().sprite	=general1.sprite_menu(1,"fish2");
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=Vector3.zero;
			npc[array_num].obj.transform.localScale		=
			new Vector3(0.7f*npc[array_num].flip,0.7f,1);
			npc[array_num].obj.SetActive(false);
			return;
		}

		// Needs no object; npc_move uses it only to spawn flying fish.
		if(type==npctype.FISH_FLYING_FORM)
		{
			return;
		}
		if(type==npctype.FISH_FLYING)
		{
			npc[array_num].hiton	=false;
			npc[array_num].point	=point;
			npc[array_num].dx		=0;
			// Point 0 makes the low fish; any other value makes one 450 units higher.
			if(point==0)
			{
				npc[array_num].dy		=-50;
			}
			else
			{
				npc[array_num].dy		=400;
			}
			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			if(Random.Range(0,2)==0)
			{
				npc[array_num].flip=1;
				// localPosition is set before the object is parented to root. Assigning
				// Transform.parent keeps the world position, so these values act as world
				// coordinates.
				npc[array_num].obj.transform.localPosition=new Vector3(-500,-400+Random.Range(-50,50)+npc[array_num].dy,-10);
			}
			else
			{
				npc[array_num].flip=-1;
				npc[array_num].obj.transform.localPosition=new Vector3( 500,-400+Random.Range(-50,50)+npc[array_num].dy,-10);
			}
			npc[array_num].prm1=0;
			npc[array_num].spd=new Vector2(4.8f*npc[array_num].flip,8);

			npc[array_num].obj.GetComponent<SpriteRenderer>().sprite	=general1.sprite_menu(1,"fish3a");
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localScale		=
			new Vector3(0.9f*npc[array_num].flip,0.9f,1);
			npc[array_num].obj.SetActive(true);
			return;
		}
		if(type==npctype.FAN1)
		{
			npc[array_num].point	=point;
			npc[array_num].dy		=0;
			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_fan"));
			npc[array_num].obj.transform.parent	=root.transform;
			// point picks one of the five fan_first_pos entries, so it must be 0 to 4.
			npc[array_num].obj.transform.localPosition	=fan_first_pos[point];
			npc[array_num].obj.transform.localScale		=new Vector3(100,100,1);
			var anim=npc[array_num].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
			anim.state.SetAnimation(0, "open", false).TimeScale = 1.0f;
			npc[array_num].obj.SetActive(true);
			return;
		}
		if(type==npctype.FAN_ENDLESS1)
		{
			npc[array_num].point	=point;
			npc[array_num].dy		=0;
			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_fan"));
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=fan_first_pos[point];
			npc[array_num].obj.transform.localScale		=new Vector3(100,100,1);
			var anim=npc[array_num].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
			anim.state.SetAnimation(0, "open", false).TimeScale = 1.0f;
			npc[array_num].obj.SetActive(true);
			return;
		}
		if(type==npctype.OIWA1)
		{
			npc[array_num].point	=point;
			npc[array_num].dy		=0;
			// A random start count of up to 29 staggers the OIWA, since npc_move acts at fixed cnt
			// values.
			npc[array_num].cnt		=Random.Range(0, 30);
			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_oiwa"));
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=fan_first_pos[point];
			npc[array_num].obj.transform.localScale		=new Vector3(100,100,1);
			npc[array_num].obj.SetActive(true);
			return;
		}
		if(type==npctype.WHALE_L)
		{
			//決めた点から移動(1つのみ)
			if(waved[w_array_num].active==false) {	return; }
			// dy of -160 starts the whale low, and npc_move raises it by shrinking dy once the
			// wave passes 0.16. The whale enters from x 300 to 400 and drifts left by 0.4 per
			// frame.
			npc[array_num].dy		=-160;
			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			if(general1.pdata.stage==stagename.kanagawa ||
				general1.pdata.stage==stagename.moonlight ||
				general1.pdata.stage==stagename.redfuji)
				npc[array_num].obj.GetComponent<SpriteRenderer>().sprite	=Resources.Load<Sprite>("image/whale");
			if(general1.pdata.stage==stagename.night)
				npc[array_num].obj.GetComponent<SpriteRenderer>().sprite	=Resources.Load<Sprite>("image/whale_night");
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=new Vector3(Random.Range(300.0f, 400.0f),0,0);
			npc[array_num].obj.SetActive(false);
			npc[array_num].obj.transform.localScale		=new Vector3(1.2f,1,1);

			// An invisible sprite that serves only as the spout anchor. npc_move keeps it 136 to
			// one side of the whale, and the spout effects are parented to it.
			npc[array_num].obj_sub[0]		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			npc[array_num].obj_sub[0].GetComponent<SpriteRenderer>().sprite	=Resources.Load<Sprite>("image/dummy");
			npc[array_num].obj_sub[0].GetComponent<SpriteRenderer>().color	=new Color(0,0,0,0);
			npc[array_num].obj_sub[0].SetActive(true);
			return;
		}
		if(type==npctype.WHALE_R)
		{
			//決めた点から移動(1つのみ)
			if(waved[w_array_num].active==false) {	return; }
			npc[array_num].dy		=-160;
			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			if(general1.pdata.stage==stagename.kanagawa ||
				general1.pdata.stage==stagename.moonlight ||
				general1.pdata.stage==stagename.redfuji)
				npc[array_num].obj.GetComponent<SpriteRenderer>().sprite	=Resources.Load<Sprite>("image/whale");
			if(general1.pdata.stage==stagename.night)
				npc[array_num].obj.GetComponent<SpriteRenderer>().sprite	=Resources.Load<Sprite>("image/whale_night");
			npc[array_num].obj.transform.parent	=root.transform;
			// Mirror of WHALE_L: it starts at x -300 to -400 and drifts right.
			npc[array_num].obj.transform.localPosition	=new Vector3(Random.Range(-300.0f,-400.0f),0,0);
			npc[array_num].obj.SetActive(false);
			npc[array_num].obj.transform.localScale		=new Vector3(-1.2f,1,1);

			npc[array_num].obj_sub[0]		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			npc[array_num].obj_sub[0].GetComponent<SpriteRenderer>().sprite	=Resources.Load<Sprite>("image/dummy");
			npc[array_num].obj_sub[0].GetComponent<SpriteRenderer>().color	=new Color(0,0,0,0);
			npc[array_num].obj_sub[0].SetActive(true);
			return;
		}
		if(type==npctype.WHALE_STOP)
		{
			//決めた点から移動(1つのみ)
			if(waved[w_array_num].active==false) {	return; }
			npc[array_num].dy		=-160;
			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			if(general1.pdata.stage==stagename.kanagawa ||
				general1.pdata.stage==stagename.moonlight ||
				general1.pdata.stage==stagename.redfuji)
				npc[array_num].obj.GetComponent<SpriteRenderer>().sprite	=Resources.Load<Sprite>("image/whale");
			if(general1.pdata.stage==stagename.night)
				npc[array_num].obj.GetComponent<SpriteRenderer>().sprite	=Resources.Load<Sprite>("image/whale_night");
			npc[array_num].obj.transform.parent	=root.transform;
			// Does not drift; it stays at its start x, between -300 and 0.
			npc[array_num].obj.transform.localPosition	=new Vector3(Random.Range(-300.0f,0.0f),0,0);
			npc[array_num].obj.SetActive(false);
			npc[array_num].obj.transform.localScale		=new Vector3(-1.2f,1,1);

			npc[array_num].obj_sub[0]		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			npc[array_num].obj_sub[0].GetComponent<SpriteRenderer>().sprite	=Resources.Load<Sprite>("image/dummy");
			npc[array_num].obj_sub[0].GetComponent<SpriteRenderer>().color	=new Color(0,0,0,0);
			npc[array_num].obj_sub[0].SetActive(true);
			return;
		}

		if(type==npctype.ROCK_DOUBLE)
		{
			if(waved[w_array_num].active==false) {	return; }
			npc[array_num].point	=point;
			npc[array_num].dy		=0;
			npc[array_num].prm1		=0;

			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			npc[array_num].obj.GetComponent<SpriteRenderer>().sprite	=Resources.Load<Sprite>("image/rock1");
			npc[array_num].obj.transform.parent	=root.transform;
			// Parked out of the way; npc_move moves it onto the wave every frame.
			npc[array_num].obj.transform.localPosition	=new Vector3(-200,-200,100);
			npc[array_num].obj.transform.localScale		=new Vector3(1.2f,1.2f,1);
			npc[array_num].obj.GetComponent<SpriteRenderer>().color	=new Color(1,1,1,1);
			npc[array_num].obj.SetActive(true);
			return;
		}
		if(type==npctype.ROCK_CHIDORI1)
		{
			if(waved[w_array_num].active==false) {	return; }
			// prm1 holds the height above the wave base that the bird swings around. It starts at
			// y 1000 and is hitable at once.
			npc[array_num].prm1	=point;
			npc[array_num].hiton=true;
			npc[array_num].spd=Vector3.zero;
			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			npc[array_num].obj.GetComponent<SpriteRenderer>().sprite	=general1.sprite_menu(1,"chidori1");
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=new Vector3(Random.Range(100.0f,300.0f),1000,0);
			npc[array_num].obj.transform.localScale		=new Vector3(1,1,1);
			npc[array_num].obj.SetActive(true);
			return;
		}

		if(type==npctype.BOAT_MAN1)
		{
			if(waved[w_array_num].active==false) {	return; }
			npc[array_num].point	=point;
			npc[array_num].dy		=0;
			if(Random.Range(0,2)==0)
			{
				npc[array_num].flip=1;
			}
			else
			{
				npc[array_num].flip=-1;
			}

			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			npc[array_num].obj.GetComponent<SpriteRenderer>().sprite	=general1.sprite_menu(1,"boat1");
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=new Vector3(0,0,0);
			npc[array_num].obj.transform.localScale		=new Vector3(0.8f*npc[array_num].flip,0.8f,1);
			npc[array_num].obj.SetActive(true);

			npc[array_num].obj_sub[0]		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			npc[array_num].obj_sub[0].GetComponent<SpriteRenderer>().sprite	=general1.sprite_menu(1,"boat_hat");
			npc[array_num].obj_sub[0].transform.parent	=npc[array_num].obj.transform;
			npc[array_num].obj_sub[0].transform.localScale=new Vector3(1,1,1);
			// The hat is a child of the boat, so it follows the boat's position, rotation and
			// mirroring.
			npc[array_num].obj_sub[0].transform.localPosition=new Vector3(-35,96,-0.1f);
			npc[array_num].obj_sub[0].SetActive(true);
			return;
		}
		if(type==npctype.AZARASHI1 || type==npctype.AZARASHI2)
		{
			if(waved[w_array_num].active==false) {	return; }
			// dx is the position along the wave as a 0..1 fraction; npc_move maps it onto the
			// surface points.
			npc[array_num].point	=0;
			npc[array_num].dx		=0.5f;//0.0f:左端 1.0f:右端
			npc[array_num].dy		=0;
			npc[array_num].prm1		=0;
			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_azarashi"));
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=new Vector3(0,-2000,100);
			npc[array_num].obj.transform.localScale		=new Vector3(0,0,0);
			var anim=npc[array_num].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
			anim.state.SetAnimation(0, "normal", true).TimeScale = 1f;
			npc[array_num].obj.SetActive(true);
			npc[array_num].hiton	=false;
			return;
		}
		if(type==npctype.HEIKE)
		{
			if(waved[w_array_num].active==false) {	return; }
			npc[array_num].point	=point;
			npc[array_num].dy		=-88;
			npc[array_num].prm1		=Random.Range(1,60);

			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_heike"));
			npc[array_num].hiton	=false;
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=Vector3.zero;
			npc[array_num].obj.SetActive(false);
			return;
		}
		if(type==npctype.HEIKE_WOMAN)
		{
			if(waved[w_array_num].active==false) {	return; }
			// The woman starts at one end of the wave, chosen by its mirror sign: point and dx
			// near 0 for flip 1, point 29 and dx 0.99 for -1. The spawn argument becomes the delay
			// in prm1.
			if(waved[w_array_num].flip==1)
			{
				npc[array_num].flip	=1;
				npc[array_num].point	=0;
				npc[array_num].dx		=0.01f;
			}
			else
			{
				npc[array_num].flip	=-1;
				npc[array_num].point	=29;
				npc[array_num].dx		=0.99f;
			}
			npc[array_num].dy		=0;
			npc[array_num].prm1		=point;

			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_heike_woman"));
			var anim2=npc[array_num].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
			// array_num % 3 + 1 picks animation woman1, woman2 or woman3 from the slot number.
			anim2.state.SetAnimation(0,  "woman"+string.Format("{0:0}",array_num%3+1),  true).TimeScale = 1f;
			npc[array_num].obj.transform.localScale		=new Vector3(-130*npc[array_num].flip,130,1);
			npc[array_num].hiton	=false;
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=Vector3.zero;
			npc[array_num].obj.SetActive(false);
			return;
		}
		if(type==npctype.UMIBOUZU)
		{
			if(waved[w_array_num].active==false) {	return; }
			npc[array_num].point	=point;
			npc[array_num].dy		=0;
			npc[array_num].prm1		=0;
			npc[array_num].prm2		=0;

			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_sprite"));
			npc[array_num].obj.GetComponent<SpriteRenderer>().sprite	
			=general1.sprite_menu(2,"bouzu");
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=new Vector3(0,-2000,100);
			// Points below 15 keep a positive x scale; others are mirrored.
			if(point<15)
			{
				npc[array_num].obj.transform.localScale=new Vector3(UMIBOUZU_DISP_SCALE,UMIBOUZU_DISP_SCALE,1);
				npc[array_num].flip=1;
			}
			else
			{
				npc[array_num].obj.transform.localScale=new Vector3(-UMIBOUZU_DISP_SCALE,UMIBOUZU_DISP_SCALE,1);
				npc[array_num].flip=-1;
			}
			npc[array_num].obj.SetActive(true);

			return;
		}
		if(type==npctype.UMIBOUZU_FIRE)
		{
			if(waved[w_array_num].active==false) {	return; }
			npc[array_num].point	=point;
			// The offset comes from umibouzu_fire_pos at (parent slot + parent's prm2) modulo 12,
			// with x scaled by 1.1 and y by 1.5. Example: parent slot 5 with 2 fires already
			// spawned picks entry 7, (-48,64), giving dx -52.8 and dy 96.
			npc[array_num].dx		=umibouzu_fire_pos[(npc[array_num].parent_npc+npc[npc[array_num].parent_npc].prm2)%W_ALOT].x*1.1f;
			npc[array_num].dy		=umibouzu_fire_pos[(npc[array_num].parent_npc+npc[npc[array_num].parent_npc].prm2)%W_ALOT].y*1.5f;
			npc[array_num].prm1		=Random.Range(0,10000);
			npc[array_num].hiton	=false;

			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_fire"));
			var anim=npc[array_num].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
			anim.state.SetAnimation(0, "normal", true).TimeScale = 2f;
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=new Vector3(0,-2000,0);
			npc[array_num].obj.transform.localScale		=new Vector3(80,80,1);
			npc[array_num].obj.SetActive(true);
			return;
		}
		if(type==npctype.FIRE_ENDLESS)
		{
			// A spawner with no object. prm1 counts how many of its fires have been collected.
			npc[array_num].prm1		=0;
			npc[array_num].prm2		=0;
			npc[array_num].point	=0;
			npc[array_num].obj		=null;
			npc[array_num].hiton	=false;
			return;
		}
		if(type==npctype.FIRE)
		{
			npc[array_num].point	=point;
			npc[array_num].dx		=0;
			npc[array_num].dy		=0;
			npc[array_num].prm1		=0;
			npc[array_num].hiton	=false;

			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_fire"));
			var anim=npc[array_num].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
			anim.state.SetAnimation(0, "normal", true).TimeScale = 2f;
			npc[array_num].obj.transform.parent	=root.transform;
			// The fire starts on an ellipse with radii 280 and 200, centred 200 below the origin,
			// at an angle of 2 degrees per global frame. Example: pdata.cnt 45 gives 90 degrees,
			// which puts it at (0,0).
			npc[array_num].obj.transform.localPosition	=new Vector3(280*Mathf.Cos(general1.pdata.cnt*2*Mathf.PI/180),200*Mathf.Sin(general1.pdata.cnt*2*Mathf.PI/180)-200,0);
			npc[array_num].obj.transform.localScale		=new Vector3(80,80,1);
			npc[array_num].obj.SetActive(true);
			return;
		}
		if(type==npctype.YOICHI1)
		{
			npc[array_num].prm1		=0;
			npc[array_num].point	=point;
			// Starts 400 below its resting height at x 120; npc_move shrinks dy toward 0.
			npc[array_num].dx		=120;
			npc[array_num].dy		=-400;
			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_yoichi"));
			var anim=npc[array_num].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
			anim.state.SetAnimation(0, "mato_nashi", true).TimeScale = 1f;
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition=new Vector3(npc[array_num].dx,npc[array_num].dy,40);
			npc[array_num].obj.transform.localScale=new Vector3(100,100,1);
			npc[array_num].obj.SetActive(true);
			return;
		}
		if(type==npctype.WING1)
		{
			npc[array_num].point	=point;
			npc[array_num].obj		=Instantiate(	Resources.Load<GameObject>("pf_wing"));
			npc[array_num].obj.transform.parent	=root.transform;
			npc[array_num].obj.transform.localPosition	=wing_set_pos[point];
			npc[array_num].obj.transform.localScale		=new Vector3(0,0,1);
			npc[array_num].obj.transform.localScale		=new Vector3(100,100,1);
			// Position 1 has x 0, so it takes start_l.
			if(wing_set_pos[point].x>0)
			{
				var anim=npc[array_num].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
				anim.state.SetAnimation(0, "start_r", false).TimeScale = 1f;
			}
			else
			{
				var anim=npc[array_num].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
				anim.state.SetAnimation(0, "start_l", false).TimeScale = 1f;
			}
			return;
		}
	}
	
	//NPCの移動
	void npc_move()
	{
		// Cleared each frame; whale_splash_hit_check sets it again while the player is inside a
		// spout.
		general1.pdata.whale_water_hit=false;
		// Visits every slot once. An NPC deleted during the walk frees its slot at once, and an
		// npc_form call inside the loop can refill any free slot. A slot refilled beyond i is then
		// also updated in this same frame.
		for(int i=0;i<NPCMAX;i++)
		{
			// cnt counts frames in the current state, and state changes reset it to 0, so the many
			// cnt == N tests below are timings in frames.
			npc[i].cnt++;
			//敵の動作タイプによって挙動を変化させる

			//何も移動しない
			if(npc[i].type==npctype.NONE) {	continue; }

/******************************************************************************/
			if(npc[i].type==npctype.FISH1)
			{
				if(waved[npc[i].wave_array_num].active==false)
				{			
					npc_obj_delete(i); continue;
				}
				// Fish wait while their wave is early on the path. Then prm1 counts down, and at
				// zero the fish appears and becomes hitable.
				if(waved[npc[i].wave_array_num].wpos<0.2f) continue;
				if(npc[i].prm1>0)
				{
					npc[i].prm1--;
					if(npc[i].prm1==0)
					{
						npc[i].obj.SetActive(true);
						var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
						anim.state.SetAnimation(0, "move1", true).TimeScale = 1.4f;
						npc[i].hiton=true;
					}
					else continue;
				}
				// dy shrinks by 10% a frame, so the fish rises from 88 below its surface point:
				// -88, -79.2, -71.3 and so on.
				npc[i].dy*=0.9f;
				GameObject	objwave=waved[npc[i].wave_array_num].waveobj;
				Vector2		pos=objwave.GetComponent<wave_draw1>().surface[npc[i].point];
				npc[i].obj.transform.localPosition=new Vector3(
				pos.x,pos.y+npc[i].dy,
				objwave.transform.localPosition.z+0.1f);
				fish1_collision(i);
			}

/******************************************************************************/
			else if(npc[i].type==npctype.OCTOPUS)
			{
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);continue;
				}
				if(npc[i].cnt==2)
				{
					npc[i].obj.SetActive(true);
					npc[i].obj.transform.localScale=new Vector3(100,100,1);
				}
				GameObject	objwave=waved[npc[i].wave_array_num].waveobj;
				Vector2		pos=objwave.GetComponent<wave_draw1>().surface[npc[i].point];
				// Bobs 20 units up and down; 3 degrees per frame gives a 120-frame cycle.
				npc[i].obj.transform.localPosition=new Vector3(
				pos.x,pos.y-60+20*Mathf.Sin(npc[i].cnt*3*Mathf.PI/180),
				objwave.transform.localPosition.z+1.1f);
				if(waved[npc[i].wave_array_num].wpos>0.15f)
				{
					// Once the wave passes 0.15, the octopus throws an OCT_FISH from the same wave
					// every 30 frames.
					if(npc[i].cnt%30==0)
					{
						//タコから以下のタコスミを生成
						npc_form(npctype.OCT_FISH,npc[i].wave_array_num,npc[i].wnum,15,i);
					}
				}
			}

/******************************************************************************/
			//この敵との当たり判定を取る用の目印
			else if(npc[i].type==npctype.HIT_TEST)
			{
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);
					continue;
				}
				GameObject	objwave=waved[npc[i].wave_array_num].waveobj;
				Vector2		pos=objwave.GetComponent<wave_draw1>().surface[npc[i].point];
				npc[i].obj.transform.localPosition=new Vector3(
				pos.x,pos.y,
				objwave.transform.localPosition.z+2);
				
				var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
				Spine.Bone	p=anim.skeleton.FindBone("bone2");
				Vector3		v3=Spine.Unity.SkeletonExtensions.GetWorldPosition(p,npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>().transform);
				anim_cont1.effect_set(efftype.DEBUG_DOT,v3);
			}
			
/******************************************************************************/
			else if(npc[i].type==npctype.OCT_FISH)
			{
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);continue;
				}
				// Not hitable during its first 15 frames.
				if(npc[i].cnt==15)
				{
					npc[i].hiton=true;
				}
				// x speed loses 2% a frame and y speed drops 0.16 a frame, so an upward start of 8
				// peaks after about 50 frames.
				npc[i].spd=new Vector2(npc[i].spd.x*0.98f,npc[i].spd.y-0.16f);
				npc[i].dx+=npc[i].spd.x;
				npc[i].dy+=npc[i].spd.y;
				GameObject	objwave=waved[npc[i].wave_array_num].waveobj;
				Vector2		pos=objwave.GetComponent<wave_draw1>().surface[npc[i].point];
				npc[i].obj.transform.localPosition=new Vector3(
				pos.x+npc[i].dx,pos.y+npc[i].dy,
				objwave.transform.localPosition.z+0.2f);
				npc[i].obj.SetActive(true);
				npc[i].obj.transform.localRotation=Quaternion.Euler(0,0,-1.6f*npc[i].cnt*npc[i].flip);
				if(npc_circle_collision(i,0,0,30)==true)
				{
					general1.pdata.score[(int)score_genre.COUNT_OCT_FISH]++;
					general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=1;
					play_cont1.combo_plus(npc[i].obj.transform.localPosition);
					sound1.PlaySound(se_name.FISH1);
					npc_obj_delete(i);
				}
				// Splash at launch, placed in the wave's dummy object by subtracting base_y from
				// the surface height.
				if(npc[i].cnt==1)
				{
					anim_cont1.effect_set(efftype.SPLASH_FISH,new Vector3(pos.x,pos.y-objwave.GetComponent<wave_draw1>().base_y,0.2f),
					1.0f,1.0f,0,objwave.GetComponent<wave_draw1>().dummy_obj_non_flip);
				}

				if(npc[i].cnt>100)
				{
					npc_obj_delete(i);continue;
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.FISH_FLYING_FORM)
			{
				// Spawner: in every 240-frame cycle it makes a low fish at frame 120 and a high
				// one at frame 239.
				if(npc[i].cnt%240==120)
				{
					npc_form(npctype.FISH_FLYING,0,0,0,NO_PARENT);
				}
				if(npc[i].cnt%240==239)
				{
					npc_form(npctype.FISH_FLYING,0,0,1,NO_PARENT);
				}
			}
			else if(npc[i].type==npctype.FISH_FLYING)
			{
				// A flying fish becomes hitable only once its x is within PLAYER_LIMITX - 40 of
				// the centre on either side.
				if(npc[i].hiton==false)
				{
					if(npc[i].obj.transform.localPosition.x>-(general1.PLAYER_LIMITX-40))
					{
						if(npc[i].obj.transform.localPosition.x<(general1.PLAYER_LIMITX-40))
						{
							npc[i].hiton	=true;
						}
					}
				}

				// Gravity of 0.08 a frame acts on a start of 8 upward. The tilt starts at 40
				// degrees and drops 0.3 per frame, and the sprite alternates every 12 frames.
				npc[i].spd=new Vector2(npc[i].spd.x,npc[i].spd.y-0.08f);
				npc[i].obj.transform.localPosition+=new Vector3(npc[i].spd.x,npc[i].spd.y,0);
				npc[i].obj.transform.localRotation=Quaternion.Euler(0,0,(40-0.3f*npc[i].cnt)*npc[i].flip);
				if((npc[i].cnt/12)%2==0)
				{
					npc[i].obj.GetComponent<SpriteRenderer>().sprite	=general1.sprite_menu(1,"fish3a");
				}
				else
				{
					npc[i].obj.GetComponent<SpriteRenderer>().sprite	=general1.sprite_menu(1,"fish3b");
				}
				if(npc_circle_collision(i,0,0,32)==true)
				{
					general1.pdata.score[(int)score_genre.COUNT_FISHFLYING]++;
					general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=1;
					play_cont1.combo_plus(npc[i].obj.transform.localPosition);
					sound1.PlaySound(se_name.FISH1);
					npc_obj_delete(i);
				}
				else if(npc[i].cnt>240)
				{
					npc_obj_delete(i);continue;
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.FAN1)
			{
				// After 40 frames of the open animation the fan waits in FAN2, where it can be
				// taken.
				if(npc[i].cnt==40)
				{
					var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
					anim.state.SetAnimation(0, "wait", false).TimeScale = 1.0f;
					npc[i].type=npctype.FAN2;
					npc[i].cnt=0;
					npc[i].dy=0;
					npc[i].hiton=true;
				}
			}
			else if(npc[i].type==npctype.FAN2)
			{
				// Once its wave is past halfway, the fan rises, speeding up by 0.1 a frame to at
				// most 20, and it is removed above y 640.
				if(waved[npc[i].wave_array_num].wpos>0.5f)
				{
					npc[i].dy+=0.1f;
					if(npc[i].dy>20.0f) npc[i].dy=20.0f;
					npc[i].obj.transform.localPosition+=new Vector3(0,npc[i].dy,0);
					if(npc[i].obj.transform.localPosition.y>640)
					{
						npc_obj_delete(i);continue;
					}
				}
				// coin_collision tests a point 48 above the fan.
				if(coin_collision(i,0,48)==true)
				{
					npc[i].type=npctype.FAN3;
					npc[i].cnt=0;
				}
			}
			else if(npc[i].type==npctype.FAN3)
			{
				if(npc[i].cnt==1)
				{
					anim_cont1.effect_set(efftype.SHINE_S3,
					npc[i].obj.transform.localPosition+new Vector3(0,48,-4));
					anim_cont1.effect_set(efftype.COIN_GET,
					npc[i].obj.transform.localPosition+new Vector3(0,48,-3),
					1.0f,0.8f,0,root);
					var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
					anim.state.SetAnimation(0, "close", false).TimeScale = 1.0f;

					//扇を取った回数が3回の時はボーナスポイント
					general1.pdata.fan_get_count_in_jump++;
					general1.pdata.score[(int)score_genre.COUNT_FAN]++;
					// The third pickup counted in fan_get_count_in_jump gives 100. Otherwise a
					// pickup gives 30 when no other NPC shares this wave's serial, or 10 when one
					// does. Example: of three fans on one wave, the first two give 10 while
					// siblings remain, and the last gives 30, or 100 if it is the third count.
					if(general1.pdata.fan_get_count_in_jump==3)
					{
						sound1.PlaySound(se_name.COIN);
						anim_cont1.effect_set(efftype.POINT_PLAY,npc[i].obj.transform.localPosition,100);
						general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=100;
					}
					else if(search_same_onwave(i)==false)
					{
						sound1.PlaySound(se_name.COIN);
						anim_cont1.effect_set(efftype.POINT_PLAY,npc[i].obj.transform.localPosition,30);
						general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=30;
					}
					else
					{
						sound1.PlaySound(se_name.COIN);
						anim_cont1.effect_set(efftype.POINT_PLAY,npc[i].obj.transform.localPosition,10);
						general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=10;
					}


					// Clearing wnum stops this fan from counting as a sibling for the others
					// during its remaining closing frames.
					npc[i].wnum=-1;
				}
				if(npc[i].cnt==90)
				{
					npc_obj_delete(i);continue;
				}
			}

/******************************************************************************/
			else if(npc[i].type==npctype.FAN_ENDLESS1)
			{
				if(npc[i].cnt==40)
				{
					var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
					anim.state.SetAnimation(0, "wait", false).TimeScale = 1.0f;
					npc[i].type=npctype.FAN_ENDLESS2;
					npc[i].cnt=0;
					npc[i].dy=0;
					npc[i].hiton=true;
				}
			}
			else if(npc[i].type==npctype.FAN_ENDLESS2)
			{
				// Bobs on a 90-frame cycle (4 degrees per frame).
				npc[i].obj.transform.localPosition+=new Vector3(0,0.4f*Mathf.Sin(npc[i].cnt*4*Mathf.PI/180),0);
				if(coin_collision(i,0,48)==true)
				{
					npc[i].type=npctype.FAN_ENDLESS3;
					npc[i].cnt=0;
				}
				// If the player dies, the fan leaves through FAN_ENDLESS4, which moves it up 4 a
				// frame and deletes it at 120.
				if(general1.pdata.ch_live==false)
				{
					npc[i].type=npctype.FAN_ENDLESS4;
					npc[i].cnt=0;
				}
			}
			else if(npc[i].type==npctype.FAN_ENDLESS3)
			{
				if(npc[i].cnt==1)
				{
					anim_cont1.effect_set(efftype.SHINE_S3,
					npc[i].obj.transform.localPosition+new Vector3(0,48,-4));
					anim_cont1.effect_set(efftype.COIN_GET,
					npc[i].obj.transform.localPosition+new Vector3(0,48,-3),
					1.0f,0.8f,0,root);
					var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
					anim.state.SetAnimation(0, "close", false).TimeScale = 1.0f;

					general1.pdata.score[(int)score_genre.COUNT_FAN]++;
					sound1.PlaySound(se_name.COIN);
					// Endless rewards grow by 5 per pickup: 5, 10, 15 and so on.
					anim_cont1.effect_set(efftype.POINT_PLAY,npc[i].obj.transform.localPosition,general1.pdata.fan_endless_point);
					general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=general1.pdata.fan_endless_point;
					general1.pdata.fan_endless_point+=5;
				}
				// After 180 frames the taken fan is replaced at a random one of the five
				// positions.
				if(npc[i].cnt==180)
				{
					npc_obj_delete(i);
					npc_form(npctype.FAN_ENDLESS1,0,0,Random.Range(0,5),NO_PARENT);
				}
			}
			else if(npc[i].type==npctype.FAN_ENDLESS4)
			{
				npc[i].obj.transform.localPosition+=new Vector3(0,+4,0);
				if(npc[i].cnt==120)
				{
					npc_obj_delete(i);
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.OIWA1)
			{
				// Opens at frame 40 and becomes hitable after 50. If untouched, it switches to the
				// waiting loop at 158.
				if(npc[i].cnt==40)
				{
					var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
					anim.state.SetAnimation(0, "open", false).TimeScale = 1.0f;
				}
				if(npc[i].cnt>50)
				{
					npc[i].hiton=true;
				}
				if(npc_circle_collision(i,0,20,32)==true)
				{
					npc[i].type=npctype.OIWA3;
					npc[i].cnt=0;
				}
				else if(npc[i].cnt==158)
				{
					var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
					anim.state.SetAnimation(0, "wait", true).TimeScale = 1.0f;
					npc[i].type=npctype.OIWA2;
					npc[i].cnt=0;
					npc[i].dy=0;
				}
			}
			else if(npc[i].type==npctype.OIWA2)
			{
				// Waits 720 frames, then rises (0.1 a frame faster each frame, up to 16) and is
				// removed at frame 840.
				if(npc[i].cnt>720)
				{
					npc[i].dy+=0.1f;
					if(npc[i].dy>16.0f) npc[i].dy=16.0f;
					npc[i].obj.transform.localPosition+=new Vector3(0,npc[i].dy,0);
					if(npc[i].cnt==840)
					{
						npc_obj_delete(i);continue;
					}
				}
				if(npc_circle_collision(i,0,20,32)==true)
				{
					npc[i].type=npctype.OIWA3;
					npc[i].cnt=0;
				}
			}
			else if(npc[i].type==npctype.OIWA3)
			{
				// Breaking takes a single frame: debris at five angles 72 degrees apart, three
				// break effects, the same 100/30/10 scoring as the fans, then deletion.
				Vector3	pos=npc[i].obj.transform.localPosition+new Vector3(0,60,-1);
				for(int j=0;j<5;j++)
				{
					anim_cont1.effect_set(efftype.OIWA_DEBRIS,pos,0,0.75f,j*72.0f,
						0,root);
				}
				anim_cont1.effect_set(efftype.OIWA_BREAK,pos+new Vector3(0,80,0),0,1.5f,0,
						0,root);
				anim_cont1.effect_set(efftype.OIWA_BREAK,pos+new Vector3(0,0,0),0,1.5f,0,
						2,root);
				anim_cont1.effect_set(efftype.OIWA_BREAK,pos+new Vector3(0,-40,0),0,1.5f,0,
						1,root);

				//扇を取った回数が3回の時はボーナスポイント
				general1.pdata.fan_get_count_in_jump++;
				general1.pdata.score[(int)score_genre.COUNT_OIWA]++;
				if(general1.pdata.fan_get_count_in_jump==3)
				{
					anim_cont1.effect_set(efftype.POINT_PLAY,npc[i].obj.transform.localPosition,100);
					general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=100;
				}
				else if(search_same_onwave(i)==false)
				{
					anim_cont1.effect_set(efftype.POINT_PLAY,npc[i].obj.transform.localPosition,30);
					general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=30;
				}
				else
				{
					anim_cont1.effect_set(efftype.POINT_PLAY,npc[i].obj.transform.localPosition,10);
					general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=10;
				}
				sound1.PlaySound(se_name.OIWA);
				npc_obj_delete(i);continue;
			}
/******************************************************************************/
			else if(npc[i].type==npctype.WHALE_L)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					// Spout effects are parented to the anchor sprite, so they are deleted by its
					// instance id before the whale goes.
					anim_cont1.delete_effect_same_parent(npc[i].obj_sub[0].GetInstanceID());
					npc_obj_delete(i);
				}
				else
				{
					GameObject	wave=waved[npc[i].wave_array_num].waveobj;
					npc[i].obj.transform.localPosition+=new Vector3(-0.4f,0,0);
					// y follows the wave base at base_y + 216 + dy. The whale rocks through 8
					// degrees on a 240-frame cycle.
					npc[i].obj.transform.localPosition=new Vector3(npc[i].obj.transform.localPosition.x,
					wave.GetComponent<wave_draw1>().base_y+216+npc[i].dy,
					wave.transform.localPosition.z+2);
					npc[i].obj.transform.localRotation=
					Quaternion.Euler(0,0,8*Mathf.Sin(npc[i].cnt*1.5f*Mathf.PI/180));
					npc[i].obj_sub[0].transform.localPosition=npc[i].obj.transform.localPosition+new Vector3(-136,0,0.1f);

					// A spout is tried every 150 frames once the wave passes 0.3;
					// whale_splash_start ignores the attempt while a spout is still running.
					if(waved[npc[i].wave_array_num].wpos>0.3f && npc[i].cnt%SQUIRTING_INTERVAL==1)
					{
						whale_splash_start(i);
					}
					// The whale surfaces as dy shrinks by 2% a frame after the wave passes 0.16.
					if(waved[npc[i].wave_array_num].wpos>0.16f && npc[i].dy<0)
					{
						npc[i].dy*=0.98f;
					}
					whale_splash_routine(i);
					whale_splash_hit_check(i);

					npc[i].obj.SetActive(true);
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.WHALE_R)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					anim_cont1.delete_effect_same_parent(npc[i].obj_sub[0].GetInstanceID());
					npc_obj_delete(i);
				}
				else
				{
					GameObject	wave=waved[npc[i].wave_array_num].waveobj;
					npc[i].obj.transform.localPosition+=new Vector3(0.4f,0,0);
					npc[i].obj.transform.localPosition=new Vector3(npc[i].obj.transform.localPosition.x,
					wave.GetComponent<wave_draw1>().base_y+216+npc[i].dy,
					wave.transform.localPosition.z+2);
					npc[i].obj.transform.localRotation=
					Quaternion.Euler(0,0,8*Mathf.Sin(npc[i].cnt*1.5f*Mathf.PI/180));
					// The anchor sits on the other side (+136) because this whale is mirrored.
					npc[i].obj_sub[0].transform.localPosition=npc[i].obj.transform.localPosition+new Vector3(136,0,0.1f);

					if(waved[npc[i].wave_array_num].wpos>0.3f && npc[i].cnt%SQUIRTING_INTERVAL==1)
					{
						whale_splash_start(i);
					}
					if(waved[npc[i].wave_array_num].wpos>0.16f && npc[i].dy<0)
					{
						npc[i].dy*=0.98f;
					}
					whale_splash_routine(i);
					whale_splash_hit_check(i);

					npc[i].obj.SetActive(true);
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.WHALE_STOP)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					anim_cont1.delete_effect_same_parent(npc[i].obj_sub[0].GetInstanceID());
					npc_obj_delete(i);
				}
				else
				{
					GameObject	wave=waved[npc[i].wave_array_num].waveobj;
					// Same as WHALE_R but without horizontal drift.
					npc[i].obj.transform.localPosition=new Vector3(npc[i].obj.transform.localPosition.x,
					wave.GetComponent<wave_draw1>().base_y+216+npc[i].dy,
					wave.transform.localPosition.z+2);
					npc[i].obj.transform.localRotation=
					Quaternion.Euler(0,0,8*Mathf.Sin(npc[i].cnt*1.5f*Mathf.PI/180));
					npc[i].obj_sub[0].transform.localPosition=npc[i].obj.transform.localPosition+new Vector3(136,0,0.1f);

					if(waved[npc[i].wave_array_num].wpos>0.3f && npc[i].cnt%SQUIRTING_INTERVAL==1)
					{
						whale_splash_start(i);
					}
					if(waved[npc[i].wave_array_num].wpos>0.16f && npc[i].dy<0)
					{
						npc[i].dy*=0.98f;
					}
					whale_splash_routine(i);
					whale_splash_hit_check(i);

					npc[i].obj.SetActive(true);
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.ROCK_DOUBLE)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					// Deleting splash effects by type clears the splashes of every rock, not only
					// this one.
					anim_cont1.delete_effect_type(efftype.SPLASH_ROCK1);
					anim_cont1.delete_effect_type(efftype.SPLASH_ROCK2);
					npc_obj_delete(i);
				}
				else
				{
					GameObject	wave=waved[npc[i].wave_array_num].waveobj;
					// Kept at x 0, 96 above the wave base.
					npc[i].obj.transform.localPosition=new Vector3(0,
					wave.GetComponent<wave_draw1>().base_y+96,
					wave.transform.localPosition.z+1.1f);
					
					//飛沫エフェクトを勝手に出現させる
					if(npc[i].cnt%120==1)
					{
						// Two splash timers with different periods (120 and 130) cover the left
						// side (-200 to -50) and the right side (50 to 160). Each splash is a
						// mirrored pair of SPLASH_ROCK2 plus one SPLASH_ROCK1, parented to the
						// rock.
						float	rand=Random.Range(-200.0f,-50.0f);
						anim_cont1.effect_set(efftype.SPLASH_ROCK2,new Vector3(rand,56,-0.1f),
						-1,1,0,npc[i].obj);
						anim_cont1.effect_set(efftype.SPLASH_ROCK2,new Vector3(rand,56,-0.1f),
						1,1,0,npc[i].obj);
						anim_cont1.effect_set(efftype.SPLASH_ROCK1,new Vector3(rand,56,-0.1f),
						1,1,0,npc[i].obj);
					}
					if(npc[i].cnt%130==60)
					{
						float	rand=Random.Range(50.0f,160.0f);
						anim_cont1.effect_set(efftype.SPLASH_ROCK2,new Vector3(rand,56,-0.1f),
						-1,1,0,npc[i].obj);
						anim_cont1.effect_set(efftype.SPLASH_ROCK2,new Vector3(rand,56,-0.1f),
						1,1,0,npc[i].obj);
						anim_cont1.effect_set(efftype.SPLASH_ROCK1,new Vector3(rand,56,-0.1f),
						1,1,0,npc[i].obj);
					}

					// prm1 becomes 1 once the player rides past this rock's wave.
					if(npc[i].prm1==0 && (waved[npc[i].wave_array_num].wpos>0.16f && npc[i].wnum<general1.pdata.ride_num))
					{
						npc[i].prm1=1;
					}
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.ROCK_CHIDORI1)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);
				}
				else
				{
					GameObject	wave=waved[npc[i].wave_array_num].waveobj;
					
					// Steers toward x 0 at prm1 above the wave base. On each axis the speed
					// changes by 0.1 a frame toward the target and loses 2% while above 3, so the
					// bird keeps swinging around the target instead of stopping on it.
					Vector3		target=
					new Vector3(0,wave.GetComponent<wave_draw1>().base_y+npc[i].prm1,
					wave.transform.localPosition.z);
					//ターゲットまでの十分な速さを加速する
					if(target.x<npc[i].obj.transform.localPosition.x)
					{
						npc[i].spd.x-=0.1f;
					}
					else
					{
						npc[i].spd.x+=0.1f;
					}
					if(target.y<npc[i].obj.transform.localPosition.y)
					{
						npc[i].spd.y-=0.1f;
					}
					else
					{
						npc[i].spd.y+=0.1f;
					}
					if(Mathf.Abs(npc[i].spd.x)>3.0f) npc[i].spd.x*=0.98f;
					if(Mathf.Abs(npc[i].spd.y)>3.0f) npc[i].spd.y*=0.98f;
					npc[i].obj.transform.localPosition=new Vector3(
					npc[i].obj.transform.localPosition.x+npc[i].spd.x,
					npc[i].obj.transform.localPosition.y+npc[i].spd.y,
					target.z);

					// A new frame from image_chidori every 3 frames gives a 24-frame cycle. The x
					// scale follows the direction of travel.
					npc[i].obj.GetComponent<SpriteRenderer>().sprite
					=general1.sprite_menu(1,image_chidori[(npc[i].cnt/3)%8]);
					if(npc[i].spd.x>0)
					{
						npc[i].obj.transform.localScale=new Vector3(-1,1,1);
					}
					else
					{
						npc[i].obj.transform.localScale=new Vector3(1,1,1);
					}
					// When the player moves past this wave, the bird leaves as ROCK_CHIDORI2.
					if(npc[i].wnum<general1.pdata.ride_num)
					{
						npc[i].prm1=1;
						npc[i].type=npctype.ROCK_CHIDORI2;
						npc[i].cnt=0;
					}
					if(npc_circle_collision(i,0,0,24)==true)
					{
						general1.pdata.score[(int)score_genre.COUNT_CHIDORI]+=1;
						general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=1;
						play_cont1.combo_plus(npc[i].obj.transform.localPosition);
						sound1.PlaySound(se_name.CHIDORI);
						npc_obj_delete(i);
					}
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.ROCK_CHIDORI2)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);
				}
				else
				{
					GameObject	wave=waved[npc[i].wave_array_num].waveobj;
					// Flies toward (-400,600) with no speed damping and a faster frame rate.
					Vector3		target=new Vector3(-400,600,wave.transform.localPosition.z);
					if(target.x<npc[i].obj.transform.localPosition.x)
					{
						npc[i].spd.x-=0.1f;
					}
					else
					{
						npc[i].spd.x+=0.1f;
					}
					if(target.y<npc[i].obj.transform.localPosition.y)
					{
						npc[i].spd.y-=0.2f;
					}
					else
					{
						npc[i].spd.y+=0.2f;
					}
					
					npc[i].obj.transform.localPosition=new Vector3(
					npc[i].obj.transform.localPosition.x+npc[i].spd.x,
					npc[i].obj.transform.localPosition.y+npc[i].spd.y,
					target.z);
					npc[i].obj.GetComponent<SpriteRenderer>().sprite
					=general1.sprite_menu(1,image_chidori[(npc[i].cnt/2)%8]);
					if(npc[i].spd.x>0)
					{
						npc[i].obj.transform.localScale=new Vector3(-1,1,1);
					}
					else
					{
						npc[i].obj.transform.localScale=new Vector3(1,1,1);
					}
					if(npc_circle_collision(i,0,0,24)==true)
					{
						general1.pdata.score[(int)score_genre.COUNT_CHIDORI]+=1;
						general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=1;
						play_cont1.combo_plus(npc[i].obj.transform.localPosition);
						sound1.PlaySound(se_name.CHIDORI);
						npc_obj_delete(i);
					}
					// Fades over frames 90 to 120 with alpha (120 - cnt) / 30, so cnt 105 gives
					// 0.5; it is removed after frame 120.
					if(npc[i].cnt>90)
					{
						npc[i].obj.GetComponent<SpriteRenderer>().color	=new Color(1,1,1,(120-npc[i].cnt)/30.0f);
					}
					if(npc[i].cnt>120)
					{
						npc_obj_delete(i);continue;
					}
				}
			}

/******************************************************************************/
			else if(npc[i].type==npctype.BOAT_MAN1)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);
				}
				else
				{
					// Hitable once the wave passes 0.16.
					if(waved[npc[i].wave_array_num].wpos>0.16f)
					{
						npc[i].hiton=true;
					}
					// prm2 is a 30-frame hat wobble set by boat_man_collision. The hat swings
					// through 30 degrees along a sine stepping 30 degrees per frame, and no hit is
					// checked while it runs.
					if(npc[i].prm2>0)
					{
						npc[i].prm2--;
						npc[i].obj_sub[0].transform.localRotation=Quaternion.Euler(0,0,
						30*Mathf.Sin(30*npc[i].prm2*Mathf.PI/180));
					}
					else if(boat_man_collision(i)==true)
					{
						npc[i].type=npctype.BOAT_MAN2;
						npc[i].cnt=0;continue;
					}

					GameObject	wave=waved[npc[i].wave_array_num].waveobj;
					Vector2		pos1=wave.GetComponent<wave_draw1>().surface[npc[i].point];
					Vector2		pos2=wave.GetComponent<wave_draw1>().surface[npc[i].point+1];
					// Tilt comes from the slope between this surface point and the next. h is the
					// negated y of the unit direction, so a flat segment gives h = 0, acos = 90
					// degrees and a rotation of -5 degrees.
					float		h=general1.dot_product(new Vector2(0,-1),
					(pos2-pos1).normalized);
					
					npc[i].obj.transform.localPosition=new Vector3(pos1.x,pos1.y+40,
					wave.transform.localPosition.z+2);
					npc[i].obj.transform.localRotation=
					Quaternion.Euler(0,0,Mathf.Acos(h)*180/Mathf.PI-90-5);
					
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.BOAT_MAN2)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);
				}
				else
				{
					// The hat is knocked off at frame 20 for 10 points. The boat sprite changes at
					// 40 and back at 300, and the boat stays in this state until its wave ends.
					if(npc[i].cnt==20)
					{
						npc[i].obj_sub[0].SetActive(false);
						general1.pdata.score[(int)score_genre.COUNT_HAT]++;
						sound1.PlaySound(se_name.WIND);
						// The hat effect uses the hat's world position and is parented to root.
						anim_cont1.effect_set(efftype.BOAT_HAT2,
						npc[i].obj_sub[0].transform.position+new Vector3(0,0,-5),npc[i].flip,1.0f,0,root);
						anim_cont1.effect_set(efftype.POINT_PLAY,npc[i].obj.transform.localPosition+new Vector3(0,40,0),10);
						general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=10;
						
					}
					if(npc[i].cnt==40)
					{
						npc[i].obj.GetComponent<SpriteRenderer>().sprite	=general1.sprite_menu(1,"boat2");
					}
					if(npc[i].cnt==300)
					{
						npc[i].obj.GetComponent<SpriteRenderer>().sprite	=general1.sprite_menu(1,"boat1");
					}

					GameObject	wave=waved[npc[i].wave_array_num].waveobj;
					Vector2		pos1=wave.GetComponent<wave_draw1>().surface[npc[i].point];
					Vector2		pos2=wave.GetComponent<wave_draw1>().surface[npc[i].point+1];
					float		h=general1.dot_product(new Vector2(0,-1),
					(pos2-pos1).normalized);
					
					npc[i].obj.transform.localPosition=new Vector3(pos1.x,pos1.y+40,
					wave.transform.localPosition.z+2);
					npc[i].obj.transform.localRotation=
					Quaternion.Euler(0,0,Mathf.Acos(h)*180/Mathf.PI-90-5);
				}
			}

/******************************************************************************/
			else if(npc[i].type==npctype.AZARASHI1)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);
				}
				else
				{
					// On entering this state, facing, animation and a start 60 below the surface
					// are reset. This also happens when AZARASHI2 hands over.
					if(npc[i].cnt==1)
					{
						var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
						anim.state.SetAnimation(0, "normal", true).MixDuration = 0.0f;
						npc[i].obj.transform.localScale=new Vector3(-80,80,1);
						npc[i].prm1=0;
						npc[i].hiton=false;
						npc[i].dy=-60;
					}
					if(waved[npc[i].wave_array_num].wpos<0.2f) continue;
					npc[i].hiton=true;
					
					//出現して女に近づいていく
					if(npc[i].prm1==0 && npc[i].dy<0)
					{
						// Rises 3 a frame, from -60 to the surface in 20 frames, then starts
						// walking.
						npc[i].dy+=3;
						if(npc[i].dy>=0)
						{
							npc[i].hiton=true;
							npc[i].prm1=1;
						}
					}
					if(npc[i].prm1==1)
					{
						// Walks 0.005 of the wave per frame until it reaches 1 -
						// AZARASHI_MOVE_LIMIT, then dives.
						npc[i].dx+=0.005f;
						if(npc[i].dx>=1-general1.AZARASHI_MOVE_LIMIT)
						{
							npc[i].prm1=2;
							var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
							anim.state.SetAnimation(0, "dive", false).TimeScale = 1.5f;
						}
					}
					//ジャンプして飛沫をあげて消える
					if(npc[i].prm1>=2)
					{
						// prm1 counts frames of the dive: splash at 10, sound at 30, and at 80 the
						// other variant takes over, walking back from this end.
						npc[i].prm1++;
						if(npc[i].prm1==10)
						{
							anim_cont1.effect_set(efftype.SPLASH_CHAKUSUI,
npc[i].obj.transform.localPosition+new Vector3(0,-30,-1),1.0f,80.0f,0,0,root);
						}
						if(npc[i].prm1==80)
						{
							npc[i].type=npctype.AZARASHI2;
							npc[i].cnt=0;
						}
						if(npc[i].prm1==30)
						{
							sound1.PlaySound(se_name.WATER_DOBON);
						}
					}
					
					// dx times 29 gives a surface index plus a fraction. Example: dx 0.5 gives
					// 14.5, halfway between points 14 and 15.
					float		prcnt=npc[i].dx*29;
					GameObject	objwave=waved[npc[i].wave_array_num].waveobj;
					Vector2		pos1=objwave.GetComponent<wave_draw1>().surface[(int)prcnt];
					Vector2		pos2=objwave.GetComponent<wave_draw1>().surface[(int)prcnt+1];

					Vector2		pos=general1.point_between(pos1,pos2,prcnt-(int)prcnt);
					npc[i].obj.transform.localPosition=
					new Vector3(pos.x,pos.y+npc[i].dy,
					objwave.transform.localPosition.z+1);
					
					// Hit test at 24 to the right of and 32 above the body.
					if(npc_circle_collision(i,24,32,32)==true)
					{
						npc[i].type=npctype.AZARASHI3;
						npc[i].cnt=0;
					}
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.AZARASHI2)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);
				}
				else
				{
					if(npc[i].cnt==1)
					{
						var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
						anim.state.SetAnimation(0, "normal", true).MixDuration = 0.0f;
						npc[i].obj.transform.localScale=new Vector3(80,80,1);
						npc[i].prm1=0;
						npc[i].hiton=false;
						npc[i].dy=-60;
					}
					if(waved[npc[i].wave_array_num].wpos<0.2f) continue;
					npc[i].hiton=true;
					
					//出現して女に近づいていく
					if(npc[i].prm1==0 && npc[i].dy<0)
					{
						npc[i].dy+=3;
						if(npc[i].dy>=0)
						{
							npc[i].hiton=true;
							npc[i].prm1=1;
						}
					}
					if(npc[i].prm1==1)
					{
						// Walks the other way, down to AZARASHI_MOVE_LIMIT.
						npc[i].dx-=0.005f;
						if(npc[i].dx<=general1.AZARASHI_MOVE_LIMIT)
						{
							npc[i].prm1=2;
							var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
							anim.state.SetAnimation(0, "dive", false).TimeScale = 1.5f;
						}
					}
					//ジャンプして飛沫をあげて消える
					if(npc[i].prm1>=2)
					{
						npc[i].prm1++;
						if(npc[i].prm1==10)
						{
							anim_cont1.effect_set(efftype.SPLASH_CHAKUSUI,
npc[i].obj.transform.localPosition+new Vector3(0,-30,-1),1.0f,80.0f,0,0,root);
						}
						if(npc[i].prm1==80)
						{
							npc[i].type=npctype.AZARASHI1;
							npc[i].cnt=0;
						}
						if(npc[i].prm1==30)
						{
							sound1.PlaySound(se_name.WATER_DOBON);
						}
					}
					
					float		prcnt=npc[i].dx*29;
					GameObject	objwave=waved[npc[i].wave_array_num].waveobj;
					Vector2		pos1=objwave.GetComponent<wave_draw1>().surface[(int)prcnt];
					Vector2		pos2=objwave.GetComponent<wave_draw1>().surface[(int)prcnt+1];

					Vector2		pos=general1.point_between(pos1,pos2,prcnt-(int)prcnt);
					npc[i].obj.transform.localPosition=
					new Vector3(pos.x,pos.y+npc[i].dy,
					objwave.transform.localPosition.z+1);
					
					if(npc_circle_collision(i,24,32,32)==true)
					{
						npc[i].type=npctype.AZARASHI3;
						npc[i].cnt=0;
					}
				}
			}
/******************************************************************************/
	        else if(npc[i].type==npctype.AZARASHI3)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);
				}
				else
				{
					// Scores once on entering this state, then sinks one unit a frame and is
					// removed after 60 frames.
					if(npc[i].cnt==1)
					{
						var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
						anim.state.SetAnimation(0, "after_get", true);
						sound1.PlaySound(se_name.FISH1);
						general1.pdata.score[(int)score_genre.SCORE_TOTAL]++;
						general1.pdata.score[(int)score_genre.COUNT_AZARASHI]++;
						play_cont1.combo_plus(npc[i].obj.transform.localPosition);
					}
					if(npc[i].cnt==15)
					{
						sound1.PlaySound(se_name.AZARASHI);
					}
					if(npc[i].cnt>60)
					{
						npc_obj_delete(i);continue;
					}
					npc[i].dy--;

					float		prcnt=npc[i].dx*29;
					GameObject	objwave=waved[npc[i].wave_array_num].waveobj;
					Vector2		pos1=objwave.GetComponent<wave_draw1>().surface[(int)prcnt];
					Vector2		pos2=objwave.GetComponent<wave_draw1>().surface[(int)prcnt+1];

					Vector2		pos=general1.point_between(pos1,pos2,prcnt-(int)prcnt);
					npc[i].obj.transform.localPosition=
					new Vector3(pos.x,pos.y+npc[i].dy,
					objwave.transform.localPosition.z+1);
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.HEIKE)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);
				}
				else
				{
					// Appears when cnt reaches its random delay prm1, whatever the wave position.
					// i % 4 + 1 picks animation anim1 to anim4 from the slot number.
					if(npc[i].cnt==npc[i].prm1)
					{
						npc[i].obj.SetActive(true);
						var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
						anim.state.SetAnimation(0,  "anim"+string.Format("{0:0}",i%4+1),  true).TimeScale = 1f;
					}
					// Rises as dy shrinks by 8% a frame once the wave passes 0.25. From -88 it
					// goes above -8, and becomes hitable, after 29 frames.
					if(waved[npc[i].wave_array_num].wpos>0.25f)
					{
						npc[i].dy*=0.92f;
					}
					if(npc[i].dy>-8.0f) { npc[i].hiton=true; }
					GameObject	objwave=waved[npc[i].wave_array_num].waveobj;
					Vector2		pos=objwave.GetComponent<wave_draw1>().surface[npc[i].point];
					npc[i].obj.transform.localPosition=new Vector3(
					pos.x,pos.y+npc[i].dy,
					objwave.transform.localPosition.z+0.1f);
					// Taking it counts a fire for the combo and sends smoke in five directions, 72
					// degrees apart.
					if(npc_circle_collision(i,0,0,44)==true)
					{
						general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=1;
						general1.pdata.score[(int)score_genre.COUNT_WOMAN]+=1;
						play_cont1.firecombo_get_fire();
						sound1.PlaySound(se_name.BOMB);
						anim_cont1.effect_set(efftype.FIRE_GET,npc[i].obj.transform.localPosition,0,0.8f,0,0,root);
						anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,90,0,root);
						anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,18,0,root);
						anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,162,0,root);
						anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,234,0,root);
						anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,306,0,root);
						npc_obj_delete(i);
					}
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.HEIKE_WOMAN)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);
				}
				else
				{
					// Waits for the wave, then counts down its delay prm1 before showing.
					if(waved[npc[i].wave_array_num].wpos<0.2f) { continue; }
					if(npc[i].prm1>0)
					{
						npc[i].prm1--;///出現が少し遅いので随分待つ
						
					}
					else
					{
						npc[i].obj.SetActive(true);
						if(npc[i].flip==1)
						{
							// Walks 0.004 of the wave per frame, 250 frames from end to end, and
							// is removed past the far end. It becomes hitable once it passes
							// ENEMY_LIMIT_X from its starting end.
							npc[i].dx+=0.004f;
							if(npc[i].dx>=1)
							{
								npc_obj_delete(i);continue;
							}
							if(npc[i].dx>general1.ENEMY_LIMIT_X) { npc[i].hiton=true; }
						}
						else
						{
							npc[i].dx-=0.004f;
							if(npc[i].dx<0)
							{
								npc_obj_delete(i);continue;
							}
							if(npc[i].dx<1-general1.ENEMY_LIMIT_X) { npc[i].hiton=true; }
						}
						
						float		prcnt=npc[i].dx*29;
						GameObject	objwave=waved[npc[i].wave_array_num].waveobj;
						Vector2		pos1=objwave.GetComponent<wave_draw1>().surface[(int)prcnt];
						Vector2		pos2=objwave.GetComponent<wave_draw1>().surface[(int)prcnt+1];

						Vector2		pos=general1.point_between(pos1,pos2,prcnt-(int)prcnt);
						float		h=general1.dot_product(new Vector2(0,-1),(pos2-pos1).normalized);
						float		angle=Mathf.Acos(h)*180/Mathf.PI-90;
						// Rotation eases 20% a frame toward the slope angle. DeltaAngle maps the
						// stored 0..360 angle to -180..180 so the easing takes the short way.
						// Example: 350 degrees reads as -10, and with a slope of 10 the new angle
						// is -6.
						float		z=Mathf.DeltaAngle(0,npc[i].obj.transform.localRotation.eulerAngles.z);
						npc[i].obj.transform.localRotation=Quaternion.Euler(0,0,z+(angle-z)*0.2f);

						npc[i].obj.transform.localPosition=new Vector3(
						pos.x,pos.y,
						objwave.transform.localPosition.z+0.1f);
						if(npc_circle_collision(i,0,0,44)==true)
						{
							general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=1;
							general1.pdata.score[(int)score_genre.COUNT_WOMAN]+=1;
							play_cont1.firecombo_get_fire();
							sound1.PlaySound(se_name.BOMB);
							anim_cont1.effect_set(efftype.FIRE_GET,npc[i].obj.transform.localPosition,0,0.8f,0,0,root);
							anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,90,0,root);
							anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,18,0,root);
							anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,162,0,root);
							anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,234,0,root);
							anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,306,0,root);
							npc_obj_delete(i);
						}
					}
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.UMIBOUZU)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);
				}
				else
				{
					GameObject	objwave=waved[npc[i].wave_array_num].waveobj;
					Vector2		pos=objwave.GetComponent<wave_draw1>().surface[npc[i].point];
					// Sits 224 above the base line and follows only 30% of the surface's swing
					// around base_y.
					npc[i].obj.transform.localPosition=new Vector3(
					pos.x,
					(pos.y-objwave.GetComponent<wave_draw1>().base_y)*0.3f+objwave.GetComponent<wave_draw1>().base_y+224,
					objwave.transform.localPosition.z+2);

					// prm1 counts hits from umibouzu_damage, and five hits end it with 50 points.
					// Until then a fire is spawned every 40 frames, up to UMIBOUZU_FIRE_MAX in
					// total, counted in prm2.
					if(waved[npc[i].wave_array_num].wpos>0.3f)
					{
						//5回打たれたらおしまい
						if(npc[i].prm1>=5)
						{
							npc[i].type=npctype.UMIBOUZU_DEATH;
							npc[i].cnt=0;
							general1.pdata.score[(int)score_genre.COUNT_UMIBOUZUFIRE]++;
							general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=50;
							anim_cont1.effect_set(efftype.POINT_PLAY,npc[i].obj.transform.localPosition,50);
							sound1.PlaySound(se_name.BOMB,0.7f);
						}
						else if((npc[i].cnt%40)==0 && npc[i].prm2<UMIBOUZU_FIRE_MAX)
						{
							npc_form(npctype.UMIBOUZU_FIRE,npc[i].wave_array_num,npc[i].wnum,npc[i].point,i);
							npc[i].prm2++;
						}
					}
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.UMIBOUZU_DEATH)
			{
				//死ぬエフェクトを出す、終わったら消す
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);
				}
				else
				{
					GameObject	objwave=waved[npc[i].wave_array_num].waveobj;
					Vector2		pos=objwave.GetComponent<wave_draw1>().surface[npc[i].point];
					npc[i].obj.transform.localPosition=new Vector3(
					pos.x,
					(pos.y-objwave.GetComponent<wave_draw1>().base_y)*0.3f+objwave.GetComponent<wave_draw1>().base_y+224,
					objwave.transform.localPosition.z+2);
					// Fades out over 60 frames with fire effects every 4 frames, then is removed.
					npc[i].obj.GetComponent<SpriteRenderer>().color=new Color(1,1,1,(60-npc[i].cnt)/60.0f);
					if((npc[i].cnt%4)==1)
					{
						anim_cont1.effect_set(efftype.FIRE_UMIBOUZU_DEATH,
npc[i].obj.transform.localPosition+new Vector3(Random.Range(-136.0f,136.0f),Random.Range(-60.0f,160.0f),0.1f),
						1,1,0,0,root);
					}
					if(npc[i].cnt==60)
					{
						npc_obj_delete(i);
					}
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.UMIBOUZU_FIRE)
			{
				//決めた点から移動(1つのみ)
				if(waved[npc[i].wave_array_num].active==false)
				{
					npc_obj_delete(i);
				}
				else
				{
					//色変え
					if(npc[i].cnt<10)
					{
						// Tinted and faded in over 10 frames; hitable only from frame 30.
						npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetColor(
						new Color(0.2f,0.6f,0.8f,npc[i].cnt/10.0f));
					}
					if(npc[i].cnt==30)
					{
						npc[i].hiton=true;
					}
					GameObject	objwave=waved[npc[i].wave_array_num].waveobj;
					Vector2		pos=objwave.GetComponent<wave_draw1>().surface[npc[i].point];
					// Placed at the parent's surface point plus its table offset, then moved along
					// a figure-eight of 30 * (cos t, sin 2t), with t one degree per frame, making
					// a 360-frame loop.
					npc[i].obj.transform.localPosition=new Vector3(
					pos.x+npc[i].dx,pos.y+npc[i].dy,
					objwave.transform.localPosition.z-2);
					npc[i].obj.transform.localPosition+=
					new Vector3(30*Mathf.Cos(npc[i].cnt*Mathf.PI/180),30*Mathf.Sin(2*npc[i].cnt*Mathf.PI/180),0);
					
					npc[i].obj.SetActive(true);
					if(npc_circle_collision(i,0,0,24))
					{
						// A hit damages the spawning UMIBOUZU through parent_npc; umibouzu_damage
						// ignores the slot unless it is still UMIBOUZU.
						umibouzu_damage(npc[i].parent_npc);
						
						anim_cont1.effect_set(efftype.FIRE_GET,npc[i].obj.transform.localPosition,1,0.8f,0,0,root);
						anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,90,0,root);
						anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,330,0,root);
						anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,210,0,root);
						general1.pdata.score[(int)score_genre.SCORE_TOTAL]++;
						sound1.PlaySound(se_name.HEIKE1);
						npc_obj_delete(i);
					}
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.FIRE_ENDLESS)
			{
				//鬼火から鬼火を次々と発射する
				//5回打たれたらカウントをリセット
				if(npc[i].prm1>=5)
				{
					// prm1 rises with each collected FIRE. After five, cnt restarts, so the next
					// volley of five comes at frames 120 to 240 again. With fewer than five
					// collected, cnt passes 240 and no further volley comes.
					npc[i].cnt=0;npc[i].prm1=0;
				}

				//最初の鬼火
				if(npc[i].cnt==120)
				{
					npc_form(npctype.FIRE,0,0,0,i);
					sound1.PlaySound(se_name.HEIKE1);
				}
				if(npc[i].cnt==150)
				{
					npc_form(npctype.FIRE,0,0,0,i);
					sound1.PlaySound(se_name.HEIKE1);
				}
				if(npc[i].cnt==180)
				{
					npc_form(npctype.FIRE,0,0,0,i);
					sound1.PlaySound(se_name.HEIKE1);
				}
				if(npc[i].cnt==210)
				{
					npc_form(npctype.FIRE,0,0,0,i);
					sound1.PlaySound(se_name.HEIKE1);
				}
				if(npc[i].cnt==240)
				{
					npc_form(npctype.FIRE,0,0,0,i);
					sound1.PlaySound(se_name.HEIKE1);
				}
			}
			else if(npc[i].type==npctype.FIRE)
			{
				//鬼火
				//色変え
				if(npc[i].cnt<10)
				{
					npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetColor(
					new Color(0.2f,0.6f,0.8f,npc[i].cnt/10.0f));
				}
				if(npc[i].cnt==30)
				{
					npc[i].hiton=true;
				}
				// Adds (cos t, sin 2t) each frame, so the fire drifts along a looping path.
				npc[i].obj.transform.localPosition+=
				new Vector3(Mathf.Cos(npc[i].cnt*Mathf.PI/180),
				Mathf.Sin(2*npc[i].cnt*Mathf.PI/180),0);
				
				if(npc_circle_collision(i,0,0,30))
				{
					anim_cont1.effect_set(efftype.FIRE_GET,npc[i].obj.transform.localPosition,1,0.8f,0,0,root);
					anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,90,0,root);
					anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,330,0,root);
					anim_cont1.effect_set(efftype.SMOKE,npc[i].obj.transform.localPosition,0,1,210,0,root);
					// Counts toward the parent FIRE_ENDLESS's volley reset.
					npc[npc[i].parent_npc].prm1++;
					general1.pdata.score[(int)score_genre.SCORE_TOTAL]++;
					play_cont1.firecombo_get_fire();
					sound1.PlaySound(se_name.UMIBOUZU);
					npc_obj_delete(i);
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.YOICHI1)
			{
				// Rises as dy shrinks 4% a frame from -400. The target animation plays at 60 and
				// the main state follows at 90. Bob and sway use the global pdata.cnt, so they
				// carry on unbroken across the three states.
				if(npc[i].dy<0)
				{
					npc[i].dy*=0.96f;
				}
				if(npc[i].cnt==60)
				{
					var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
					anim.state.SetAnimation(0, "mato_up", false).MixDuration = 0f;
				}
				if(npc[i].cnt==90)
				{
					npc[i].type=npctype.YOICHI2;
					npc[i].cnt=0;
				}
				npc[i].obj.transform.localPosition=new Vector3(
					npc[i].dx,npc[i].dy+30+20*Mathf.Sin(general1.pdata.cnt*1.2f*Mathf.PI/180),
					40);
				npc[i].obj.transform.localRotation=Quaternion.Euler(0,0,20*Mathf.Sin(general1.pdata.cnt*1.1f*Mathf.PI/180));
			}
			else if(npc[i].type==npctype.YOICHI2)
			{
				if(npc[i].cnt==1)
				{
					npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "main_wait", true);
				}
				npc[i].obj.transform.localPosition=new Vector3(
					npc[i].dx,npc[i].dy+30+20*Mathf.Sin(general1.pdata.cnt*1.2f*Mathf.PI/180),
					40);
				npc[i].obj.transform.localRotation=Quaternion.Euler(0,0,20*Mathf.Sin(general1.pdata.cnt*1.1f*Mathf.PI/180));

				var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
				// The hit point is the world position of the mato bone.
				Spine.Bone	p=anim.skeleton.FindBone("mato");
				Vector3		v=Spine.Unity.SkeletonExtensions.GetWorldPosition(p,npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>().transform);
				if(circle_collision(v,32)==true)
				{
					sound1.PlaySound(se_name.YOICHI);
					anim_cont1.effect_set(efftype.FAN_DARK,v,1,1,0,root);
					anim_cont1.effect_set(efftype.ROCK_HIT,v,1,1,0,root);
					anim.state.SetAnimation(0, "after_hit", false);
					npc[i].type=npctype.YOICHI3;
					npc[i].cnt=0;
					general1.pdata.score[(int)score_genre.COUNT_YOICHI]++;
					play_cont1.firecombo_set_fan();
				}
			}

			else if(npc[i].type==npctype.YOICHI3)
			{
				npc[i].obj.transform.localPosition=new Vector3(
					npc[i].dx,npc[i].dy+30+20*Mathf.Sin(general1.pdata.cnt*1.2f*Mathf.PI/180),
					40);
				npc[i].obj.transform.localRotation=Quaternion.Euler(0,0,20*Mathf.Sin(general1.pdata.cnt*1.1f*Mathf.PI/180));
				if(npc[i].cnt>30 && npc[i].cnt<160)
				{
					if(npc[i].cnt%4==1)
					{
						anim_cont1.effect_set(efftype.FIRE_UMIBOUZU_DEATH,
	npc[i].obj.transform.localPosition+new Vector3(Random.Range(-136.0f,136.0f),Random.Range(-60.0f,160.0f),0.1f),
						1,1,0,0,root);
					}
				}
				// After the hit, fire effects run from frame 31 to 159, and at 480 a new YOICHI1
				// replaces this one.
				if(npc[i].cnt==480)
				{
					npc_obj_delete(i);
					npc_form(npctype.YOICHI1,0,0,0,NO_PARENT);
				}
			}
/******************************************************************************/
			else if(npc[i].type==npctype.WING1)
			{
				// Hitable from frame 60.
				if(npc[i].cnt==60)
				{
					npc[i].type=npctype.WING2;
					npc[i].cnt=0;
					npc[i].hiton=true;
				}
			}
			else if(npc[i].type==npctype.WING2)
			{
				if(npc[i].cnt==1)
				{
					var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
					anim.state.SetAnimation(0, "wait1", true).MixDuration = 0.2f;
				}
				// Sinks 0.5 a frame for 120 frames, then WING3 lifts it 2 a frame for 31 frames,
				// and the two states alternate. The hit radius is 40 while sinking and 30 while
				// lifting.
				npc[i].obj.transform.localPosition+=new Vector3(0,-0.5f,0);
				if((npc[i].cnt%60)==0)
				{
					anim_cont1.effect_set(efftype.SHINE_S3,
					npc[i].obj.transform.localPosition+new Vector3(Random.Range(-16.0f,16.0f),Random.Range(-16.0f,16.0f)-32,-3));
				}
				if(npc[i].cnt==120)
				{
					npc[i].type=npctype.WING3;
					npc[i].cnt=0;
				}
				else
				{
					if(npc_circle_collision(i,0,-30,40))
					{
						npc[i].type=npctype.WING4;
						npc[i].cnt=0;
					}
				}
			}
			else if(npc[i].type==npctype.WING3)
			{
				if(npc[i].cnt==1)
				{
					var anim=npc[i].obj.GetComponent<Spine.Unity.SkeletonAnimation>();
					anim.state.SetAnimation(0, "wait2", false).MixDuration = 0.2f;
				}
				npc[i].obj.transform.localPosition+=new Vector3(0,2.0f,0);
				if(npc[i].cnt==31)
				{
					npc[i].type=npctype.WING2;
					npc[i].cnt=0;
				}
				else
				{
					if(npc_circle_collision(i,0,-30,30))
					{
						npc[i].type=npctype.WING4;
						npc[i].cnt=0;
					}
				}
			}
			else if(npc[i].type==npctype.WING4)
			{
				if(npc[i].cnt==1)
				{
					// Scores wing_endless_point, which then grows by 5. The object is hidden at
					// once and deleted at frame 120, when a new wing spawns at a random position.
					general1.pdata.score[(int)score_genre.COUNT_WING]++;
					general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=general1.pdata.wing_endless_point;
					anim_cont1.effect_set(efftype.POINT_PLAY,
					npc[i].obj.transform.localPosition,
					general1.pdata.wing_endless_point);
					general1.pdata.wing_endless_point+=5;

					npc[i].obj.SetActive(false);

					sound1.PlaySound(se_name.WING,1.2f);
					sound1.PlaySound(se_name.BONUS1);
					Vector3	pos=npc[i].obj.transform.localPosition+new Vector3(0,0,-40);
					// Five wing effects take random angles from five separate ranges so they
					// spread out around the point.
					anim_cont1.effect_set(efftype.WING,pos,1,0.6f,
					Random.Range(0.0f,60.0f),0,root);
					anim_cont1.effect_set(efftype.WING,pos,1,0.6f,
					Random.Range(70.0f,130.0f),0,root);
					anim_cont1.effect_set(efftype.WING,pos,1,0.6f,
					Random.Range(140.0f,200.0f),0,root);
					anim_cont1.effect_set(efftype.WING,pos,1,0.6f,
					Random.Range(210.0f,280.0f),0,root);
					anim_cont1.effect_set(efftype.WING,pos,1,0.6f,
					Random.Range(290.0f,360.0f),0,root);
				}
				if(npc[i].cnt==120)
				{
					npc_obj_delete(i);
					npc_form(npctype.WING1,0,0,Random.Range(0,7),NO_PARENT);
				}
			}
/******************************************************************************/
/******************************************************************************/
		}
	}

/******************************************************************************/
/******************************************************************************/
	
	//クジラの水しぶきエフェクト
	void whale_splash_start(int i)
	{
		// prm1 is the spout timer shared by the three whale helpers; a running spout blocks a new
		// one.
		if(npc[i].prm1>0) return;
		npc[i].prm1=SQUIRTING_TIME;
		anim_cont1.effect_set(efftype.SPLASH_WHALE1,Vector3.zero,1,1,
		0,npc[i].obj_sub[0]);
		sound1.PlaySound(se_name.WHALE);
	}
	void whale_splash_routine(int i)
	{
		// Bubbles every 4 global frames; the shoreline effect every 16 once fewer than 70 of the
		// 90 frames remain.
		if(npc[i].prm1==0) return;
		npc[i].prm1--;

		//泡
		if(general1.pdata.cnt%4==1)
		{
			anim_cont1.effect_set(efftype.SPLASH_WHALE2,Vector3.zero,1,0.5f,
			0,npc[i].obj_sub[0]);
		}
		//波打ち際
		if(general1.pdata.cnt%16==1 && npc[i].prm1<70)
		{
			anim_cont1.effect_set(efftype.SPLASH_WHALE3,Vector3.zero,1,1,
			0,npc[i].obj_sub[0]);
		}
	}
	void whale_splash_hit_check(int i)
	{
		if(npc[i].prm1==0) return;
		if(general1.pdata.ch_live==false) return;
		// While a spout runs and the player is alive, a player within 96 in x and within 190 in y
		// of a point 150 above the anchor is pushed by whale_upy each frame.
		if(Mathf.Abs(general1.pdata.ch_pos.x-npc[i].obj_sub[0].transform.localPosition.x)<96)
		{
			if(Mathf.Abs(general1.pdata.ch_pos.y-npc[i].obj_sub[0].transform.localPosition.y-150)<190)
			{
				general1.pdata.ch_spd.y+=general1.ch_param[general1.save1.character].whale_upy;
				general1.pdata.whale_water_hit=true;
			}
		}
	}
	
	//オブジェクトを消す
	void npc_obj_delete(int n)
	{
		// Setting NONE frees the slot at once. Sub-object slots are not cleared, but Unity reports
		// destroyed objects as null once destruction completes, so deletes in later frames skip
		// them.
		npc[n].type=npctype.NONE;
		npc[n].obj.SetActive(false);
		Destroy(npc[n].obj);
		for(int i=0;i<8;i++)
		{
			if(npc[n].obj_sub[i]!=null)
				Destroy(npc[n].obj_sub[i]);
		}
	}
	
	//魚との当たり判定
	void fish1_collision(int n)
	{
		// Hit centre is 40 above the fish, with a radius of the character radius plus 24. A hit
		// scores, plays effects and deletes the fish.
		if(npc[n].hiton==false) return;
		if(general1.pdata.ch_live==false) return;
		Vector2	pos=new Vector2(npc[n].obj.transform.localPosition.x,
		npc[n].obj.transform.localPosition.y+40);
		if(new Vector2(general1.pdata.ch_hit_pos.x-pos.x,
		general1.pdata.ch_hit_pos.y-pos.y).magnitude<general1.ch_param[general1.save1.character].radius+24)
		{
			general1.pdata.score[(int)score_genre.COUNT_FISH]++;
			general1.pdata.score[(int)score_genre.SCORE_TOTAL]+=1;
			play_cont1.combo_plus(new Vector3(pos.x,pos.y,0));
			sound1.PlaySound(se_name.FISH1);
			anim_cont1.effect_set(efftype.FISH1_GET,
			new Vector3(pos.x,pos.y,npc[n].obj.transform.localPosition.z));
			npc_obj_delete(n);
		}
	}
	
	//コイン？のような扇との当たり判定。当たったら輝きを出す
	//条件チェック付き
	bool coin_collision(int n,float dx,float dy)
	{
		// Five sparkles at random rotations mark a hit.
		if(general1.pdata.ch_live==false) { return false; }
		if(npc[n].hiton==false) { return false; }
		Vector2	pos=new Vector2(npc[n].obj.transform.localPosition.x+dx,
		npc[n].obj.transform.localPosition.y+dy);
		if(new Vector2(general1.pdata.ch_hit_pos.x-pos.x,
		general1.pdata.ch_hit_pos.y-pos.y).magnitude<general1.ch_param[general1.save1.character].radius+32)
		{
			anim_cont1.effect_set(efftype.SHINE_S1,
			new Vector3(pos.x,pos.y,-40),1,1,Random.Range(0.0f,360.0f),0,root);
			anim_cont1.effect_set(efftype.SHINE_S1,
			new Vector3(pos.x,pos.y,-40),1,1,Random.Range(0.0f,360.0f),0,root);
			anim_cont1.effect_set(efftype.SHINE_S1,
			new Vector3(pos.x,pos.y,-40),1,1,Random.Range(0.0f,360.0f),0,root);
			anim_cont1.effect_set(efftype.SHINE_S1,
			new Vector3(pos.x,pos.y,-40),1,1,Random.Range(0.0f,360.0f),0,root);
			anim_cont1.effect_set(efftype.SHINE_S1,
			new Vector3(pos.x,pos.y,-40),1,1,Random.Range(0.0f,360.0f),0,root);
			return true;
		}
		return false;
	}
	
	//半径付きで当たり判定
	bool npc_circle_collision(int n,float dx,float dy,float hitradius)
	{
		// Shared circle test: the NPC position plus (dx,dy) against ch_hit_pos, with a radius of
		// the character radius plus hitradius.
		if(general1.pdata.ch_live==false) return false;
		if(npc[n].hiton==false) return false;
		Vector2	pos=new Vector2(npc[n].obj.transform.localPosition.x+dx,
		npc[n].obj.transform.localPosition.y+dy);
		if(new Vector2(general1.pdata.ch_hit_pos.x-pos.x,
		general1.pdata.ch_hit_pos.y-pos.y).magnitude<general1.ch_param[general1.save1.character].radius+hitradius)
			{ return true; }
		return false;
	}
	//半径付きで当たり判定（座標指定）
	bool circle_collision(Vector3 pos,float hitradius)
	{
		// Same test for a given point, without the hiton check.
		if(general1.pdata.ch_live==false) return false;
		if(new Vector2(general1.pdata.ch_hit_pos.x-pos.x,
		general1.pdata.ch_hit_pos.y-pos.y).magnitude<general1.ch_param[general1.save1.character].radius+hitradius)
			{ return true; }
		return false;
	}
	
	//タコから見て四角の当たり判定
	int	octopus_collision()
	{
		// Box test with half-size 160 around a point 88 to the right of and 68 above each octopus.
		// Returns the serial of the wave carrying the first octopus hit, or 99999999 when none is
		// hit.
		for(int i=0;i<NPCMAX;i++)
		{
			if(npc[i].type!=npctype.OCTOPUS) continue;
			if(Mathf.Abs(general1.pdata.ch_hit_pos.x-npc[i].obj.transform.localPosition.x-88)<160)
			{
				if(Mathf.Abs(general1.pdata.ch_hit_pos.y-npc[i].obj.transform.localPosition.y-68)<160)
				{
					return waved[npc[i].wave_array_num].num;
				}
			}
		}
		return 99999999;
	}

	//岩との当たり判定,引数有効時に当たっている判定になったらエフェクトを出す
	int	rock_collision(bool effecton)
	{
		// Returns the wave serial of the first rock hit, or 99999999. A rock is checked only once
		// its wave passes 0.16. effecton plays the hit effects and sound.
		for(int i=0;i<NPCMAX;i++)
		{
			if(npc[i].type!=npctype.ROCK_DOUBLE) continue;
			int		num=npc[i].wnum;
			if(waved[npc[i].wave_array_num].wpos<0.16f) continue;
			//笠キャラクター
			if(general1.save1.character==3)
			{
				//まず横幅で判定チェック
				if(Mathf.Abs(general1.pdata.ch_hit_pos.x-npc[i].obj.transform.localPosition.x)<72)
				{
					//判定横幅にいたら高さをチェック
					if(Mathf.Abs(general1.pdata.ch_hit_pos.y-
					(npc[i].obj.transform.localPosition.y+130)-100)<115)
					{
						// Character 3 is tested against one extra box first: centred on the rock's
						// x and 230 above it, with half-sizes 72 and 115. Its hit effects sit 100
						// to either side of the player.
						if(effecton)
						{
							anim_cont1.effect_set(efftype.ROCK_HIT,((general1.pdata.ch_pos+new Vector3(-100,0,0))
							-npc[i].obj.transform.localPosition)*0.75f,1.0f,1.0f,0,npc[i].obj);
							anim_cont1.effect_set(efftype.ROCK_HIT,((general1.pdata.ch_pos+new Vector3(+100,0,0))
							-npc[i].obj.transform.localPosition)*0.75f,1.0f,1.0f,0,npc[i].obj);
							sound1.PlaySound(se_name.ROCKHIT);
						}
						return num;
					}
				}
			}

			// Effect offset is the player's position relative to the rock, divided by 1.2. The
			// first rock's box is centred at x - 130, y + 295 with half-sizes 88 and 110; a rock
			// at (0,-300) covers x -218 to -42 and y -115 to 105. The second box is centred at x +
			// 150, y + 240 with half-sizes 80 and 80.
			Vector3		dist=(general1.pdata.ch_pos-npc[i].obj.transform.localPosition)/1.2f;
			//一個目の岩
			//まず横幅で判定チェック
			if(Mathf.Abs(general1.pdata.ch_hit_pos.x-
			(npc[i].obj.transform.localPosition.x-130))<88)
			{
				//判定横幅にいたら高さをチェック
				if(Mathf.Abs(general1.pdata.ch_hit_pos.y-
				(npc[i].obj.transform.localPosition.y+265)-30)<110)
				{
					if(effecton)
					{
						anim_cont1.effect_set(efftype.ROCK_HIT,
						new Vector3(dist.x,dist.y,-0.1f),1,1,0,
						npc[i].obj);
						sound1.PlaySound(se_name.ROCKHIT);
					}
					return num;
				}
			}
			//二個目の岩
			//まず横幅で判定チェック
			if(Mathf.Abs(general1.pdata.ch_hit_pos.x-
			(npc[i].obj.transform.localPosition.x+150))<80)
			{
				//判定横幅にいたら高さをチェック
				if(Mathf.Abs(general1.pdata.ch_hit_pos.y-
				(npc[i].obj.transform.localPosition.y+210)-30)<80)
				{
					if(effecton)
					{
						anim_cont1.effect_set(efftype.ROCK_HIT,
						new Vector3(dist.x,dist.y,-0.1f),1,1,0,
						npc[i].obj);
						sound1.PlaySound(se_name.ROCKHIT);
					}
					return num;
				}
			}
		}
		return 99999999;
	}
	
	//海坊主との当たり判定
	int	umibouzu_collision()
	{
		for(int i=0;i<NPCMAX;i++)
		{
			if(npc[i].type!=npctype.UMIBOUZU) continue;
			// Box of half-size 120 in x and 160 in y around a point 100 above each UMIBOUZU.
			if(Mathf.Abs(general1.pdata.ch_hit_pos.x-npc[i].obj.transform.localPosition.x)<120)
			{
				if(Mathf.Abs(general1.pdata.ch_hit_pos.y-npc[i].obj.transform.localPosition.y-100)<160)
				{
					return waved[npc[i].wave_array_num].num;
				}
			}
		}
		return 99999999;
	}
	
	//舟男との当たり判定
	bool boat_man_collision(int n)
	{
		if(general1.pdata.ch_live==false) { return false; }
		if(npc[n].hiton==false)	{ return false; }
		Vector2	pos=new Vector2(npc[n].obj.transform.localPosition.x,
		npc[n].obj.transform.localPosition.y+80);
		if(new Vector2(general1.pdata.ch_hit_pos.x-pos.x,
		general1.pdata.ch_hit_pos.y-pos.y).magnitude<general1.ch_param[general1.save1.character].radius+36)
		{
			// The order matters. A short jump only wobbles the hat, a y speed above 4 counts as a
			// hit, and a fast horizontal pass (above 4) also only wobbles it.
			if(general1.pdata.pstatus==player_status.JUMP_SHORT)
			{
				npc[n].prm2=30;
				return false;
			}
			if(general1.pdata.ch_spd.y>4) { return true; }
			if(Mathf.Abs(general1.pdata.ch_spd.x)>4)
			{
				npc[n].prm2=30;
				return false;
			}
		}
		return false;
	}

	//現在乗っているはずの波番号と同じ波を探して、その上の座標を返す
	//見つからない場合は０として返す
	public Vector3 set_pos_on_wave()
	{
		// Uses surface point 12 of the ridden wave, 48 above it, with wave_z for depth. Returns
		// Vector3.zero when no active wave has serial ride_num.
		for(int i=0;i<W_ALOT;i++)
		{
			if(waved[i].active==false) continue;
			if(waved[i].num!=general1.pdata.ride_num) continue;
			return new Vector3(
				waved[i].waveobj.GetComponent<wave_draw1>().surface[12].x,
				waved[i].waveobj.GetComponent<wave_draw1>().surface[12].y+48,
				wave_z());
		}
		return Vector3.zero;
	}
	
	bool search_same_onwave(int n)
	{
		// True when any other live NPC of any type carries the same wave serial. -1 never matches,
		// which is how collected fans drop out of the count.
		for(int i=0;i<NPCMAX;i++)
		{
			if(npc[i].type==npctype.NONE) continue;
			if(i==n) continue;
			if(npc[n].wnum==npc[i].wnum && npc[n].wnum!=-1) { return true; }
		}
		return false;
	}

	//スクロールスピードのセット
	void set_scroll_speed()
	{
		// During the tutorial the speed creeps up by 0.00005 a frame toward 0.001 while the ridden
		// wave is before 0.45, then decays by 6% a frame.
		if(general1.pdata.during_tutorial==true)
		{
			//プレイヤーが現在乗っている波番号の、波の変位で判定
			if(waved[wave_array_number(general1.pdata.ride_num)].wpos<0.45f)
			{
				if(speed_now<0.001f)
				{
					speed_now+=0.00005f;
				}
			}
			else
			{
				speed_now*=0.94f;
			}
			return;
		}

		//最初の波に乗るまではスクロールしない
		if(general1.pdata.ride_num==0)
		{
			speed_now=0;
			return;
		}
		// Every 600 frames moves to the next column of the speed table; after column 30 it cycles
		// through 30 to 35. Example: frame 19800 gives 33, and frame 21600 gives 36, folded back
		// to 30.
		general1.pdata.cnt_sc_start++;
		int		num=general1.pdata.cnt_sc_start/600;
		if(num>=30)
			num=30+num%6;

		float	target=stage_data1.speed_table
		[(int)general1.pdata.stage,num];
		if(general1.pdata.ch_live==false)
		{
			target=0.0005f;
		}
		// Closes 2% of the gap each frame: from speed 0 toward a target of 0.002, the first step
		// is 0.00004. A dead player slows the scroll toward 0.0005.
		speed_now+=(target-speed_now)*0.02f;
	}
	
	void umibouzu_damage(int n)
	{
		//海坊主のダメージ処理
		if(npc[n].type!=npctype.UMIBOUZU) return;
		// Counts a hit, squashes the sprite to 80% height and tweens it back over 0.2 seconds,
		// then flashes it blue and fades to white over 0.5 seconds with DOTween.
		npc[n].prm1++;
		npc[n].obj.transform.localScale=new Vector3(UMIBOUZU_DISP_SCALE*npc[n].flip,UMIBOUZU_DISP_SCALE*0.8f,1);
		npc[n].obj.transform.DOScale(new Vector3(UMIBOUZU_DISP_SCALE*npc[n].flip,UMIBOUZU_DISP_SCALE,1),0.2f);
		npc[n].obj.transform.GetComponent<SpriteRenderer>().color=new Color(0,0.2f,1);
		var image=npc[n].obj.transform.GetComponent<SpriteRenderer>();
		DOTween.To(
	    () => image.color,
		color => image.color = color,
	    Color.white, 0.5f);
	}
	
	public void renew_wave_data_player_on()
	{
		// Points pdata.wave_dummy_obj at the ridden wave's non-flipped dummy; the code here calls
		// it after each change to ride_num. The lookup result is used directly as an index, so an
		// active wave with serial ride_num must exist.
		GameObject	objwave=waved[wave_array_number(general1.pdata.ride_num)].waveobj;
		general1.pdata.wave_dummy_obj=objwave.GetComponent<wave_draw1>().dummy_obj_non_flip;
		
	}
	public float base_y_player_on()
	{
		int	n=wave_array_number(general1.pdata.ride_num);
		// -1000 when the ridden wave cannot be found.
		if(n==-1) return -1000;
		GameObject	objwave=waved[n].waveobj;
		return objwave.GetComponent<wave_draw1>().base_y;
	}
	
}
