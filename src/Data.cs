/*
 * Holds the game's whole saved state in static fields and keeps it in step with PlayerPrefs. Init
 * must run first: it loads every value, sets the language suffix and EXP_MAX, and applies the
 * retry multipliers. After that, the game logic calls the mutators (UpdateExp, PowerUp,
 * EnemyDamage, GameRetry and others). Each one changes the static field, writes the matching key
 * through SetInt, and usually calls PlayerPrefs.Save at once. The prev_* fields keep the level and
 * rare state from before the latest UpdateExp, so callers can tell what changed.
 */
using UnityEngine;
using System;

//共通データ管理クラス
public class Data : MonoBehaviour {

    //経験値
    public static int level = 0;			//アルパカ進化レベル
    public static int exp = 0;				//アルパカ経験値レベル毎

    public static int total_exp = 0;		//アルパカ経験値トータル

    /// <summary>
    /// Entry level+1 is the exp needed to leave level; for example, level 1 needs LEVEL_EXP[2]=40.
    /// Index 0 is never a threshold, and index 8 is reached only by CheckGaugeMax at level 7 and by
    /// the EXP_MAX sum.
    /// </summary>
    public static int[] LEVEL_EXP = new int[9] {0,30,40,100,200,400,600,600,999};

    public static int ALPAKA_EXP = 3;		//１回のクリック値　

    public static int total_alpaka_count = 0;	//アルパカクリック総数

    //各レベルのアルパカの幅、高さ
    public static int[,] LEVEL_H = new int[,] {  {1,2,2,3,4,8,13,8},{1,2,2,6,12,23,46,14} };
    public static int[,] LEVEL_W = new int[,] { {34,90,98,119,178,221,332,212},{34,90,121,211,420,861,1421,112} };

    public const int ALPAKA_TYPE_MAX = 2;   //アルパカの種類ステータス = ゲームのタイトル

    public static int[,] LEVEL_CLASS = new int[,] { {1,2,3,4,4,6,7,7},{1,2,4,5,5,6,7,1} };   //UV送りのクラス名

    /// <summary>
    /// Indexed by rare_level (0..3), which is the index chosen in SelectRareAlpaka.
    /// </summary>
    public static int[] LEVEL_H_RARE = new int[] { 1, 3, 2,2 };
    public static int[] LEVEL_W_RARE = new int[] { 84, 61, 41, 56 };

    public static int[] LEVEL_CLASS_RARE = new int[] { 3,4,1,3 };

    /// <summary>
    /// Sizing by LEVEL_MAX, which is declared further down, works because it is a const.
    /// </summary>
    public static int[,] level_enabled = new int[ALPAKA_TYPE_MAX, LEVEL_MAX];		//それぞれのレベルのアルパカ表示可否
    public static int alpaka_type = 0;				//アルパカの種類ステータス 0=green 1=pink

    public static int enemy_type = 1;	//敵の種類ステータス　1=dark pink

    public static int power = 0;			//力ステータス 0-100
    public static int POWER_EXP = 5;		//パワーアップ％

    public static int enemy_enable = 0;	//敵表示可否
    public static int enemy_hp = 0;			//敵のステータス 初期値２００
    public static int ENEMY_DAMAGE = 30;	//１回の敵へのダメージ

    public static int game_turn = 0;

    public static int[] rare_enabled = new int[RARE_MAX];
    public static int rare = 0;
    public static int rare_level = 0;

    /// <summary>
    /// These are the only keys GameRetry deletes; unlock flags, GAME_TURN, totals, volume and
    /// review keys survive a retry.
    /// </summary>
    public static string[] INIT_DATA_STR = new string[9] {"POWER","ENEMY_HP","ENEMY_ENABLE","ALPAKA_LEVEL","ALPAKA_EXP","ALPAKA_TYPE","RARE","RARE_LEEVL","ENDING_NOW"};

    public const int YES = 1;
    public const int NO = 0;

    public const int LEVEL_MAX = 8;
    public static int EXP_MAX;  //トータルの経験値の最大値
    public const int TOTAL_ALPAKA_MAX = 99999;  //トータルのクリック数の最大値
    public const int POWER_MAX = 60;  //力の最大値
    public const int ENEMY_HP_MAX = 200;  //敵HPの最大値

