/*
 * Keeps the game's textures and sprites in static fields that other code reads directly. It loads
 * them from Resources by path and releases them by setting the fields to null and calling
 * Resources.UnloadUnusedAssets. Init loads assets kept for the session, including the food sprites
 * that StartAlpakaNormal reuses for level 0, so Init must run before it. Each Start method fills
 * one group and each Stop method empties it, and most Start methods call their Stop first so the
 * old assets are released before new ones load. Paths are built from Data's prefix, type, level
 * and rare fields, and book pages reuse the current alpaka's sprites when they show it.
 */
using UnityEngine;

public class Textures : MonoBehaviour {
	/// <summary>
	/// Digit textures indexed by the digit itself, so num[7] is loaded from num_7; num_w holds a
	/// second set of ten loaded from the a_number_w folder.
	/// </summary>
	public static Texture2D[]	num = new Texture2D[10];
	public static Texture2D[]	num_w = new Texture2D[10];

	public static string		prefix = "";

	public static Texture2D		yes;
	public static Texture2D		no;
	public static Texture2D		back;
	public static Texture2D		tweet;
	public static Texture2D		prev;
	public static Texture2D		next;

	public static Texture2D		book_to;

	public static Texture2D		review;
	public static Texture2D		slash;
	public static Texture2D		mark_none;
	public static Texture2D		icon_status;
	public static Texture2D		icon_volume;
	public static Texture2D		icon_retry;
	public static Texture2D		icon_review;
	public static Texture2D		icon_giraffe;
	public static Texture2D		review_desc;
	public static Texture2D		giraffe_desc;

	public static Sprite		alpaka_stay_1;
	public static Sprite		alpaka_stay_2;
	public static Sprite		alpaka_walk_1;
	public static Sprite		alpaka_walk_2;
	public static Sprite		alpaka_attack_1;
	public static Sprite		alpaka_attack_2;
	public static Sprite		alpaka_damage;
	public static Sprite		alpaka_mix;
	public static Sprite		alpaka_next;
	public static Sprite		alpaka_another;

	public static Sprite		alpaka_escape_walk_1;
	public static Sprite		alpaka_escape_walk_2;

	public static Sprite		alpaka_food_stay_1;
	public static Sprite		alpaka_food_stay_2;
	public static Sprite		alpaka_food_walk_1;
	public static Sprite		alpaka_food_walk_2;
	public static Sprite		alpaka_food_damage;
	public static Sprite		alpaka_food_down;
	public static Sprite		alpaka_enemy_stay_1;
	public static Sprite		alpaka_enemy_stay_2;
	public static Sprite		alpaka_enemy_walk_1;
	public static Sprite		alpaka_enemy_walk_2;
	public static Sprite		alpaka_enemy_attack_1;
	public static Sprite		alpaka_enemy_attack_2;
	public static Sprite		alpaka_enemy_down;
	public static Sprite		alpaka_enemy_damage;

	public static Sprite		alpaka_walk_se;
	public static Sprite		alpaka_attack_1_se;
	public static Sprite		alpaka_attack_2_se;
	public static Sprite		alpaka_mix_se;
	public static Sprite		alpaka_se_none;

	/// <summary>
	/// Sprite names indexed by GetSeIndex: slots 0-7 serve normal type 0, slots 8-15 serve type 1,
	/// and slots from 16 serve rare levels. All four name arrays hold 20 entries so that they line
	/// up slot for slot.
	/// </summary>
	public static string[]		alpaka_attack_1_se_name = {
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_02",
		"alpaka_se_03",
		"alpaka_se_07",
		"alpaka_se_06",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_10",
		"alpaka_se_11",
		"alpaka_se_15",
		"alpaka_se_18",
		"alpaka_se_20",
		"alpaka_se_00",
		"alpaka_se_27",
		"alpaka_se_19",
		"alpaka_se_23",
		"alpaka_se_02",
	};

	public static string[]		alpaka_attack_2_se_name = {
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_04",
		"alpaka_se_00",
		"alpaka_se_07",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_11",
		"alpaka_se_00",
		"alpaka_se_07",
		"alpaka_se_19",
		"alpaka_se_21",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_00",
	};

	public static string[]		alpaka_mix_se_name = {
		"alpaka_se_01",
		"alpaka_se_01",
		"alpaka_se_01",
		"alpaka_se_01",
		"alpaka_se_05",
		"alpaka_se_01",
		"alpaka_se_01",
		"alpaka_se_00",
		"alpaka_se_01",
		"alpaka_se_01",
		"alpaka_se_13",
		"alpaka_se_14",
		"alpaka_se_16",
		"alpaka_se_17",
		"alpaka_se_01",
		"alpaka_se_00",
		"alpaka_se_01",
		"alpaka_se_12",
		"alpaka_se_24",
		"alpaka_se_25",
	};

