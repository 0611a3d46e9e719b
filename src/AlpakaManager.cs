/*
 * Runs the alpaka play screen: the main alpaka, up to FOOD_MAX food alpakas and, at level 7, an
 * enemy. Run must be called first; it restores each food slot's charge timer from PlayerPrefs and
 * sets running, which Update needs before it does anything. Each frame Update moves slots from
 * CHARGE to ENABLE when their timer expires and from DOWN back to ENABLE after a frame count.
 * TouchFoodAlpaka then turns a tap into an attack or a mix by the main alpaka. UpdateExp and
 * LastLevelUp move experience and the energy gauge forward. The parallel arrays food_state,
 * food_time, food_limit, foods and down_count are all indexed by the same food slot.
 */
using System;
using UnityEngine;

public class AlpakaManager : MonoBehaviour
{
    public GameMain game_main;
    public AlpakaMain alpaka;

    public Vector3 scale_down;
    public Vector3 scale_down_2;

    public const int CHARGE_MAX = 600000000;
    /// <summary>
    /// Exclusive upper bound of the random part of a charge wait; food_time and food_limit hold
    /// DateTime ticks of 100 ns, so 600,000,000 ticks is 60 seconds.
    /// </summary>
    public const int CHARGE_SUB = 600000000;
    public const int FOOD_MAX = 10;
    /// <summary>
    /// Number of Update frames a DOWN slot waits before it is restored; this counts frames, not
    /// seconds.
    /// </summary>
    public const int RESTORE_MAX = 1000;

    public bool running = false;

    /// <summary>
    /// As used below, CHARGE waits for its timer, ENABLE can be attacked, and DOWN can be mixed and
    /// counts frames toward restore; NONE is the default value of a fresh array slot.
    /// </summary>
    public enum FOOD_STATE
    {
        NONE = 0,
        CHARGE = 1,
        ENABLE = 2,
        DOWN = 3
    }
    [NamedArray("Level", 8)]
    public Vector3[] scale_stay = new Vector3[8];
    [NamedArray("Level", 8)]
    public Vector3[] scale_walk = new Vector3[8];
    [NamedArray("Level", 8)]
    public Vector3[] scale_attack = new Vector3[8];
    [NamedArray("Level", 8)]
    public Vector3[] scale_mix = new Vector3[8];
    [NamedArray("Level", 8)]
    public Vector3[] scale_damage = new Vector3[8];

    [NamedArray("Level", 8)]
    public Vector3[] scale_stay_2 = new Vector3[8];
    [NamedArray("Level", 8)]
    public Vector3[] scale_walk_2 = new Vector3[8];
    [NamedArray("Level", 8)]
    public Vector3[] scale_attack_2 = new Vector3[8];
    [NamedArray("Level", 8)]
    public Vector3[] scale_mix_2 = new Vector3[8];
    [NamedArray("Level", 8)]
    public Vector3[] scale_damage_2 = new Vector3[8];

    [NamedArray("Rare", 8)]
    public Vector3[] scale_rare_stay = new Vector3[4];
    [NamedArray("Rare", 8)]
    public Vector3[] scale_rare_walk = new Vector3[4];
    [NamedArray("Rare", 8)]
    public Vector3[] scale_rare_attack = new Vector3[4];
    [NamedArray("Rare", 8)]
    public Vector3[] scale_rare_mix = new Vector3[4];

    /// <summary>
    /// food_time is the tick at which a charge started and food_limit is the wait length in ticks;
    /// a slot is ready once now &gt;= food_time + food_limit.
    /// </summary>
    public FOOD_STATE[] food_state = new FOOD_STATE[FOOD_MAX];
    public long[] food_time = new long[FOOD_MAX];
    public long[] food_limit = new long[FOOD_MAX];

    public Transform area_top_l;
    public Transform area_top_r;
    public Transform area_bottom;

    public Alpaka[] foods = new Alpaka[FOOD_MAX];

    public AlpakaEnemy enemy;
    public int[] down_count = new int[FOOD_MAX];
    /// <summary>
    /// Set once ShowVideoReward has requested a video, so WebMediator.LoadVideo is called at most
    /// once while it stays true.
    /// </summary>
    public bool check_reward = false;

    /// <summary>
    /// Must run before Update does any work, because it sets running and gives every food slot its
    /// state and id.
    /// </summary>
    public void Run()
    {
        running = true;
        Textures.StartAlpaka(Data.level);

        alpaka.Run();
        alpaka.Enable(true);

        for (int i = 0; i < FOOD_MAX; i++)
        {
            // 下敷き ゲージチャージ突入時間
            string tmp = PlayerPrefs.GetString("FOOD_CHARGE_TIME_" + i);
			// An empty string means nothing was saved for this slot, so food_time keeps its
			// current value (0 on a fresh array).
			if (tmp != string.Empty)
			{
				food_time [i] = Convert.ToInt64 (tmp);
			}
			// With no stored start time the slot begins a new charge; Charge(i, 1) gives a wait of
			// 1 to 600,000,000 ticks, at most about 60 seconds.
			if (food_time [i] == 0) {
                this.Charge(i, 1);
            } else {
                food_state[i] = FOOD_STATE.CHARGE;
            }
            foods[i].food_id = i;
            foods[i].Stop();

            tmp = PlayerPrefs.GetString("FOOD_CHARGE_LIMIT_" + i);
			if (tmp != string.Empty)
			{
				food_limit [i] = Convert.ToInt64 (tmp);
			}
        }

        if (Data.level == 7)
        {
            enemy.Run();
        }
    }