    public const int RARE_MAX = 4;
    public const int ENDING_MAX = 4;
    public static int[] ending_enabled = new int[ENDING_MAX];	

    public static int ending_now = 0;

    public static int volume_off = 0;

    public static string prefix = string.Empty;

    public static int prev_level = 0;
    public static int prev_rare = 0;
    public static int prev_rare_level = 0;

    // 初期化
    public static void Init()
    {
        // Japanese keeps prefix empty; Spanish and Portuguese share "_es", and every other
        // language gets "_en".
        if ( (Application.systemLanguage == SystemLanguage.Spanish) || (Application.systemLanguage == SystemLanguage.Portuguese) )
        {
            prefix = "_es";
        }else if(Application.systemLanguage != SystemLanguage.Japanese)
        {
            prefix = "_en";
        }

        // EXP_MAX is the sum of all nine LEVEL_EXP entries.
        for(int i = 0;i<LEVEL_EXP.Length;i++)EXP_MAX += LEVEL_EXP[i];
        for(int i = 0;i<ALPAKA_TYPE_MAX;i++){
            for(int j = 0;j<LEVEL_MAX;j++){
                // PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install every
                // loaded value starts at 0.
                level_enabled[i,j] = PlayerPrefs.GetInt("LEVEL_ENABLED_"+i+"_"+j);
            }
        }
        for(int i = 0;i<ENDING_MAX;i++){
            ending_enabled[i] = PlayerPrefs.GetInt("ENDING_ENABLED_"+i);
        }
        level = PlayerPrefs.GetInt("ALPAKA_LEVEL");
        exp = PlayerPrefs.GetInt("ALPAKA_EXP");
        total_exp = PlayerPrefs.GetInt("ALPAKA_TOTAL_EXP");
        total_alpaka_count = PlayerPrefs.GetInt("TOTAL_ALPAKA_COUNT");

        power = PlayerPrefs.GetInt("POWER");
        enemy_hp = PlayerPrefs.GetInt("ENEMY_HP");
        enemy_enable = PlayerPrefs.GetInt("ENEMY_ENABLE");
        // A stored HP of 0 with no enemy active counts as a first run or a defeated enemy, and HP
        // is refilled to 200.
        if(enemy_enable == 0 && enemy_hp == 0)
        {
            Debug.Log("ENEMY Init");
            enemy_hp = ENEMY_HP_MAX;
            SetInt("ENEMY_HP",ENEMY_HP_MAX);
        }
        ending_now = PlayerPrefs.GetInt("ENDING_NOW");

        game_turn = PlayerPrefs.GetInt("GAME_TURN");

        alpaka_type = PlayerPrefs.GetInt("ALPAKA_TYPE");

        rare = PlayerPrefs.GetInt("RARE");
        rare_level = PlayerPrefs.GetInt("RARE_LEEVL");
        for(int i = 0;i<RARE_MAX;i++){
            rare_enabled[i] = PlayerPrefs.GetInt("RARE_ENABLED_"+i);
        }
        volume_off = PlayerPrefs.GetInt(".VOLUME_OFF");
        Textures.ChangeVolume(YES-volume_off);

        review_no = PlayerPrefs.GetInt(".REVIEW_NO");

        // The first level of both types is always shown as unlocked, whatever was saved.
        level_enabled[0,0] = YES;
        level_enabled[1,0] = YES;
        prev_level = level;
        prev_rare = rare;
        prev_rare_level = rare_level;

        // The multipliers apply to the current static values, so they take effect once per Init:
        // turn 2 or later gives 6 exp per click, and turn 4 or later also gives 10 power per
        // PowerUp and 60 damage per hit.
        if(game_turn >= 2){ //retry
            ALPAKA_EXP = ALPAKA_EXP * 2;
            if(game_turn >= 4){ //retry2
                POWER_EXP = POWER_EXP * 2;
                ENEMY_DAMAGE = ENEMY_DAMAGE * 2;
            }
        }
    }