	public static string[]		alpaka_walk_se_name  = {
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_06",
		"alpaka_se_08",
		"alpaka_se_08",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_12",
		"alpaka_se_06",
		"alpaka_se_12",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_27",
		"alpaka_se_00",
		"alpaka_se_00",
		"alpaka_se_26",
	};

	public static Texture2D		energy_str;
	public static Texture2D		any_gauge_front;
	public static Texture2D		any_gauge_back;
	public static Texture2D		any_gauge;
	public static Texture2D		any_gauge_l;
	public static Texture2D		any_gauge_max;
	public static Texture2D		power_str;
	public static Texture2D		power_gauge_front;
	public static Texture2D		power_gauge_max;
	public static Texture2D		enemy_str;
	public static Texture2D		enemy_gauge_front;
	public static Texture2D		enemy_gauge_max;

	public static Texture2D		book_back;
	public static Texture2D		book_type;
	public static Texture2D		book_desc;
	public static Texture2D		book_desc_title;
	public static Texture2D		book_alpaka;
	public static Texture2D		book_current;
	public static Texture2D		book_class;
	public static Texture2D		book_class_rare;
	public static Texture2D		book_final;
	public static Texture2D		book_complete;
	public static Texture2D		book_turn;

	public static Texture2D		game_desc;

	public static Texture2D		query;

	public static Texture2D		ending;
	public static Texture2D		ending_back;
	public static Texture2D		ending_img;
	public static Texture2D		ending_per;

	public static Texture2D		reward_icon;
	public static Texture2D		reward_prompt;

//■Load and Unload ==============================================■

	public static void Init () {
		// Spanish maps to English only for the assets built with this local copy (review_desc,
		// giraffe_desc, reward_icon, reward_prompt). Assets built from Data.prefix keep "_es". The
		// local shadows the static prefix field, which this method does not change.
		string prefix = Data.prefix;
		if (prefix == "_es") {
			prefix = "_en";
		}

		// Fills both digit arrays in one pass, with index i matching the file suffix num_i.
		for (int i = 0; i < 10; i++) {
			num[i] = Resources.Load ("img/a_number/num_" + i, typeof(Texture2D)) as Texture2D;
			num_w[i] = Resources.Load ("img/a_number_w/num_" + i, typeof(Texture2D)) as Texture2D;
		}
		back = Resources.Load ("img/a_button" + Data.prefix + "/back", typeof(Texture2D)) as Texture2D;
		tweet = Resources.Load ("img/twitter", typeof(Texture2D)) as Texture2D;
		prev = Resources.Load ("img/a_button" + Data.prefix + "/prev", typeof(Texture2D)) as Texture2D;
		next = Resources.Load ("img/a_button" + Data.prefix + "/next", typeof(Texture2D)) as Texture2D;
		slash = Resources.Load ("img/a_number/slash", typeof(Texture2D)) as Texture2D;
		
		// These food sprites outlive StopAlpaka, because StartAlpakaNormal assigns them to the
		// walk fields whenever level is 0. The food stay sprite is not a separate file; it reuses
		// walk_1.
		alpaka_food_walk_1 = Resources.Load ("img/a_alpaka_1/alpaka_1_walk_1", typeof(Sprite)) as Sprite;
		alpaka_food_walk_2 = Resources.Load ("img/a_alpaka_1/alpaka_1_walk_2", typeof(Sprite)) as Sprite;
		alpaka_food_stay_1 = alpaka_food_walk_1;
		alpaka_food_damage = Resources.Load ("img/a_alpaka_1/alpaka_1_damage", typeof(Sprite)) as Sprite;
		alpaka_food_down = Resources.Load ("img/a_alpaka_1/alpaka_1_down", typeof(Sprite)) as Sprite;
		
		energy_str = Resources.Load ("img/a_gauge/energy_str", typeof(Texture2D)) as Texture2D;
		any_gauge_front = Resources.Load ("img/a_gauge/any_gauge_front", typeof(Texture2D)) as Texture2D;
		any_gauge_back = Resources.Load ("img/a_gauge/any_gauge_back", typeof(Texture2D)) as Texture2D;
		any_gauge = Resources.Load ("img/a_gauge/any_gauge", typeof(Texture2D)) as Texture2D;
		any_gauge_l = Resources.Load ("img/a_gauge/any_gauge_l", typeof(Texture2D)) as Texture2D;
		any_gauge_max = Resources.Load ("img/a_gauge/any_gauge_max", typeof(Texture2D)) as Texture2D;
		
		icon_status = Resources.Load ("img/icon_status", typeof(Texture2D)) as Texture2D;
		icon_retry = Resources.Load ("img/icon_retry", typeof(Texture2D)) as Texture2D;
		icon_review = Resources.Load ("img/review_icon", typeof(Texture2D)) as Texture2D;
		icon_giraffe = Resources.Load ("img/icon_giraffe", typeof(Texture2D)) as Texture2D;
		mark_none = Resources.Load ("img/none", typeof(Texture2D)) as Texture2D;
		ending_per = Resources.Load ("img/ending_per" + Data.prefix, typeof(Texture2D)) as Texture2D;
		ending_back = Resources.Load ("img/a_ending/ending_back", typeof(Texture2D)) as Texture2D;
		review_desc = Resources.Load ("img/review_desc" + prefix, typeof(Texture2D)) as Texture2D;
		giraffe_desc = Resources.Load ("img/giraffe_desc" + prefix, typeof(Texture2D)) as Texture2D;

		// Loads a fixed name from the same folder that the per-alpaka sprites below are read from.
		alpaka_se_none = Resources.Load ("img/a_alpaka_se" + Data.prefix + "/alpaka_se_00", typeof(Sprite)) as Sprite;

		reward_icon = Resources.Load ("img/bt_reward" + prefix, typeof(Texture2D)) as Texture2D;
		reward_prompt = Resources.Load ("img/rewardvideo" + prefix, typeof(Texture2D)) as Texture2D;
	}

