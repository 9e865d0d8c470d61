/*
 * Holds the per-stage wave data. wave_pat defines 21 wave shapes with their motion, rider NPC and
 * spacing. wave_table gives, for each of 4 stages, the order in which those pattern indices come.
 * speed_table holds 36 scroll speed targets per stage, computed in Awake. A caller gets an index
 * from wave_pattern(stage, count) and looks it up in wave_pat; speed_table stays all zeros until
 * Awake has run.
 */
using UnityEngine;

// 波のパターン
public struct wave_param
{
    public int type;            // 0:山型の波　1:うねり（wave_draw1のメッシュの形）
    public float speed;         // 揺れの速さ
    public int cycle;           // 列ごとの揺れの位相のずれ
    public float min, max;      // 揺れの大きさの範囲
    public npcset on_npc;       // 波に乗せるNPC
    public float next_interval; // 次の波までのwposの間隔
}

// ステージごとの波の順番とスクロールスピード
public class stage_data : MonoBehaviour
{
    /// <summary>
    /// The positions 0..20 here are the values wave_table may hold, so removing a row shifts every
    /// later index and breaks the tables. Patterns 0 and 1 carry no NPC and fill the slots between
    /// NPC waves.
    /// </summary>
    public wave_param[] wave_pat = new wave_param[]
    {
        //                type       speed          cycle       min          max          on_npc                          next_interval
        new wave_param { type = 0, speed = 1.2f, cycle = 10, min = 0.7f, max = 1.1f, on_npc = npcset.NONE,          next_interval = 0.15f },  // 0
        new wave_param { type = 1, speed = 1.6f, cycle = 12, min = 1.2f, max = 1.6f, on_npc = npcset.NONE,          next_interval = 0.15f },  // 1
        new wave_param { type = 0, speed = 1.2f, cycle = 10, min = 0.7f, max = 1.1f, on_npc = npcset.FISHx1,        next_interval = 0.15f },  // 2
        new wave_param { type = 0, speed = 1.4f, cycle = 10, min = 0.7f, max = 1.1f, on_npc = npcset.FISHx3,        next_interval = 0.15f },  // 3
        new wave_param { type = 1, speed = 1.6f, cycle = 12, min = 1.2f, max = 1.6f, on_npc = npcset.FANx3,         next_interval = 0.16f },  // 4
        new wave_param { type = 0, speed = 1.0f, cycle = 9, min = 0.7f, max = 1.1f, on_npc = npcset.WHALE,         next_interval = 0.16f },  // 5
        new wave_param { type = 1, speed = 1.6f, cycle = 12, min = 1.2f, max = 1.6f, on_npc = npcset.BOAT_MAN,      next_interval = 0.15f },  // 6
        new wave_param { type = 0, speed = 1.2f, cycle = 10, min = 0.7f, max = 1.1f, on_npc = npcset.FAN_ENDLESS,   next_interval = 0.15f },  // 7
        new wave_param { type = 1, speed = 1.6f, cycle = 12, min = 1.2f, max = 1.6f, on_npc = npcset.WING,          next_interval = 0.15f },  // 8
        new wave_param { type = 0, speed = 1.0f, cycle = 9, min = 0.7f, max = 1.1f, on_npc = npcset.ROCK_DOUBLE,   next_interval = 0.17f },  // 9
        new wave_param { type = 0, speed = 1.0f, cycle = 9, min = 0.7f, max = 1.1f, on_npc = npcset.WHALE_STOP,    next_interval = 0.16f },  // 10
        new wave_param { type = 0, speed = 1.2f, cycle = 10, min = 0.7f, max = 1.1f, on_npc = npcset.OCTOPUS,       next_interval = 0.16f },  // 11
        new wave_param { type = 1, speed = 1.4f, cycle = 12, min = 1.2f, max = 1.6f, on_npc = npcset.AZARASHI,      next_interval = 0.15f },  // 12
        new wave_param { type = 0, speed = 1.2f, cycle = 10, min = 0.7f, max = 1.1f, on_npc = npcset.FISH_FLYING,   next_interval = 0.15f },  // 13
        new wave_param { type = 0, speed = 1.4f, cycle = 10, min = 0.7f, max = 1.1f, on_npc = npcset.HEIKEx3,       next_interval = 0.15f },  // 14
        new wave_param { type = 1, speed = 1.4f, cycle = 12, min = 1.2f, max = 1.6f, on_npc = npcset.HEIKE_WOMANx2, next_interval = 0.15f },  // 15
        new wave_param { type = 1, speed = 1.4f, cycle = 12, min = 1.2f, max = 1.6f, on_npc = npcset.HEIKE_WOMANx5, next_interval = 0.16f },  // 16
        new wave_param { type = 0, speed = 1.0f, cycle = 9, min = 0.7f, max = 1.1f, on_npc = npcset.UMIBOUZU,      next_interval = 0.17f },  // 17
        new wave_param { type = 0, speed = 1.2f, cycle = 10, min = 0.7f, max = 1.1f, on_npc = npcset.FIRE_ENDLESS,  next_interval = 0.15f },  // 18
        new wave_param { type = 1, speed = 1.6f, cycle = 12, min = 1.2f, max = 1.6f, on_npc = npcset.OIWAx3,        next_interval = 0.16f },  // 19
        new wave_param { type = 0, speed = 1.2f, cycle = 10, min = 0.7f, max = 1.1f, on_npc = npcset.YOICHI,        next_interval = 0.15f },  // 20
    };