    void Update()
    {
        if (running)
        {
            // Hides the reward icon and prompt whenever ChkVideoReward finds no level in progress.
            if (!ChkVideoReward())
            {
                game_main.reward_icon_enabled = false;
                game_main.reward_prompt_enabled = false;
            }

            if (Data.level == 7 && UnityEngine.Random.Range(0, 300) == 10)
            {

            }

            int i;
            for (i = 0; i < FOOD_MAX; i++)
            {
                if (foods[i].gameObject.activeSelf)
                {
                    if (food_state[i] == FOOD_STATE.CHARGE)
                    {
                        // Example: a charge started at tick T with limit 300,000,000 becomes
                        // ENABLE on the first frame at or after T plus 30 seconds.
                        if (DateTime.Now.Ticks >= food_time[i] + food_limit[i])
                        {
                            food_state[i] = FOOD_STATE.ENABLE;
                            down_count[i] = 0;
                            foods[i].ScreenOut();
                            foods[i].Run();
                            // This break lets at most one slot leave CHARGE per frame; DOWN slots
                            // later in the array are not counted on that frame.
                            break;
                        }
                    }
                    else if (food_state[i] == FOOD_STATE.DOWN)
                    {
                        down_count[i]++;
                        // A slot being mixed stays DOWN past RESTORE_MAX and is restored on the
                        // first later frame when the mix is no longer running.
                        if (down_count[i] >= RESTORE_MAX && foods[i].state != Alpaka.STATE.MIX)
                        {
                            foods[i].Stop();
                            food_state[i] = FOOD_STATE.ENABLE;
                            down_count[i] = 0;
                            foods[i].ScreenOut();
                            foods[i].Run();
                        }
                    }
                }
            }
        }
    }