	public static void ChangeVolume (int volume) {
		// The field is cleared before the unload so that the previous icon has no reference left
		// and can be freed. Only volume 1 loads the "on" icon; 0 or any other value loads the
		// "off" icon.
		icon_volume = null;
		Resources.UnloadUnusedAssets ();
		
		if (volume == 1) {
			icon_volume = Resources.Load ("img/icon_vol_on", typeof(Texture2D)) as Texture2D;
		}
		else {
			icon_volume = Resources.Load ("img/icon_vol_off", typeof(Texture2D)) as Texture2D;
		}
	}

	public static void GameFirst () {
		// Uses Data.prefix unchanged, so "_es" loads its own file here.
		game_desc = Resources.Load ("img/game_desc" + Data.prefix, typeof(Texture2D)) as Texture2D;
	}

	//■アルパカ==========================================■

	public static int GetSeIndex (int level) {
		// Normal alpakas get eight slots per type, and rare ones start at slot 16. For example,
		// type 1 at level 3 gives 1*8+3 = 11, and rare_level 2 gives 18. The level argument is
		// ignored when Data.rare is non-zero.
		if (Data.rare == 0) {
			return Data.alpaka_type * 8 + level;
		}
		else {
			return 16 + Data.rare_level;
		}
	}

	public static void StartAlpaka (int level) {
		// Dispatches on Data.rare: normal alpakas use the type and level, while rare ones use only
		// Data.rare_level and ignore level.
		if (Data.rare == 0) {
			StartAlpakaNormal (Data.alpaka_type, level);
		}
		else {
			StartAlpakaRare (Data.rare_level);
		}
	}