    // ステージごとの波の順番　0..71　72番目からは56..71を繰り返す
    // コンボのゲージを作るのは赤富士だけ、魂のゲージを作るのは壇ノ浦だけ　それぞれに合ったNPCを置く
    // 出現し続けるNPC（扇、鶴、トビウオ、鬼火、与一）は一度だけ
    readonly int[,] wave_table = new int[4, 72]
    {
        {   // 神奈川　扇、魚、クジラ、舟
            0, 1, 0, 1, 0, 1, 0, 1,   2, 1, 4, 0, 2, 1, 5, 0,   3, 1, 4, 0, 6, 1, 2, 0,
            4, 1, 5, 0, 3, 1, 6, 0,   2, 1, 4, 0, 5, 1, 7, 0,   3, 1, 6, 0, 2, 1, 5, 0,
            4, 1, 3, 0, 6, 1, 2, 0,   3, 1, 4, 0, 5, 1, 6, 0,   2, 1, 4, 0, 3, 1, 6, 0,
        },
        {   // 月夜　鶴、舟、千鳥の岩、クジラ
            0, 1, 0, 1, 0, 1, 0, 1,   6, 1, 9, 0, 6, 1, 10, 0,  8, 1, 6, 0, 9, 1, 6, 0,
            10, 1, 6, 0, 9, 1, 6, 0,  6, 1, 10, 0, 9, 1, 6, 0,  9, 1, 6, 0, 10, 1, 6, 0,
            6, 1, 9, 0, 6, 1, 10, 0,  6, 1, 9, 0, 10, 1, 6, 0,  9, 1, 6, 0, 10, 1, 9, 0,
        },
        {   // 赤富士　魚、タコ、あざらし、トビウオ、千鳥の岩
            0, 3, 2, 3, 2, 1, 3, 1,   3, 1, 11, 0, 12, 1, 3, 0, 13, 1, 11, 0, 12, 1, 9, 0,
            3, 1, 12, 0, 11, 1, 2, 0, 9, 1, 3, 0, 12, 1, 11, 0, 2, 1, 12, 0, 3, 1, 9, 0,
            11, 1, 3, 0, 12, 1, 2, 0, 3, 1, 11, 0, 12, 1, 9, 0, 2, 1, 11, 0, 12, 1, 3, 0,
        },
        {   // 壇ノ浦　平家、平家の女、海坊主、鬼火、お岩、与一、クジラ
            0, 14, 1, 14, 14, 1, 0, 1, 14, 1, 15, 0, 17, 1, 19, 0, 18, 1, 14, 0, 16, 1, 17, 0,
            20, 1, 15, 0, 19, 1, 5, 0, 14, 1, 16, 0, 17, 1, 15, 0, 19, 1, 14, 0, 5, 1, 17, 0,
            15, 1, 14, 0, 16, 1, 19, 0, 14, 1, 15, 0, 17, 1, 19, 0, 16, 1, 14, 0, 5, 1, 17, 0,
        },
    };

    // スクロールスピードの目標　600フレームごとに36段階
    public float[,] speed_table = new float[4, 36];

    /// <summary>
    /// Fills speed_table as a straight ramp per stage: each step adds 0.00004 to that stage's start
    /// value.
    /// </summary>
    void Awake()
    {
        // There is one start speed per stage, indexed like the first dimension of speed_table;
        // stages 2 and 3 share 0.0010.
        float[] speed_start = { 0.0008f, 0.0009f, 0.0010f, 0.0010f };
        for (int stage = 0; stage < 4; stage++)
        {
            for (int step = 0; step < 36; step++)
            {
                // For stage 0, step 0 gives 0.0008 and step 35 gives 0.0008 + 35 × 0.00004 =
                // 0.0022; stage 3 ends at 0.0010 + 0.0014 = 0.0024.
                speed_table[stage, step] = speed_start[stage] + step * 0.00004f;
            }
        }
    }

    // count番目の波のパターン
    public int wave_pattern(int stage, int count)
    {
        // Reads the table directly, with no wrapping or clamping: stage must be 0..3 and count
        // 0..71, or the array access throws IndexOutOfRangeException. No repeat of 56..71 happens
        // in this method.
        return wave_table[stage, count];
    }
}