    /// <summary>
    /// Toggles the sound flag and returns true when sound is now off. Textures.ChangeVolume gets 1
    /// for sound on and 0 for off.
    /// </summary>
    public static bool ChangeVolume()
    {
        bool ret = true;
        if(volume_off == 1){
            volume_off = 0;
            ret = false;
        }else{
            volume_off = 1;
            ret = true;
        }
        SetInt(".VOLUME_OFF",volume_off);
        PlayerPrefs.Save();
        Textures.ChangeVolume(YES-volume_off);

        return ret;
    }

    public static void RefuseReview()
    {
        review_no = 1;
        SetInt(".REVIEW_NO",review_no);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Predicts a level-up without changing state: level 0, exp 27, _exp 3 gives 30 &gt;=
    /// LEVEL_EXP[1]=30, so true.
    /// </summary>
    public static bool CheckGaugeMax(int _exp)
    {
        if(exp + _exp >= LEVEL_EXP[level+1])return true;
        return false;
    }

    public static void LevelEnable()
    {
        if(level<LEVEL_MAX){
            level_enabled[alpaka_type,level] = YES;
            SetInt("LEVEL_ENABLED_"+alpaka_type+"_"+level,YES);
            PlayerPrefs.Save();
        }
    }

    //経験値が最大値になるとレベルアップ
    public static bool UpdateExp(int _exp)
    {
        // The snapshot is taken before any early return, so prev_* always reflects the state at
        // the start of this call.
        prev_level = level;
        prev_rare = rare;
        prev_rare_level = rare_level;
        bool ret = false;
        // At level 7 the call returns false at once, and neither exp nor total_exp grows.
        if(level + 1 >= LEVEL_MAX)return ret;
        exp = exp + _exp;

        // Only one level is gained per call; the surplus carries over. For example, level 1 with
        // exp 38 plus 6 makes 44, which leaves exp 4 at level 2.
        if(exp >= LEVEL_EXP[level+1]){
            exp = exp - LEVEL_EXP[level+1];
            // This runs before level++, so the rare roll inside sees the old level and can only
            // succeed when leaving levels 1 to 5.
            SelectRareAlpaka();
            level++;
            level_enabled[alpaka_type,level] = YES;
            LevelEnable();
            SetInt("ALPAKA_LEVEL",level);
            ret = true;
        }
        SetInt("ALPAKA_EXP",exp);
        // total_exp adds the gained exp and is clamped so it never exceeds EXP_MAX (2969).
        if(total_exp + _exp <= EXP_MAX){
            total_exp = total_exp + _exp;
        }else{
            total_exp = EXP_MAX;
        }
        SetInt("ALPAKA_TOTAL_EXP",total_exp);
        PlayerPrefs.Save();

        return ret;
    }

    public static void ChangeAlpaka(int _type)
    {
        alpaka_type = _type;
        SetInt("ALPAKA_TYPE",alpaka_type);
        PlayerPrefs.Save();
    }

    public static bool PowerUp()
    {
        bool ret = false;
        // At 5 per call, power reaches POWER_MAX=60 on the twelfth call, and the sum is clamped
        // there.
        power += POWER_EXP;
        if(power >= POWER_MAX)
        {
            power = POWER_MAX;
            // Returns true only on the call that first switches the enemy on; later calls at max
            // power return false.
            if(enemy_enable == 0)
            {
                enemy_enable = 1;
                SetInt("ENEMY_ENABLE",YES);
                Debug.Log("ENEMY ENABLE");
                ret = true;
            }
        }
        SetInt("POWER",power);
        Debug.Log("POWER = "+power);
        PlayerPrefs.Save();
        return ret;
    }

    public static bool EnemyDamage()
    {
        bool ret = false;
        // Every hit spends all stored power, so the player must charge up again before the next
        // hit.
        power = 0;
        SetInt("POWER",power);
        Debug.Log("POWER = "+power);
        // Starting from 200, hits of 30 leave 20 after six hits, and the seventh clamps HP to 0
        // and returns true; with damage 60 it takes four hits.
        enemy_hp = enemy_hp - ENEMY_DAMAGE;
        if(enemy_hp <= 0)
        {
            enemy_hp = 0;
            ret = true;
        }
        SetInt("ENEMY_HP",enemy_hp);
        PlayerPrefs.Save();
        Debug.Log("ENEMY_HP = "+enemy_hp);
        return ret;
    }

    /// <summary>
    /// Starts a fresh fight: enemy shown, full HP, power emptied, all persisted together.
    /// </summary>
    public static void EnemyEnable()
    {
        enemy_enable = YES;
        power = 0;
        enemy_hp = ENEMY_HP_MAX;
        SetInt("ENEMY_ENABLE",enemy_enable);
        Debug.Log("ENEMY ENABLE");
        SetInt("POWER",power);
        SetInt("ENEMY_HP",enemy_hp);
        PlayerPrefs.Save();
    }

    public static void EnemyDisable()
    {
        enemy_enable = NO;
        SetInt("ENEMY_ENABLE",enemy_enable);
        // Sets exp to the value of the current level's own LEVEL_EXP entry; for example, level 3
        // gives exp 100.
        exp = LEVEL_EXP[level];
        SetInt("ALPAKA_EXP",exp);
        PlayerPrefs.Save();
        Debug.Log("ENEMY DISABLE");
    }

    public static int GetNextExp()
    {
        int next_level = level;
        // At level 7 there is no next level, so LEVEL_EXP[7]=600 is returned instead of index 8.
        if( level+1 < LEVEL_MAX)
        {
            next_level = level + 1;
        }
        return LEVEL_EXP[next_level];
    }

    public static void UpdateAlpakaCount()
    {
        // The count stops at 99999 and further clicks are ignored.
        if(total_alpaka_count >= TOTAL_ALPAKA_MAX)return;
        total_alpaka_count ++;
        SetInt("TOTAL_ALPAKA_COUNT",total_alpaka_count);
        PlayerPrefs.Save();
    }

    public static void EndingNow()
    {
        ending_now = YES;
        SetInt("ENDING_NOW",YES);
        PlayerPrefs.Save();
    }

    public static void GameRetry()
    {
        // The turn counter is capped at 999, but the reset below still runs.
        if(game_turn<999)
        {
            game_turn++;
            SetInt("GAME_TURN",game_turn);
        }
        for(int i = 0;i<INIT_DATA_STR.Length;i++)
        {
            PlayerPrefs.DeleteKey(INIT_DATA_STR[i]);
        }
        PlayerPrefs.Save();
        // The in-memory values are reset by hand because deleting the keys does not touch the
        // static fields. The exp multipliers are not reapplied until Init runs again.
        power = 0;
        enemy_hp = ENEMY_HP_MAX;
        enemy_enable = NO;
        level = 0;
        exp = 0;
        alpaka_type = 0;
        rare = 0;
        rare_level = 0;
        ending_now = NO;
    }

    public static void EndingEnable(int ending)
    {
        // There is no range check, so ending must be 0..3 or the array index throws.
        ending_enabled[ending] = YES;
        SetInt("ENDING_ENABLED_"+ending,YES);
        PlayerPrefs.Save();
    }

    public static bool SelectRareAlpaka()
    {
        // Rare evolutions are only possible once all four endings are unlocked. Until then, the
        // method returns early and leaves rare unchanged.
        for(int i = 0;i<ENDING_MAX;i++){
            if(ending_enabled[i] == 0)return false;
        }
        bool ret = false;
        int rare_rand = 0;
        int first = 0;
        // An alpaka that is already rare cannot roll again; ret stays false, so the else branch
        // below clears rare on this level-up.
        if(rare != YES)
        {
            // Type 0 may only get rare indices 0 or 2, and type 1 only 1 or 3. The fallback first
            // is 0 or 1, and it switches to 2 or 3 with a one-in-three chance when that one is
            // already unlocked.
            if(alpaka_type == 0)
            {
                if(rare_enabled[2] == YES && UnityEngine.Random.Range(0, 3) == 1)
                {
                    first = 2;
                }
            }
            else if(alpaka_type == 1)
            {
                first = 1;
                if(rare_enabled[3] == YES && UnityEngine.Random.Range(0, 3) == 1)
                {
                    first = 3;
                }
            }
            Debug.Log("FIRST="+first);
            int loop = 4;
            int i;
            // Up to four random draws (Random.Range excludes its upper bound, giving 0..3) look
            // for a rare of this type not yet unlocked. If all four miss, the fallback first is
            // used.
            for(i = 0;i<loop;i++)
            {
                rare_rand = UnityEngine.Random.Range(0, 4);
                if( rare_enabled[rare_rand] == 0 &&
                    ((rare_rand == 0 && alpaka_type == 0)||
                    (rare_rand == 1 && alpaka_type == 1)||
                    (rare_rand == 2 && alpaka_type == 0)||
                    (rare_rand == 3 && alpaka_type == 1)) )break;
            }
            if(i == loop)
            {
                rare_rand = first;
            }
            // A new rare succeeds with a one-in-two chance, and an already unlocked one with a
            // one-in-five chance, but only while the level is between 1 and 5.
            int divide = 2;
            if(rare_enabled[rare_rand] != 0)divide = 5;
            int rand = UnityEngine.Random.Range(0, divide);
            if(rand == 1 && level>0 && level <6)
            {
                Debug.Log("RARE EVOLUTION!!" );
                ret = true;
            }
        }
        if(ret)
        {
            rare_enabled[rare_rand] = YES;
            rare_level = rare_rand;
            rare = YES;
            SetInt("RARE_ENABLED_"+rare_rand,YES);
            SetInt("RARE",YES);
            // The key "RARE_LEEVL" must match the one read in Init and the entry in INIT_DATA_STR.
            SetInt("RARE_LEEVL",rare_rand);
        }else
        {
            rare = NO;
            SetInt("RARE",NO);
        }
        PlayerPrefs.Save();
        return ret;
    }

    /// <summary>
    /// Neither wrapper saves; callers call PlayerPrefs.Save themselves when they need the write on
    /// disk.
    /// </summary>
    public static void SetInt(string key, int value){
        PlayerPrefs.SetInt(key,value);
    }

    public static void SetString(string key, string value){
        PlayerPrefs.SetString(key,value);
    }

    // SNS拡散用文字列取得
    private const string TITLE_JP               = "[アルパカにいさん ビギンズ] ";
    private const string TITLE_EN               = "Alpaca Evolution Begins! ";

    private const string APP_IOS                = "iPhoneアプリ ";
    private const string LINK_IOS_JP            = "https://itunes.apple.com/ja/app/idYOUR_IOS_APP_ID";
    private const string LINK_IOS_EN            = "https://itunes.apple.com/en/app/idYOUR_IOS_APP_ID";
    private const string LINK_IOS_ES            = "https://itunes.apple.com/es/app/idYOUR_IOS_APP_ID";
    private const string LINK_IOS_PT            = "https://itunes.apple.com/pt/app/idYOUR_IOS_APP_ID";
    private const string TAG_IOS_JP             = " #alpacaniisan";
    private const string TAG_IOS_EN             = " #alpacaevolution";

    private const string APP_ANDROID            = "Androidアプリ ";
    private const string LINK_ANDROID_JP        = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID&hl=en";
    private const string LINK_ANDROID_EN        = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID&hl=en";
    private const string LINK_ANDROID_ES        = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID&hl=es";
    private const string LINK_ANDROID_PT        = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID&hl=pt";
    private const string TAG_ANDROID_JP         = " #alpacaniisan";
    private const string TAG_ANDROID_EN         = " #alpacaevolution";

    public static int review_no = 0;
    public static bool amazon = false;

    public static string GetTweetStr()
    {
        string ret = string.Empty;
        // The Spanish branch depends on Init having set prefix. Portuguese is tested first because
        // it shares the "_es" suffix, and the two differ only in the store link.
        if ( Application.systemLanguage == SystemLanguage.Japanese )
        {
            ret = APP_ANDROID + TITLE_JP + LINK_ANDROID_EN + TAG_ANDROID_JP;
        }
        else if( Application.systemLanguage == SystemLanguage.Portuguese )
        {
            ret = TITLE_EN + LINK_ANDROID_PT + TAG_ANDROID_EN;
        }else if( prefix == "_es" )
        {
            // Only Spanish reaches this branch, since Portuguese was handled just above.
            ret = TITLE_EN + LINK_ANDROID_ES + TAG_ANDROID_EN;
        }else
        {
            ret = TITLE_EN + LINK_ANDROID_EN + TAG_ANDROID_EN;
        }
        Debug.Log(ret);
        return ret;
    }
}