	public static void StartAlpakaNormal (int type, int level) {
		// Releases the previous alpaka's sprites first, so only one set is held at a time.
		StopAlpaka ();
		int i = level + 1;

		string fore;
		// Level 0 shares one folder for both types. Otherwise the folder name combines type and
		// stage. For example, type 1 at level 2 gives i=3 and "img/a_alpaka_2_3/alpaka_3".
		if (level == 0) {
			fore = "img/a_alpaka_1/alpaka_" + i;
		}
		else {
			fore = "img/a_alpaka_" + (type + 1) + "_" + i + "/alpaka_" + i;
		}
		alpaka_stay_1 = Resources.Load (fore + "_stay_1", typeof(Sprite)) as Sprite;
		alpaka_stay_2 = Resources.Load (fore + "_stay_2", typeof(Sprite)) as Sprite;
		alpaka_attack_1 = Resources.Load (fore + "_attack_1", typeof(Sprite)) as Sprite;
		alpaka_attack_2 = Resources.Load (fore + "_attack_2", typeof(Sprite)) as Sprite;
		alpaka_damage = Resources.Load (fore + "_damage", typeof(Sprite)) as Sprite;
		alpaka_mix = Resources.Load (fore + "_mix", typeof(Sprite)) as Sprite;

		// Preloads the stay sprite of the following stage. For example, type 0 at level 2 reads
		// "img/a_alpaka_1_4/alpaka_4_stay_1". StopAlpaka does not clear this field.
		alpaka_next = Resources.Load ("img/a_alpaka_" + (type + 1) + "_" + (i + 1) + "/alpaka_" + (i + 1) + "_stay_1", typeof(Sprite)) as Sprite;

		// Level 0 borrows the food walk sprites loaded by Init instead of loading its own.
		if (level == 0) {
			alpaka_walk_1 = alpaka_food_walk_1;
			alpaka_walk_2 = alpaka_food_walk_2;
		}
		else {
			alpaka_walk_1 = Resources.Load (fore + "_walk_1", typeof(Sprite)) as Sprite;
			alpaka_walk_2 = Resources.Load (fore + "_walk_2", typeof(Sprite)) as Sprite;
		}

		// Resources.Load returns null for a missing asset, so stages without stay art fall back to
		// the walk frames.
		if (alpaka_stay_1 == null) {
			alpaka_stay_1 = alpaka_walk_1;
			alpaka_stay_2 = alpaka_walk_2;
		}

		// The slot comes from Data through GetSeIndex, not from the type parameter, so
		// Data.alpaka_type and Data.rare must already describe this alpaka.
		alpaka_walk_se = Resources.Load ("img/a_alpaka_se" + Data.prefix + "/" + alpaka_walk_se_name[GetSeIndex(level)], typeof(Sprite)) as Sprite;
		alpaka_attack_1_se = Resources.Load ("img/a_alpaka_se" + Data.prefix + "/" + alpaka_attack_1_se_name[GetSeIndex(level)], typeof(Sprite)) as Sprite;
		alpaka_attack_2_se = Resources.Load ("img/a_alpaka_se" + Data.prefix + "/" + alpaka_attack_2_se_name[GetSeIndex(level)], typeof(Sprite)) as Sprite;
		alpaka_mix_se = Resources.Load ("img/a_alpaka_se" + Data.prefix + "/" + alpaka_mix_se_name[GetSeIndex(level)], typeof(Sprite)) as Sprite;
	}

	public static Texture2D LoadAlpaka (string str) {
		// Loads with no type filter, so the cast yields null if the asset at the path is not a
		// Texture2D.
		return Resources.Load (str) as Texture2D;
	}

	public static void StartAlpakaRare (int level) {
		StopAlpaka ();
		int i = level + 1;

		// Rare folders are numbered from 1, so rare level 0 reads
		// "img/a_alpaka_rare_1/alpaka_rare_1_walk_1". Only one attack frame is loaded, into
		// alpaka_attack_1; alpaka_attack_2 and alpaka_damage keep the null set by StopAlpaka.
		alpaka_walk_1 = Resources.Load ("img/a_alpaka_rare_" + i + "/alpaka_rare_" + i + "_walk_1", typeof(Sprite)) as Sprite;
		alpaka_walk_2 = Resources.Load ("img/a_alpaka_rare_" + i + "/alpaka_rare_" + i + "_walk_2", typeof(Sprite)) as Sprite;
		alpaka_stay_1 = Resources.Load ("img/a_alpaka_rare_" + i + "/alpaka_rare_" + i + "_stay_1", typeof(Sprite)) as Sprite;
		alpaka_stay_2 = Resources.Load ("img/a_alpaka_rare_" + i + "/alpaka_rare_" + i + "_stay_2", typeof(Sprite)) as Sprite;
		alpaka_attack_1 = Resources.Load ("img/a_alpaka_rare_" + i + "/alpaka_rare_" + i + "_attack", typeof(Sprite)) as Sprite;
		alpaka_mix = Resources.Load ("img/a_alpaka_rare_" + i + "/alpaka_rare_" + i + "_mix", typeof(Sprite)) as Sprite;

		// GetSeIndex reads Data.rare_level here, not the level parameter. For example, rare_level
		// 1 gives slot 17.
		alpaka_walk_se = Resources.Load ("img/a_alpaka_se" + Data.prefix + "/" + alpaka_walk_se_name[GetSeIndex(level)], typeof(Sprite)) as Sprite;
		alpaka_attack_1_se = Resources.Load ("img/a_alpaka_se" + Data.prefix + "/" + alpaka_attack_1_se_name[GetSeIndex(level)], typeof(Sprite)) as Sprite;
		alpaka_attack_2_se = Resources.Load ("img/a_alpaka_se" + Data.prefix + "/" + alpaka_attack_2_se_name[GetSeIndex(level)], typeof(Sprite)) as Sprite;
		alpaka_mix_se = Resources.Load ("img/a_alpaka_se" + Data.prefix + "/" + alpaka_mix_se_name[GetSeIndex(level)], typeof(Sprite)) as Sprite;
	}