    public void AlpakaStop()
    {
        int i;
        for (i = 0; i < foods.Length; i++)
        {
            foods[i].Stop();
            foods[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true only when the main alpaka accepted an attack on an ENABLE slot or a mix on a
    /// DOWN slot (mix is skipped when game_main.no_mix is set); a matched slot in any other state
    /// falls through to false.
    /// </summary>
    public bool TouchFoodAlpaka(GameObject food)
    {
        int i;
        for (i = 0; i < FOOD_MAX; i++)
        {
            if (foods[i].gameObject == food.gameObject)
            {
                if (food_state[i] == FOOD_STATE.ENABLE)
                {
                    if (alpaka.Attack(foods[i]))
                    {
                        return true;
                    }
                }
                else if (food_state[i] == FOOD_STATE.DOWN)
                {
                    if (!game_main.no_mix)
                    {
                        if (alpaka.Mix(foods[i]))
                        {
                            return true;
                        }
                    }
                }
                break;
            }
        }

        // An enemy attack is started only with full power, enemy HP left and enemy.appear false,
        // and it still returns false.
        if (enemy.gameObject == food.gameObject && Data.power == Data.POWER_MAX && Data.enemy_hp > 0 &&
            !enemy.appear)
        {
            alpaka.Attack(enemy);
        }

        return false;
    }

    /// <summary>
    /// Adds Data.ALPAKA_EXP. When the gauge would fill, the gauge is set to the next level's
    /// threshold and a level-up coroutine starts. Otherwise the new exp is shown and a video reward
    /// is checked.
    /// </summary>
    public bool UpdateExp(bool force)
    {
        bool ret = false;
        int exp = Data.ALPAKA_EXP;

        Data.UpdateAlpakaCount();

        if (Data.CheckGaugeMax(exp))
        {
            // Without force, a full gauge at alpaka level 0 only opens the first query and adds no
            // exp; the caller can repeat with force true.
            if (!force && alpaka.level == 0)
            {
                StartCoroutine(game_main.ShowFirstQuery());
                return false;
            }

            // Indexes LEVEL_EXP at Data.level + 1, so this needs a level below the last entry of
            // that array.
            GuiResources.energy_gauge.SetNextValue(Data.LEVEL_EXP[Data.level + 1], false);
            GuiResources.energy_num.SetNumber(Data.LEVEL_EXP[Data.level + 1], false);

            ret = Data.UpdateExp(exp);
            
            StartCoroutine(alpaka.LevelUp());
        }
        else
        {
            Data.UpdateExp(exp);
            GuiResources.energy_gauge.SetNextValue(Data.exp, false);
            GuiResources.energy_num.SetNumber(Data.exp, false);

            ShowVideoReward();
        }

        return ret;
    }

    /// <summary>
    /// Returns true if any food alpaka is off layer 2 (Unity's built-in Ignore Raycast layer). If
    /// every food is on that layer, it requests a video instead, once per check_reward.
    /// </summary>
    public bool ShowVideoReward()
    {
        bool video_reward = false;

        if (alpaka.level > 0)
        {
            // hideしてないものがあれば行けるように変更
            for(int i=0;i<FOOD_MAX && video_reward == false;i++){
                if(foods[i].gameObject.layer != 2){
                    video_reward = true;
                }
            }
            if (video_reward == false)
            {
                if (check_reward == false)
                {
                    check_reward = true;
                    WebMediator.LoadVideo();
                }
            }
        }

        return (video_reward);

    }

    /// <summary>
    /// Disables the enemy, fills the gauge to the next threshold and enables the level in Data
    /// before starting the final level-up coroutine.
    /// </summary>
    public void LastLevelUp()
    {
        Data.EnemyDisable();

        Data.UpdateAlpakaCount();

        GuiResources.energy_gauge.SetNextValue(Data.LEVEL_EXP[Data.level + 1], false);
        GuiResources.energy_num.SetNumber(Data.LEVEL_EXP[Data.level + 1], false);

        Data.LevelEnable();

        StartCoroutine(alpaka.LastLevelUp());
    }

    /// <summary>
    /// Starts a new wait of charge_max ticks plus 0 to 599,999,999 random ticks, and saves the
    /// start and the length so Run can pick them up on the next launch.
    /// </summary>
    public void Charge(int index, int charge_max)
    {
        food_state[index] = FOOD_STATE.CHARGE;
        food_time[index] = DateTime.Now.Ticks;
        food_limit[index] = charge_max + UnityEngine.Random.Range(0, CHARGE_SUB);

        Data.SetString("FOOD_CHARGE_TIME_" + index, food_time[index].ToString());
        Data.SetString("FOOD_CHARGE_LIMIT_" + index, food_limit[index].ToString());

        PlayerPrefs.Save();

        foods[index].Stop();
    }

    /// <summary>
    /// Resetting down_count gives Update a full RESTORE_MAX frames before the slot comes back.
    /// </summary>
    public void Down(int index)
    {
        food_state[index] = FOOD_STATE.DOWN;
        down_count[index] = 0;
    }

    /// <summary>
    /// Returns the lowest-index DOWN slot, or null if none is down.
    /// </summary>
    public Alpaka GetDownAlpaka()
    {
        int i;
        for (i = 0; i < FOOD_MAX; i++)
        {
            if (food_state[i] == FOOD_STATE.DOWN)
            {
                return foods[i];
            }
        }

        return null;
    }

    /// <summary>
    /// With enable true only ENABLE slots run; every other slot, and all slots when enable is
    /// false, is stopped.
    /// </summary>
    public void FoodAlpakaEnable(bool enable)
    {
        int i;
        for (i = 0; i < FOOD_MAX; i++)
        {
            if(enable && food_state[i] == FOOD_STATE.ENABLE)
            {
                foods[i].Run();
            }
            else
            {
                foods[i].Stop();
            }
        }
    }

    /// <summary>
    /// Clearing running stops Update first, then every child named "alpaka" is destroyed.
    /// </summary>
    public void AllAlpakaStop()
    {
        running = false;

        foreach (Transform child in transform)
        {
            if (child.gameObject.name == "alpaka")
            {
                Alpaka a = child.gameObject.GetComponent<Alpaka>();
                if (a.food_id != 0)
                {
                    Destroy(child.gameObject);
                }
                else
                {
                    Destroy(child.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// True only for a level strictly between 0 and LEVEL_MAX whose exp is still below the next
    /// level's threshold.
    /// </summary>
    public bool ChkVideoReward()
    {
        if (Data.level > 0 && Data.level < Data.LEVEL_MAX && Data.exp < Data.LEVEL_EXP[Data.level + 1])
        {
            return true;
        }
        return false;
    }

    public void RestoreAlpaca(){

        if (Data.level <= 7)
        {
            int i;
            for (i = 0; i < FOOD_MAX; i++)
            {
                if (foods[i].gameObject.activeSelf && food_state[i] == FOOD_STATE.CHARGE)
                {
                    // A start tick of 1 puts the ready time far in the past, so Update enables
                    // these charging slots on the following frames, one per frame.
                    food_time[i] = 1;
                    Data.SetString("FOOD_CHARGE_TIME_" + i, food_time[i].ToString());
                    Data.SetString("FOOD_CHARGE_LIMIT_" + i, food_limit[i].ToString());
                }
            }
        }
    }
}
