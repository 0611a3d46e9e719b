/*
 * Runs the main game screen. On start it rebuilds the gauges and creatures from the saved Data
 * state and starts the music. It then uses the level and creature type to unlock an ending, show
 * the final query, or bring in the enemy. Each frame, Update sends input to one open dialog
 * handler (review, giraffe or reward prompt), or else to the TouchEvent coroutine, which handles
 * icon clicks and creature taps. The flags TOUCH_RETRY, SHOW_FIRST_QUERY and SHOW_LAST_QUERY,
 * together with touch_count, control a yes/no query that OnGUI draws. Audio fades, background
 * dimming and screenshot sharing run as coroutines.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWorker;

public class GameMain : MonoBehaviour {

	/// <summary>
	/// Passed to WebMediator.Install; when true, Share also skips opening the share chooser.
	/// </summary>
	public bool debug_ads = false;

	/// <summary>
	/// Update handles input only while this is true. Opening the Book clears it, and Resume sets it
	/// again.
	/// </summary>
	public bool running;
	public AlpakaManager alpaka_manager;
	public Manager m;

	public AudioClip clip_attack;
	public AudioClip clip_mix;
	public GameObject bgm;

	public Book book;

	/// <summary>
	/// Set by Ending and cleared by EndingReturn, so the ending coroutine cannot start twice.
	/// </summary>
	public bool ENDING = false;
	public Ending ending;
	public bool ending_desc = false;

	/// <summary>
	/// Counts releases on the query yes/no buttons; an action fires when it reaches 2 and it is
	/// then reset to 0. Yes and no share the counter, so one release on no followed by one on yes
	/// also reaches 2.
	/// </summary>
	public int touch_count = 0;
	public bool TOUCH_RETRY = false;
	public bool SHOW_FIRST_QUERY = false;
	public bool SHOW_LAST_QUERY = false;
	/// <summary>
	/// True while ShowFirstQuery or ShowLastQuery is dimming the background; it blocks a second
	/// query from starting and blocks creature taps.
	/// </summary>
	public bool query_wait = false;

	public SpriteRenderer back;

	public AudioClip bgm_2;
	public bool no_mix = false;

	/// <summary>
	/// Makes Data.GameRetry run at most once before the application quits.
	/// </summary>
	public bool retry_touched = false;

	public bool review_desc = false;
	public int[] review_click_count = new int[3];

	public bool giraffe_desc = false;
	public bool giraffe_touched = false;

	/// <summary>
	/// True while Share runs, so the tweet button cannot start a second capture.
	/// </summary>
	private bool image_save = false;

	/// <summary>
	/// reward_icon_enabled shows the video reward icon; tapping it hands over to
	/// reward_prompt_enabled, which shows the prompt and routes input to TouchedRewardPrompt.
	/// </summary>
	public bool reward_icon_enabled = false;
	public bool reward_prompt_enabled = false;

	//---------------------------------------------------------
	void Start () {
		// If the saved state already has an active enemy, its textures are loaded before Resume
		// builds the gauges.
		if (Data.enemy_enable == 1) {
			Textures.StartEnemyAlpaka();
		}

		Resume (true);

		// first event
		if (PlayerPrefs.GetInt ("GAME_FIRST") == 0) {
			// Runs only on the first launch: GAME_FIRST reads 0 until this block writes 9999 and
			// saves it at once.
			Textures.GameFirst();
			GuiResources.game_desc.ShowDialog(12f);
			Data.SetInt(
				"GAME_FIRST",
				9999
				);
			PlayerPrefs.Save();
		}

		// ads
		WebMediator.Install(debug_ads);

		// Type 0 fades in the clip already on the bgm source; any other type switches to bgm_2
		// first.
		if (Data.alpaka_type == 0) {
			StartCoroutine (PlayBGM ());
		} else {
			ChangeBGM ();
		}

		// init : ending
		if (Data.level == 6) {
			// At level 6, if ending_enabled[0] or [1] is not yet 1, the ending matching the type
			// is unlocked. Otherwise, if the type's final flag is set (index 2 for type 0, 3 for
			// type 1), the last query appears when no ending is running and no enemy is active.
			// Failing both, the enemy appears if it still has hp.
			if (Data.alpaka_type == 0) {
				if (Data.ending_enabled [0] != 1 || Data.ending_enabled [1] != 1) {
					Data.EndingNow ();
					Data.EndingEnable (0);
				} else if (Data.ending_enabled [2] == 1) {
					if (Data.ending_now == 0 && Data.enemy_enable == 0) {
						StartCoroutine (ShowLastQuery ());
					}
				} else if (Data.ending_now == 0 && Data.enemy_enable == 0 && Data.enemy_hp != 0) {
					Data.EnemyEnable ();
					SetEnemyGauge ();
					alpaka_manager.enemy.Appear ();
				}
			} else if (Data.alpaka_type == 1) {
				if (Data.ending_enabled [0] != 1 || Data.ending_enabled [1] != 1) {
					Data.EndingNow ();
					Data.EndingEnable (1);
				} else if (Data.ending_enabled [3] == 1) {
					if (Data.ending_now == 0 && Data.enemy_enable == 0) {
						StartCoroutine (ShowLastQuery ());
					}
				} else if (Data.ending_now == 0 && Data.enemy_enable == 0 && Data.enemy_hp != 0) {
					Data.EnemyEnable ();
					SetEnemyGauge ();
					alpaka_manager.enemy.Appear ();
				}
			}
		} else if (Data.level == 7) {
			// Reaching level 7 marks an ending as running and unlocks final ending 2 (type 0) or 3
			// (type 1).
			if (Data.alpaka_type == 0) {
				Data.EndingNow ();
				Data.EndingEnable (2);
			} else if (Data.alpaka_type == 1) {
				Data.EndingNow ();
				Data.EndingEnable (3);
			}
		}
		// While an ending is running, no_mix is set.
		if(Data.ending_now == 1) {
			no_mix = true;
		}

		// background zoom
		if (Data.alpaka_type == 1) {
			// Type 1 zooms the camera out one unit per level above 4. For example, level 6 runs
			// i=4 and i=5, adding 2.
			for (int i = 4; i < Data.level; i++) {
				Camera.main.orthographicSize++;
			}
		}
	}

	/// <summary>
	/// first=true comes from Start and does the full setup; other calls only clear book and turn
	/// input back on.
	/// </summary>
	public void Resume (bool first) {
		if (first) {
			// Start
			GuiResources.StartMain ();

			// Gauge
			GuiResources.SetEnergyGauge (Data.exp, Data.GetNextExp ());
			GuiResources.energy_gauge.SetNextValue (Data.exp, false);
			GuiResources.energy_num.SetNumber (Data.exp, false);

			// An enemy restored from the save gets its gauges filled to the saved values and is
			// made to appear and run.
			if (Data.enemy_enable == 1) {
				SetEnemyGauge ();
				Debug.Log (Data.enemy_hp);
				GuiResources.enemy_gauge.SetNextValue (Data.enemy_hp, true);
				GuiResources.power_gauge.SetNextValue (Data.power, true);

				alpaka_manager.enemy.Appear ();
				alpaka_manager.enemy.Run ();
			}

			// Alpaka Start
			alpaka_manager.Run ();
			alpaka_manager.FoodAlpakaEnable (true);
		}

		// Clearing book lets OnGUI draw the icons again.
		book = null;
		running = true;
	}

	//---------------------------------------------------------
	void Update () {
		// Priority is review dialog, then giraffe dialog, then reward prompt, then general
		// touches. A new TouchEvent coroutine starts every frame and runs to its first yield
		// within that frame.
		if (running) {
			if (review_desc) {
				TouchedReviewInfo();
			} else if (giraffe_desc) {
				TouchedGiraffeInfo();
			} else if (reward_prompt_enabled) {
				TouchedRewardPrompt();
			} else {
				StartCoroutine (TouchEvent ());
			}
		}
	}

	//---------------------------------------------------------
	public void SetEnemyGauge () {
		// Loads the enemy textures, then builds the power and enemy gauges from the current values
		// and their maxima.
		Textures.StartEnemyAlpaka ();
		Textures.StartEnemyFight ();
		GuiResources.StartPowerGauge (Data.power, Data.POWER_MAX);
		GuiResources.power_gauge.SetNextValue (Data.power, false);
		GuiResources.StartEnemyGauge (Data.enemy_hp, Data.ENEMY_HP_MAX);
		GuiResources.enemy_gauge.SetNextValue (Data.enemy_hp, false);
	}

	//---------------------------------------------------------
	IEnumerator TouchEvent () {

		// While an ending is running, the input checks wait at least one frame and then read the
		// input state of that later frame.
		if (ENDING) {
			yield return new WaitForSeconds (0f);
		}

		// タッチイベント
		if (Input.GetMouseButtonUp (0)) {
			// GUI rects measure y from the top, but mousePosition measures it from the bottom, so
			// y is flipped.
			var pos = new Vector3 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);

			// メニュー画面に切り替える
			if (GuiResources.icon_status.rect.Contains (pos)) {
				// Input stops until running is set again (Resume does this). The Book prefab is
				// opened with this object passed in.
				running = false;
				PlayClick ();
				GameObject book_obj = Instantiate (Resources.Load ("prefab/Book")) as GameObject;
				book = book_obj.GetComponent<Book> ();
				book.Open (this);
				yield return new WaitForSeconds (0f);

				// リトライする
			} else if (GuiResources.icon_retry.rect.Contains (pos)) {
				// Retry works only while an ending is running, which is also the only time OnGUI
				// draws the retry icon.
				if (Data.ending_now == 1) {
					PlayClick ();
					Textures.StartRetryQuery ();
					GuiResources.StartQuery ();
					TOUCH_RETRY = true;
				}
				yield return new WaitForSeconds (0f);

				// ツイートを開く
			} else if (! image_save && GuiResources.tweet.rect.Contains (pos)) {
				PlayClick ();
				StartCoroutine (Share());
				yield return new WaitForSeconds (0f);

				// ボリューム
			} else if (GuiResources.icon_volume.rect.Contains (pos)) {
				PlayClick ();
				// If ChangeVolume returns true, the music stops; otherwise it fades back in.
				if (Data.ChangeVolume ()) {
					bgm.GetComponent<AudioSource> ().Stop ();
				} else {
					StartCoroutine (PlayBGM ());
				}
				yield return new WaitForSeconds(0f);

				// レビュー
			} else if (GuiResources.icon_review.rect.Contains (pos)) {
				if (CheckReview()) {
					PlayClick ();
					review_desc = true;
				}
				yield return new WaitForSeconds(0f);

				// ビデオ報酬
			} else if (GuiResources.reward_icon.rect.Contains (pos) && alpaka_manager.ChkVideoReward() && reward_icon_enabled) {
				PlayClick ();
				reward_prompt_enabled = true;
				reward_icon_enabled = false;
				yield return new WaitForSeconds(0f);

				// Giraffe
			} else if (GuiResources.icon_giraffe.rect.Contains (pos)) {
				PlayClick ();
				giraffe_desc = true;
				yield return new WaitForSeconds(0f);
			}

			// リトライ画面・導入画面・ラスト画面判定
			if (TOUCH_RETRY || SHOW_FIRST_QUERY || SHOW_LAST_QUERY) {
				if (GuiResources.query_yes.rect.Contains (pos)) {
					touch_count++;
					// For example, the first release on yes sets the count to 1 and does nothing;
					// the second sets it to 2 and fires.
					if (touch_count >= 2) {
						PlayClick ();

						// リトライを押したとき
						if (TOUCH_RETRY) {
							TOUCH_RETRY = false;
							touch_count = 0;
							Textures.StopQuery ();
							// Retry wipes the progress at most once, waits 0.5 s, then quits the
							// application.
							if (!retry_touched) {
								retry_touched = true;
								Data.GameRetry ();
							}
							yield return new WaitForSeconds (0.5f);
							Application.Quit ();


						// 導入画面を抜ける
						} else if (SHOW_FIRST_QUERY) {
							// Accepting the first query sets bgm_2 as the music clip, switches to
							// creature type 1, and refreshes the experience display.
							bgm.GetComponent<AudioSource> (). clip = bgm_2;
							Data.ChangeAlpaka(1);
							touch_count = 0;
							SHOW_FIRST_QUERY = false;
							Textures.StopQuery ();
							alpaka_manager.UpdateExp (true);


						// 最終画面切替
						} else if (SHOW_LAST_QUERY) {
							// Accepting the last query turns on the enemy and its gauges, and
							// LightUp reverses the dimming left by ShowLastQuery.
							touch_count = 0;
							SHOW_LAST_QUERY = false;
							Data.EnemyEnable();
							Textures.StopQuery();
							SetEnemyGauge ();
							StartCoroutine(LightUp());
							alpaka_manager.alpaka.enemy.Appear();
						}
					}
				} else if (GuiResources.query_no.rect.Contains (pos)) {
					// The first and last queries need two counted releases on no; the retry query
					// closes on a single release (see the else branch).
					if (SHOW_FIRST_QUERY || SHOW_LAST_QUERY) {
						touch_count++;

						// 導入画面を抜けるcancel
						if (touch_count >= 2) {
							PlayClick ();
							if (SHOW_FIRST_QUERY) {
								touch_count = 0;
								SHOW_FIRST_QUERY = false;
								Textures.StopQuery ();
								alpaka_manager.UpdateExp (true);

							// 最終画面切替
							} else if (SHOW_LAST_QUERY) {
								touch_count = 0;
								SHOW_LAST_QUERY = false;
								Textures.StopQuery();
								// Declining the last query starts the ending that matches the
								// creature type.
								if (Data.alpaka_type == 0) {
									Ending(0);
								} else {
									Ending(1);
								}
							}
						}
					} else {
						PlayClick ();
						touch_count = 0;
						TOUCH_RETRY = false;
						Textures.StopQuery ();
					}
				}
			}

		} else if (Input.GetMouseButtonDown (0) || Input.GetMouseButton (0)) {

			// Creature taps are ignored while a query is shown or about to be shown; holding
			// counts as well as pressing.
			if (! query_wait && ! TOUCH_RETRY && ! SHOW_FIRST_QUERY && ! SHOW_LAST_QUERY) {

				// アルパカに触れたとき
				GameObject obj = Utils.GetObject (Camera.main, 1);
				if (obj != null) {
					// Both the "alpaka" object and the "enemy" object (the latter only while the
					// enemy is active) go to TouchFoodAlpaka, and only below level 7.
					if (Data.level < 7) {
						if (Data.level != 7 || Data.alpaka_type != 1) {
							if (obj.name == "alpaka") {
								alpaka_manager.TouchFoodAlpaka (obj);
							} else if (obj.name == "enemy" && Data.enemy_enable == 1) {
								alpaka_manager.TouchFoodAlpaka (obj);
							}
						}
					}
				}
			}
		}
	}

	//---------------------------------------------------------
	void TouchedReviewInfo() {
		// Acts on press rather than release. Yes opens the store page chosen by Data.amazon and
		// the system language (Japanese, Spanish, Portuguese, or English for any other).
		if (Input.GetMouseButtonDown (0)) {
			var pos = new Vector3 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (GuiResources.review_yes.rect.Contains (pos)) {
				PlayClick ();
				review_desc = false;
				if (Data.amazon) {
					if (Application.systemLanguage == SystemLanguage.Japanese) {
						Application.OpenURL ("http://www.amazon.co.jp/gp/mas/dl/android?p=com.Renlevel.Alpaka2");
					} else {
						Application.OpenURL ("http://www.amazon.com/gp/mas/dl/android?p=com.Renlevel.Alpaka2");
					}
				} else {
					if (Application.systemLanguage == SystemLanguage.Japanese) {
						Application.OpenURL ("market://details?id=com.Renlevel.Alpaka2&hl=ja");
					} else if (Application.systemLanguage == SystemLanguage.Spanish){
						Application.OpenURL ("market://details?id=com.Renlevel.Alpaka2&hl=es");
					} else if (Application.systemLanguage == SystemLanguage.Portuguese){
						Application.OpenURL ("market://details?id=com.Renlevel.Alpaka2&hl=pt");
					} else {
						Application.OpenURL ("market://details?id=com.Renlevel.Alpaka2&hl=en");
					}
				}
				Debug.Log ("REVIEW");
			} else if (GuiResources.review_no.rect.Contains (pos)) {
				PlayClick ();
				review_desc = false;
			} else if (GuiResources.review_refuse.rect.Contains (pos)) {
				if (CheckReview ()) {
					PlayClick ();
					Data.RefuseReview();
					review_desc = false;
				}
			}
		}
	}

	/// <summary>
	/// The back area closes the dialog. Tapping the description opens the giraffe app's store page,
	/// using the same store and language choice, and then closes the dialog.
	/// </summary>
	void TouchedGiraffeInfo() {
		if (Input.GetMouseButtonDown (0)) {
			var pos = new Vector3 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (GuiResources.giraffe_info_back.rect.Contains (pos)) {
				giraffe_desc = false;
			} else if (GuiResources.giraffe_desc.rect.Contains (pos)) {
				if (Data.amazon) {
					if (Application.systemLanguage == SystemLanguage.Japanese) {
						Application.OpenURL ("http://www.amazon.co.jp/gp/mas/dl/android?p=com.Renlevel.Giraffe");
					} else {
						Application.OpenURL ("http://www.amazon.com/gp/mas/dl/android?p=com.Renlevel.Giraffe");
					}
				} else {
					if (Application.systemLanguage == SystemLanguage.Japanese) {
						Application.OpenURL ("market://details?id=com.Renlevel.Giraffe&hl=ja");
					} else if (Application.systemLanguage == SystemLanguage.Spanish){
						Application.OpenURL ("market://details?id=com.Renlevel.Giraffe&hl=es");
					} else if (Application.systemLanguage == SystemLanguage.Portuguese){
						Application.OpenURL ("market://details?id=com.Renlevel.Giraffe&hl=pt");
					} else {
						Application.OpenURL ("market://details?id=com.Renlevel.Giraffe&hl=en");
					}
				}
				giraffe_desc = false;
			}
		}
	}

	/// <summary>
	/// Yes plays the video only if the reward is still available. No clears check_reward and hands
	/// back to ShowVideoReward.
	/// </summary>
	public void TouchedRewardPrompt() {
		if (Input.GetMouseButtonUp (0)) {
			var pos = new Vector3 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (GuiResources.reward_yes.rect.Contains (pos) && alpaka_manager.ChkVideoReward ()) {
				reward_prompt_enabled = false;
				WebMediator.PlayVideo();
			} else if (GuiResources.reward_no.rect.Contains (pos)) {
				PlayClick ();
				reward_prompt_enabled = false;
				alpaka_manager.check_reward = false;
				alpaka_manager.ShowVideoReward();
			}
		}
	}

	//---------------------------------------------------------
	public void PlayAttack () {
		// Attack and mix share this object's AudioSource, so an attack cuts off the mix sound and
		// always restarts from the beginning.
		if (Data.volume_off == 0) {
			AudioSource audio = GetComponent <AudioSource> ();
			audio.Stop ();
			audio.clip = clip_attack;
			audio.Play ();
		}
	}
	public void PlayMix () {
		if (Data.volume_off == 0) {
			AudioSource audio = GetComponent <AudioSource> ();
			// A mix already loaded and playing is left alone, so repeated calls do not restart it.
			if (audio.clip == clip_mix) {
				if (! audio.isPlaying) {
					audio.Play ();
				}
			} else {
				audio.Stop ();
				audio.clip = clip_mix;
				audio.Play ();
			}
		}
	}

	//---------------------------------------------------------
	public void PlayClick () {
		if (Data.volume_off == 0) {
			// Clicks use the Manager's AudioSource, so they do not interrupt attack or mix sounds.
			m.GetComponent <AudioSource> ().Play ();
		}
	}

	//---------------------------------------------------------
	public IEnumerator PlayBGM () {
		// Fades in from 0.5 to 1.0 in steps of 0.1 every 0.1 s, about 0.5 s in total; it does
		// nothing at all when volume is off.
		if (Data.volume_off == 0) {
			AudioSource audio_source = bgm.GetComponent <AudioSource> ();
			audio_source.volume = 0.5f;
			audio_source.Play ();
			yield return new WaitForSeconds (0.1f);
			audio_source.volume = 0.6f;
			yield return new WaitForSeconds (0.1f);
			audio_source.volume = 0.7f;
			yield return new WaitForSeconds (0.1f);
			audio_source.volume = 0.8f;
			yield return new WaitForSeconds (0.1f);
			audio_source.volume = 0.9f;
			yield return new WaitForSeconds (0.1f);
			audio_source.volume = 1f;
		}
	}

	//---------------------------------------------------------
	public IEnumerator StopBGM () {
		// Fades out from 0.9 to 0.5, stops, then restores full volume. Unlike PlayBGM, it ignores
		// the volume setting.
		AudioSource audio_source = bgm.GetComponent <AudioSource> ();
		audio_source.volume = 0.9f;
		yield return new WaitForSeconds (0.1f);
		audio_source.volume = 0.8f;
		yield return new WaitForSeconds (0.1f);
		audio_source.volume = 0.7f;
		yield return new WaitForSeconds (0.1f);
		audio_source.volume = 0.6f;
		yield return new WaitForSeconds (0.1f);
		audio_source.volume = 0.5f;
		yield return new WaitForSeconds (0.1f);
		audio_source.Stop ();
		audio_source.volume = 1f;
	}

	//---------------------------------------------------------
	public void ChangeBGM () {
		AudioSource audio_source = bgm.GetComponent <AudioSource> ();
		audio_source.clip = bgm_2;
		StartCoroutine (PlayBGM ());
	}

	//---------------------------------------------------------
	public IEnumerator LightUp () {
		// After 1 s, brightens the background from 0.4 grey to full white in three steps of 0.1 s.
		yield return new WaitForSeconds (1f);
		back.color = new Color (0.4f, 0.4f, 0.4f, 1f);
		yield return new WaitForSeconds (0.1f);
		back.color = new Color (0.6f, 0.6f, 0.6f, 1f);
		yield return new WaitForSeconds (0.1f);
		back.color = new Color (0.8f, 0.8f, 0.8f, 1f);
		yield return new WaitForSeconds (0.1f);
		back.color = new Color (1f, 1f, 1f, 1f);
	}

	//---------------------------------------------------------
	public IEnumerator ShowFirstQuery () {
		// The query textures and GUI start at once, but SHOW_FIRST_QUERY is set only after about
		// 3.2 s (1 + 0.1 + 0.1 + 2). Until then, OnGUI does not draw the query and its buttons do
		// nothing.
		if (! query_wait) {
			Textures.StartFirstQuery ();
			GuiResources.StartQuery ();
			query_wait = true;

			yield return new WaitForSeconds (1f);
			back.color = new Color (0.8f, 0.8f, 0.8f, 1f);
			yield return new WaitForSeconds (0.1f);
			back.color = new Color (0.6f, 0.6f, 0.6f, 1f);
			yield return new WaitForSeconds (0.1f);
			back.color = new Color (0.4f, 0.4f, 0.4f, 1f);
			yield return new WaitForSeconds (2f);
			SHOW_FIRST_QUERY = true;
			query_wait = false;
		}
	}

	public IEnumerator ShowLastQuery () {
		// Same timing as ShowFirstQuery, but for the final-ending query.
		if (! query_wait) {
			Textures.StartLastQuery ();
			GuiResources.StartQuery ();
			query_wait = true;

			yield return new WaitForSeconds (1f);
			back.color = new Color (0.8f, 0.8f, 0.8f, 1f);
			yield return new WaitForSeconds (0.1f);
			back.color = new Color (0.6f, 0.6f, 0.6f, 1f);
			yield return new WaitForSeconds (0.1f);
			back.color = new Color (0.4f, 0.4f, 0.4f, 1f);
			yield return new WaitForSeconds (2f);
			SHOW_LAST_QUERY = true;
			query_wait = false;
		}
	}

	//---------------------------------------------------------
	public void EventFirst () {
	}

	//---------------------------------------------------------
	public void Ending (int ending_type) {
		// Marks the ending as running in Data and starts the ending sequence for the given type,
		// only once until EndingReturn.
		if (! ENDING) {
			Data.EndingNow ();
			ENDING = true;
			StartCoroutine (ending.EndingStart (ending_type));
		}
	}

	public void EndingReturn () {
		// Leaving the ending also sets no_mix.
		if (ENDING) {
			no_mix = true;
			ENDING = false;
		}
	}

	//---------------------------------------------------------
	public bool CheckReview () {
		// True when review_no is 0 and the player has played at least one turn or gone past level
		// 1. It controls the review icon, opening its dialog, and the refuse button.
		if (Data.review_no == 0) {
			if (Data.game_turn > 0 || Data.level > 1) {
				return true;
			}
		}
		return false;
	}

	//---------------------------------------------------------
	void OnGUI () {

		// Gauge, Label
		GuiResources.energy_str.Draw (Textures.energy_str);
		GuiResources.energy_gauge.Draw (false);
		GuiResources.energy_num.Draw (false);

		// Status, Tweet, Volume
		if (book == null) {
			GuiResources.icon_status.Draw (Textures.icon_status);
			GuiResources.tweet.Draw (Textures.tweet);
			GuiResources.icon_volume.Draw (Textures.icon_volume);
			// While a reward is available, the icon takes precedence over the prompt; with both
			// flags false, neither is drawn.
			if (alpaka_manager.ChkVideoReward ()) {
				if (reward_icon_enabled) {
					GuiResources.reward_icon.Draw (Textures.reward_icon);
				} else if (reward_prompt_enabled) {
					GuiResources.reward_prompt.Draw (Textures.reward_prompt);
				}
			}
			if (Data.ending_now == 1) {
				GuiResources.icon_retry.Draw (Textures.icon_retry);
			}
		}

		// Ending
		GuiResources.ending_per.DrawWithColor (new Color (1f, 1f, 1f, 1f), Textures.ending_per);
		GuiResources.ending_per_num.Draw (false);

		// Description
		GuiResources.game_desc.Draw (Textures.game_desc, Time.deltaTime);

		// Gauge : Enemy
		if (Data.enemy_enable == 1) {
			// The power gauge disappears once enemy hp reaches 0. The null checks skip drawing
			// until the labels exist.
			if (Data.enemy_hp > 0) {
				if (GuiResources.power_str != null) {
					GuiResources.power_str.Draw (Textures.power_str);
					GuiResources.power_gauge.Draw (false);
				}
			}
			if (GuiResources.enemy_str != null) {
				GuiResources.enemy_str.Draw (Textures.enemy_str);
				GuiResources.enemy_gauge.Draw (false);
			}
		}

		// Query
		if (TOUCH_RETRY || SHOW_FIRST_QUERY || SHOW_LAST_QUERY) {
			// The query box is drawn only once a query flag is set, so not during the dimming
			// delay.
			GuiResources.query.Draw (Textures.query);
		}

		// Review
		if (book == null) {
			if (CheckReview()) {
				GuiResources.icon_review.Draw (Textures.icon_review);
				if (review_desc) {
					GuiResources.review_desc.Draw (Textures.review_desc);
				}
			}
		}

		// Giraffe
		if (book == null) {
			GuiResources.icon_giraffe.Draw (Textures.icon_giraffe);
			if (giraffe_desc) {
				GuiResources.giraffe_desc.Draw (Textures.giraffe_desc);
			}
		}
	}

	//---------------------------------------------------------
	IEnumerator Share() {
		// Deletes the old screenshot and waits up to 5 s for it to disappear. It then captures a
		// new one and polls up to 5 s for a non-zero size. After that it opens the share chooser
		// with the tweet text, unless debug_ads is set.
		image_save = true;

		// init
		string file = "screenshot.png";
		string path = Application.persistentDataPath + "/" + file;
		File.Delete (path);
		yield return new WaitForEndOfFrame();

		// check delete file : timeout 5sec
		float time = 0f;
		// Time adds up frame deltas, so the 5 s limit is measured in game time. The loop exits
		// early once the file is gone.
		while (time < 5f) {
			yield return null;
			FileInfo fi = new FileInfo (path);
			if (fi == null || !fi.Exists) {
				Utils.Log("[SHARE] time=" + time + " : " + fi + " " + (fi != null ? "" + fi.Exists : "not Exist"));
				break;
			}
			time += Time.deltaTime;
		}
		if (time >= 5f) {
			Utils.Log ("[SHARE] Timeover Failed");
		} else {
			// save
			ScreenCapture.CaptureScreenshot (file);

			// check save file : timeout 5sec
			long filesize = 0;
			time = 0f;
			// After 5 s the share goes ahead whether or not the file has any size yet.
			while (filesize == 0 && time < 5f) {
				yield return null;
				FileInfo fi = new FileInfo (path);
				if (fi != null && fi.Exists) {
					filesize = fi.Length;
				}
				time += Time.deltaTime;
			}

			// share
			string tweet = Data.GetTweetStr();
			Utils.Log("[SHARE] : " + tweet);
			if (! debug_ads) {
				SocialWorker.CreateChooser (tweet, path, null);
			}
		}

		// Turns the tweet button back on.
		image_save = false;
	}
}