	public static void LoadAnother () {
		// The escape walk frames come from the opposite type's stage-2 folder: type 0 loads from
		// a_alpaka_2_2, and any other type loads from a_alpaka_1_2.
		alpaka_another = Resources.Load ("img/a_alpaka_1/alpaka_trans", typeof(Sprite)) as Sprite;
		
		if (Data.alpaka_type == 0) {
			alpaka_escape_walk_1 = Resources.Load ("img/a_alpaka_2_2/alpaka_2_walk_1", typeof(Sprite)) as Sprite;
			alpaka_escape_walk_2 = Resources.Load ("img/a_alpaka_2_2/alpaka_2_walk_2", typeof(Sprite)) as Sprite;
		}
		else {
			alpaka_escape_walk_1 = Resources.Load ("img/a_alpaka_1_2/alpaka_2_walk_1", typeof(Sprite)) as Sprite;
			alpaka_escape_walk_2 = Resources.Load ("img/a_alpaka_1_2/alpaka_2_walk_2", typeof(Sprite)) as Sprite;
		}
	}

	public static void UnLoadAnother () {
		// All three fields are nulled before UnloadUnusedAssets so that the call can free these
		// sprites.
		alpaka_another = null;
		
		alpaka_escape_walk_1 = null;
		alpaka_escape_walk_2 = null;
		
		Resources.UnloadUnusedAssets ();
	}

