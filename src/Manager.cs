/*
 * Prepares shared data and textures on Awake, checks keys each frame, and handles ad callbacks
 * that change GameMain's reward state. Awake runs Data.Init before overriding Data.amazon, then
 * Textures and GuiResources, and finally enters GAME_MAIN. The callbacks have no callers here; the
 * interstitial ones log that they come from native code.
 */
using UnityEngine;
using System.Collections;

public class Manager : MonoBehaviour
{
	public enum STATE
	{
		NONE,
		GAME_MAIN,
	}

	public STATE state;

	public GameMain game_main;

	/// <summary>
	/// All four interstitial callbacks clear this flag; only setInterstitialShowedFlag can set it
	/// to true.
	/// </summary>
	bool _interstitial_showed = false;

	// Use this for initialization
	void Awake()
	{
		// Prepare Data.
		Data.Init();
		Data.amazon = false;
		// Prepare Textures.
		Textures.Init();
		// Prepare Resources.
		GuiResources.Init();

		state = STATE.GAME_MAIN;
	}

	// Update
	void Update()
	{
		BackKey();
		SpaceKey();
	}

	// Show banner.
	IEnumerator ShowBanner()
	{
		// Delays the banner by two seconds after the consent change that starts this coroutine.
		yield return new WaitForSeconds(2.0f);

		WebMediator.ShowBanner();
	}

	// BackKey (Android only)
	void BackKey()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				// On Android, Escape is the back button; releasing it quits through WebMediator.
				WebMediator.Quit();
			}
		}
	}

	// Spacekey
	void SpaceKey()
	{
		if(Input.GetKeyUp(KeyCode.Space))
		{
			// A zero timeScale freezes time-scaled updates, and nothing in this class restores it.
			Time.timeScale = 0.0f;
		}
	}

	// CALLBACK: REWARD AD.
	///////////////////////////////////////////////////////////////////////
	private void videoAdLoaded()
	{
		Debug.Log("videoAdLoaded");

		// The reward icon is enabled only once a video has loaded; every failure and each finished
		// play turns it off again.
		game_main.reward_icon_enabled = true;
	}

	private void videoAdFailedToLoad()
	{
		Debug.Log("videoAdFailedToLoad");

		game_main.alpaka_manager.check_reward = false;
		game_main.reward_icon_enabled = false;
	}

	private void videoAdPlayed()
	{
		Debug.Log("videoAdPlayed");

		game_main.alpaka_manager.check_reward = false;
		game_main.reward_icon_enabled = false;

		// アパカ復活.
		game_main.alpaka_manager.RestoreAlpaca();

		// Writes PlayerPrefs to disk right after the restore.
		PlayerPrefs.Save();
	}

	private void videoAdFailedToPlay()
	{
		Debug.Log("videoAdFailedToPlay");

		game_main.alpaka_manager.check_reward = false;
		game_main.reward_icon_enabled = false;
	}

	// CALLBACK: INTERSTITIALS.
///////////////////////////////////////////////////////////////////////

	//広告をロードした時、呼ばれます。
	private void interstitialAdLoaded(string str)
	{
		Debug.Log("interstitialAdLoaded <Call From Native.>");
		_interstitial_showed = false;
	}

	//広告の読み込みに失敗した時、呼ばれます。
	private void interstitialAdFailedToLoad(string str)
	{
		Debug.Log("interstitialAdFailedToLoad <Call From Native.>");
		_interstitial_showed = false;
	}

	//広告を表示完了した時、呼ばれます。
	private void interstitialAdShowed(string str)
	{
		Debug.Log("interstitialAdShowed <Call From Native.>");
		_interstitial_showed = false;
	}

	//広告表示が失敗した時、呼ばれます。
	private void interstitialAdFailedToShow(string str)
	{
		Debug.Log("interstitialAdFailedToShow <Call From Native.>");
		_interstitial_showed = false;
	}

	private void setInterstitialShowedFlag(bool flags)
	{
		_interstitial_showed = flags;
	}

	public void changedConsentState()
	{
		Debug.Log("FARM: changedConsentState");

		StartCoroutine(ShowBanner());
	}
}