	public static void StopAlpaka () {
		// Clears the per-alpaka frames and their four name sprites. alpaka_next, the food sprites
		// and alpaka_another stay loaded.
		alpaka_stay_1 = null;
		alpaka_stay_2 = null;
		alpaka_walk_1 = null;
		alpaka_walk_2 = null;
		alpaka_attack_1 = null;
		alpaka_attack_2 = null;
		alpaka_damage = null;
		alpaka_mix = null;

		alpaka_walk_se = null;
		alpaka_attack_1_se = null;
		alpaka_attack_2_se = null;
		alpaka_mix_se = null;

		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// The enemy is stage seven of the other type, matching the type swap in LoadAnother.
	/// </summary>
	public static void StartEnemyAlpaka () {
		// Releases any earlier enemy set before loading the new one.
		StopEnemyAlpaka ();

		string fore;
		if (Data.alpaka_type == 0) {
			fore = "img/a_alpaka_2_7/alpaka_7";
		}
		else {
			fore = "img/a_alpaka_1_7/alpaka_7";
		}
		
		alpaka_enemy_stay_1 = Resources.Load (fore + "_stay_1", typeof(Sprite)) as Sprite;
		alpaka_enemy_stay_2 = Resources.Load (fore + "_stay_2", typeof(Sprite)) as Sprite;
		alpaka_enemy_walk_1 = Resources.Load (fore + "_walk_1", typeof(Sprite)) as Sprite;
		alpaka_enemy_walk_2 = Resources.Load (fore + "_walk_2", typeof(Sprite)) as Sprite;
		alpaka_enemy_attack_1 = Resources.Load (fore + "_attack_1", typeof(Sprite)) as Sprite;
		alpaka_enemy_attack_2 = Resources.Load (fore + "_attack_2", typeof(Sprite)) as Sprite;
		alpaka_enemy_damage = Resources.Load (fore + "_damage", typeof(Sprite)) as Sprite;
		alpaka_enemy_down = Resources.Load (fore + "_down", typeof(Sprite)) as Sprite;
		
		// Same fallback as the player alpaka: an enemy without stay art shows its walk frames
		// while standing.
		if (alpaka_enemy_stay_1 == null) {
			alpaka_enemy_stay_1 = alpaka_enemy_walk_1;
			alpaka_enemy_stay_2 = alpaka_enemy_walk_2;
		}
	}

	public static void StopEnemyAlpaka () {
		alpaka_enemy_stay_1 = null;
		alpaka_enemy_stay_2 = null;
		alpaka_enemy_walk_1 = null;
		alpaka_enemy_walk_2 = null;
		alpaka_enemy_attack_1 = null;
		alpaka_enemy_attack_2 = null;
		alpaka_enemy_damage = null;
		alpaka_enemy_down = null;
		
		Resources.UnloadUnusedAssets ();
	}

	//■図鑑==============================================■

	public static void StartBook () {
		// Loads the book frame textures from the language folder; the page-specific textures load
		// in ChangeBookPage.
		book_back = Resources.Load ("img/a_book" + Data.prefix + "/book_back", typeof(Texture2D)) as Texture2D;
		book_current = Resources.Load ("img/a_book" + Data.prefix + "/book_current", typeof(Texture2D)) as Texture2D;
		book_final = Resources.Load ("img/a_book" + Data.prefix + "/book_final", typeof(Texture2D)) as Texture2D;
		book_complete = Resources.Load ("img/a_book" + Data.prefix + "/book_complete", typeof(Texture2D)) as Texture2D;
		book_turn = Resources.Load ("img/a_book" + Data.prefix + "/book_turn", typeof(Texture2D)) as Texture2D;
		book_class_rare = Resources.Load ("img/a_book" + Data.prefix + "/book_rare_class", typeof(Texture2D)) as Texture2D;
		book_to = Resources.Load ("img/a_button" + Data.prefix + "/book_chg", typeof(Texture2D)) as Texture2D;
		// Starts the type button on whichever alpaka Data currently holds.
		ChangeBookType (Data.rare, Data.alpaka_type);
	}

	public static void ChangeBookType (int rare, int alpaka_type) {
		// Releases the previous type button before loading the next. Any non-zero rare loads
		// book_3, whatever alpaka_type is.
		book_type = null;
		Resources.UnloadUnusedAssets ();
		
		if (rare == 0) {
			if (alpaka_type == 0) {
				book_type = Resources.Load ("img/a_button" + Data.prefix + "/book_1", typeof(Texture2D)) as Texture2D;
			}
			else {
				book_type = Resources.Load ("img/a_button" + Data.prefix + "/book_2", typeof(Texture2D)) as Texture2D;
			}
		}
		else {
			book_type = Resources.Load ("img/a_button" + Data.prefix + "/book_3", typeof(Texture2D)) as Texture2D;
		}
	}

	public static void ChangeBookPage (int rare, int alpaka_type, int page) {
		// After the page is built, the type button is reloaded. ChangeBookPageNormal and
		// ChangeBookPageRare unload unused assets, so this reload follows those unloads.
		if (rare == 0) {
			ChangeBookPageNormal (alpaka_type, page);
		}
		else {
			ChangeBookPageRare (page);
		}
		ChangeBookType (rare, alpaka_type);
	}

	public static void ChangeBookPageNormal (int alpaka_type, int page) {
		// All four page fields are nulled before the unload so that the previous page's textures
		// can be freed.
		book_desc = null;
		book_desc_title = null;
		book_alpaka = null;
		book_class = null;
		Resources.UnloadUnusedAssets ();
		
		// The folder is built per type and language. For example, type 1 with prefix "_en" gives
		// "img/a_book_2_en". The page numbers are shifted by one, so page 2 reads book_desc_3.
		string fore = "img/a_book_" + (alpaka_type + 1) + Data.prefix;
		int i = page + 1;
		// Page 0 is shared by both types: its description comes from the type-1 folder, and its
		// picture is the food walk sprite.
		if (page == 0) {
			book_desc = Resources.Load ("img/a_book_1" + Data.prefix + "/book_desc_1", typeof(Texture2D)) as Texture2D;
		}
		else {
			book_desc = Resources.Load (fore + "/book_desc_" + i) as Texture2D;
		}
		book_desc_title = Resources.Load ("img/a_book" + Data.prefix + "/book_back_spec", typeof(Texture2D)) as Texture2D;
		
		if (page == 0) {
			book_alpaka = GetTexture ("img/a_alpaka_1/alpaka_1_walk_1");
		}
		else if (alpaka_type == 0) {
			// The page for the alpaka currently being raised reuses its loaded sprite rather than
			// reloading it. This relies on StartAlpaka having run for Data's current type and
			// level. Rare alpakas are excluded because they load rare sprites.
			if (alpaka_type == Data.alpaka_type && page == Data.level && Data.rare != 1) {
				// For type 0, pages 4 and 5 show the stay frame and the other pages show the walk
				// frame.
				if (page == 4 || page == 5) {
					book_alpaka = alpaka_stay_1.texture;
				}
				else {
					book_alpaka = alpaka_walk_1.texture;
				}
			}
			else {
				if (page == 4 || page == 5) {
					book_alpaka = GetTexture ("img/a_alpaka_1_" + i + "/alpaka_" + i + "_stay_1");
				}
				else {
					book_alpaka = GetTexture ("img/a_alpaka_1_" + i + "/alpaka_" + i + "_walk_1");
				}
			}
		}
		else if (alpaka_type == 1) {
			if (alpaka_type == Data.alpaka_type && page == Data.level && Data.rare != 1) {
				// For type 1, pages 3 through 7 show the stay frame.
				if (page == 3 || page == 4 || page == 5 || page == 6 || page == 7) {
					book_alpaka = alpaka_stay_1.texture;
				}
				else {
					book_alpaka = alpaka_walk_1.texture;
				}
			}
			else {
				if (page == 3 || page == 4 || page == 5 || page == 6 || page == 7) {
					book_alpaka = GetTexture ("img/a_alpaka_2_" + i + "/alpaka_" + i + "_stay_1");
				}
				else {
					book_alpaka = GetTexture ("img/a_alpaka_2_" + i + "/alpaka_" + i + "_walk_1");
				}
			}
		}

		// The class badge number comes from Data.LEVEL_CLASS by type and page. For example,
		// LEVEL_CLASS[1,3] = n loads "img/a_book/class_n".
		book_class = Resources.Load ("img/a_book/class_" + Data.LEVEL_CLASS[alpaka_type, page], typeof(Texture2D)) as Texture2D;
	}

	public static void ChangeBookPageRare (int page) {
		book_desc = null;
		book_desc_title = null;
		book_alpaka = null;
		book_class = null;
		Resources.UnloadUnusedAssets ();

		int i = page + 1;

		string fore_cond = "";
		// An enabled rare page shows the spec title and its own description. Otherwise it shows
		// the condition title, and "_cond" is added to the description name.
		if (Data.rare_enabled[page] == 1) {
			book_desc_title = Resources.Load ("img/a_book" + Data.prefix + "/book_back_spec", typeof(Texture2D)) as Texture2D;
		}
		else {
			book_desc_title = Resources.Load ("img/a_book" + Data.prefix + "/book_back_cond", typeof(Texture2D)) as Texture2D;
			fore_cond = "_cond";
		}

		if (fore_cond == "") {
			// Writes the page index to the Unity console.
			Debug.Log (page);
			if (page == 0) {
				// The four rare pages alternate folders: pages 0 and 2 come from a_book_1, and
				// pages 1 and 3 from a_book_2. Pages 2 and 3 use desc_rare_2. For example, page 3
				// gives "img/a_book_2<prefix>/book_desc_rare_2".
				book_desc = Resources.Load ("img/a_book_1" + Data.prefix + "/book_desc_rare_1", typeof(Texture2D)) as Texture2D;
			}
			else if (page == 1) {
				book_desc = Resources.Load ("img/a_book_2" + Data.prefix + "/book_desc_rare_1", typeof(Texture2D)) as Texture2D;
			}
			else if (page == 2) {
				book_desc = Resources.Load ("img/a_book_1" + Data.prefix + "/book_desc_rare_2", typeof(Texture2D)) as Texture2D;
			}
			else if (page == 3) {
				book_desc = Resources.Load ("img/a_book_2" + Data.prefix + "/book_desc_rare_2", typeof(Texture2D)) as Texture2D;
			}
		}
		else {
			// Locked pages use only desc_rare_1_cond, from a_book_1 for pages 0 and 2 and from
			// a_book_2 for any other page.
			if (page == 0 || page == 2) {
				book_desc = Resources.Load ("img/a_book_1" + Data.prefix + "/book_desc_rare_1" + fore_cond, typeof(Texture2D)) as Texture2D;
			}
			else {
				book_desc = Resources.Load ("img/a_book_2" + Data.prefix + "/book_desc_rare_1" + fore_cond, typeof(Texture2D)) as Texture2D;
			}
		}

		// When the page shows the rare alpaka currently loaded, its sprite from StartAlpakaRare is
		// reused. Page 0 shows the walk frame, and other pages show the stay frame.
		if (Data.rare == 1 && page == Data.rare_level) {
			if (page == 0) {
				book_alpaka = alpaka_walk_1.texture;
			}
			else {
				book_alpaka = alpaka_stay_1.texture;
			}
		}
		else {
			if (page == 0) {
				// Builds the path from page+1, as StartAlpakaRare does. For example, page 1 reads
				// "img/a_alpaka_rare_2/alpaka_rare_2_stay_1".
				book_alpaka = GetTexture ("img/a_alpaka_rare_" + i + "/alpaka_rare_" + i + "_walk_1");
			}
			else {
				book_alpaka = GetTexture ("img/a_alpaka_rare_" + i + "/alpaka_rare_" + i + "_stay_1");
			}
		}
		 
		// The class badge comes from Data.LEVEL_CLASS_RARE, indexed by page alone.
		book_class = Resources.Load ("img/a_book/class_" + Data.LEVEL_CLASS_RARE[page], typeof(Texture2D)) as Texture2D;
	}
	
	public static void StopBook () {
		// Clears every book texture except book_type, which keeps the last type button.
		book_back = null;
		book_desc = null;
		book_desc_title = null;
		book_current = null;
		book_alpaka = null;
		book_class = null;
		book_class_rare = null;
		book_final = null;
		book_complete = null;
		book_turn = null;
		book_to = null;
		
		Resources.UnloadUnusedAssets ();
	}

	//■戦闘============================================■
	
	public static void StartEnemyFight () {
		// The power and enemy gauges are needed only during a fight; StopEnemyFight releases them.
		power_str = Resources.Load ("img/a_gauge/power_str", typeof(Texture2D)) as Texture2D;
		power_gauge_front = Resources.Load ("img/a_gauge/power_gauge_front", typeof(Texture2D)) as Texture2D;
		power_gauge_max = Resources.Load ("img/a_gauge/power_gauge_max", typeof(Texture2D)) as Texture2D;
		enemy_str = Resources.Load ("img/a_gauge/enemy_str", typeof(Texture2D)) as Texture2D;
		enemy_gauge_front = Resources.Load ("img/a_gauge/enemy_gauge_front", typeof(Texture2D)) as Texture2D;
		enemy_gauge_max = Resources.Load ("img/a_gauge/enemy_gauge_max", typeof(Texture2D)) as Texture2D;
	}

	public static void StopEnemyFight () {
		power_str = null;
		power_gauge_front = null;
		power_gauge_max = null;
		enemy_str = null;
		enemy_gauge_front = null;
		enemy_gauge_max = null;
		
		Resources.UnloadUnusedAssets ();
	}

	//■Query===========================================■

	public static void StartFirstQuery () {
		// Only one query texture is held at a time, so each variant releases the previous one
		// first.
		StopQuery ();
		query = Resources.Load ("img/a_query" + Data.prefix + "/query_first", typeof(Texture2D)) as Texture2D;
	}

	public static void StartLastQuery () {
		StopQuery ();
		query = Resources.Load ("img/a_query" + Data.prefix + "/query_last", typeof(Texture2D)) as Texture2D;
	}

	public static void StartRetryQuery () {
		StopQuery ();
		query = Resources.Load ("img/a_query" + Data.prefix + "/query_retry", typeof(Texture2D)) as Texture2D;
	}

	public static void StopQuery () {
		query = null;
		Resources.UnloadUnusedAssets ();
	}

	//■Ending===========================================■

	public static void StartEndingDesc (int ending_type) {
		// ending_type is zero-based, while the file names start at 1. For example, type 2 gives
		// ending_desc_3.
		StopEnding ();
		int i = ending_type + 1;
		ending = Resources.Load ("img/a_ending" + Data.prefix + "/ending_desc_" + i, typeof(Texture2D)) as Texture2D;
	}

	public static void StartEndingImg (int alpaka_type, int page) {
		StopEnding ();
		string fore;
		if (alpaka_type == 0) {
			fore = "_A_";
		}
		else {
			fore = "_B_";
		}
		// Type 0 uses "_A_" and any other type uses "_B_". For example, type 1 with page 0 loads
		// "img/a_ending/alpaka_B_end_1".
		ending = Resources.Load ("img/a_ending/alpaka" + fore + "end_" + (page + 1), typeof(Texture2D)) as Texture2D;
	}

	public static void StartEndingStr (int page) {
		StopEnding ();
		if (page == 1) {
			// Page 1 loads ending_3 only when all four ending_enabled flags equal 1, and otherwise
			// ending_2. Every other page loads ending_1.
			if (Data.ending_enabled [0] == 1 && Data.ending_enabled [1] == 1 && Data.ending_enabled [2] == 1 && Data.ending_enabled [3] == 1) {
				ending = Resources.Load ("img/a_ending" + Data.prefix + "/ending_3", typeof(Texture2D)) as Texture2D;
			}
			else {
				ending = Resources.Load ("img/a_ending" + Data.prefix + "/ending_2", typeof(Texture2D)) as Texture2D;
			}
		}
		else {
			ending = Resources.Load ("img/a_ending" + Data.prefix + "/ending_1", typeof(Texture2D)) as Texture2D;
		}
	}

	public static void StartEndingEmilyStr () {
		StopEnding ();
		// Shares the single ending field, so it replaces whichever ending texture was shown.
		ending = Resources.Load ("img/a_ending" + Data.prefix + "/ending_4", typeof(Texture2D)) as Texture2D;
	}

	public static void StopEnding () {
		ending = null;
		Resources.UnloadUnusedAssets ();
	}

	private static Texture2D GetTexture (string path) {
		// Loads the asset as a Sprite and returns the texture the sprite draws from.
		return (Resources.Load (path, typeof(Sprite)) as Sprite).texture;
	}
}
