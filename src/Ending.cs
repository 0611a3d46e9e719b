/*
 * Plays a timed ending sequence: a full-screen backdrop fades in, a series of foreground screens
 * each fade in, hold and fade out, then the backdrop fades out and control returns to the game.
 * EndingStart is the entry coroutine. It records the ending in Data, fades in the backdrop,
 * updates the completion percentage and then starts DoEnding, which steps through the screens. The
 * coroutines reach OnGUI only through shared fields: running switches drawing on and off,
 * ending_status picks the foreground layout, and color and back_color carry the alphas each yield
 * step sets. Endings 2 and 3 add a music handoff and an image slideshow, with PlayBGM and StopBGM
 * ramping this object's AudioSource volume.
 */
using System.Collections;
using UnityEngine;

public class Ending : MonoBehaviour
{
	/// <summary>
	/// Gates all drawing in OnGUI; set true in EndingStart once the backdrop starts fading in, and
	/// false at the very end of DoEnding.
	/// </summary>
	public bool running;

	/// <summary>
	/// Used to reach game_main, both to fade out the game's own music for endings 2 and 3 and to
	/// hand control back when the sequence finishes.
	/// </summary>
	public AlpakaManager am;

	// ending_status values.
	private const int ENDING_NONE = 0;

	private const int ENDING_DESC = 1;

	private const int ENDING_IMG = 2;

	private const int ENDING_STR = 3;

	/// <summary>
	/// Chooses which foreground layout OnGUI draws; ENDING_NONE draws the backdrop alone, as
	/// happens before DoEnding starts and during the final backdrop fade.
	/// </summary>
	public int ending_status;

	/// <summary>
	/// Endings 2 and 3 get the longer sequence (music change, four images and an extra string
	/// screen); every other value shows only the description and the closing string.
	/// </summary>
	public int ending_type;

	/// <summary>
	/// This is the foreground alpha. back_color is the backdrop's alpha: raised in EndingStart and
	/// lowered at the end of DoEnding.
	/// </summary>
	public Color color;

	public Color back_color;

	/// <summary>
	/// Seconds per alpha step, so a five-step fade as in DoEnding takes about 1 s (five waits of
	/// 0.2 s) and the four-wait backdrop fade about 0.8 s.
	/// </summary>
	private const float COLOR_TIME = 0.2f;

	private void Update()
	{
		if (running)
		{
		}
	}

	public IEnumerator EndingStart(int end_type)
	{
		ending_type = end_type;
		// The ending is recorded before the 6 s delay, so UpDateEndingPer later counts it toward
		// the percentage.
		Data.EndingEnable(ending_type);
		yield return new WaitForSeconds(6f);
		// Setting running here makes OnGUI start drawing the backdrop, at alpha 0.2 from the next
		// line onward.
		GuiResources.StartEnding();
		running = true;

		this.back_color = new Color(1f, 1f, 1f, 0.2f);
		yield return new WaitForSeconds(COLOR_TIME);

		this.back_color = new Color(1f, 1f, 1f, 0.4f);
		yield return new WaitForSeconds(COLOR_TIME);

		this.back_color = new Color(1f, 1f, 1f, 0.6f);
		yield return new WaitForSeconds(COLOR_TIME);

		this.back_color = new Color(1f, 1f, 1f, 0.8f);
		yield return new WaitForSeconds(COLOR_TIME);

		this.back_color = new Color(1f, 1f, 1f, 1f);

		// The backdrop holds fully opaque for 3 s before the percentage is refreshed and the
		// foreground screens begin.
		yield return new WaitForSeconds(3f);
		UpDateEndingPer();
		// DoEnding runs as its own coroutine, so EndingStart finishes here while the sequence
		// continues.
		StartCoroutine(DoEnding());
	}

	/// <summary>
	/// Turns the number of enabled endings into a percentage in steps of 25, so two entries equal
	/// to 1 give 50; any value other than 1 is not counted.
	/// </summary>
	private void UpDateEndingPer()
	{
		int ending_per = 0;
		for (int i = 0; i < Data.ENDING_MAX; i++)
		{
			if (Data.ending_enabled[i] == 1)
			{
				ending_per += 25;
			}
		}
		GuiResources.ending_per_num.SetNumber(ending_per, true);
	}

	/// <summary>
	/// Each screen follows the same pattern: pick the content through a Textures call, set
	/// ending_status, ramp color alpha 0.2 to 1 in COLOR_TIME steps, hold, ramp back to 0, then
	/// pause before the next screen.
	/// </summary>
	private IEnumerator DoEnding()
	{
		Textures.StartEndingDesc(ending_type);
		ending_status = ENDING_DESC;

		color = new Color(1f, 1f, 1f, 0.2f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0.4f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0.6f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0.8f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 1f);
		yield return new WaitForSeconds(COLOR_TIME);

		// The description stays fully visible for 15 s; for endings 2 and 3 the game's music
		// starts fading during the following fade-out.
		yield return new WaitForSeconds(15f);
		if (ending_type == 2 || ending_type == 3)
		{
			StartCoroutine(am.game_main.StopBGM());
		}

		color = new Color(1f, 1f, 1f, 0.8f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0.6f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0.4f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0.2f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0f);
		yield return new WaitForSeconds(COLOR_TIME);

		// A 2 s gap at alpha 0 separates the description from the next screen.
		yield return new WaitForSeconds(2f);

		if (ending_type == 2 || ending_type == 3)
		{
			// PlayBGM runs alongside this coroutine; the 2 s wait lets the music begin before the
			// first image appears.
			StartCoroutine(PlayBGM());
			yield return new WaitForSeconds(2f);
		}

		if (ending_type == 2 || ending_type == 3)
		{
			// Four images are shown in turn with index 0 to 3 for the current Data.alpaka_type,
			// each about 1 s in, 10 s hold, 1 s out and 3 s gap.
			Textures.StartEndingImg(Data.alpaka_type, 0);
			ending_status = ENDING_IMG;

			color = new Color(1f, 1f, 1f, 0.2f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.4f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.6f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.8f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 1f);
			yield return new WaitForSeconds(COLOR_TIME);

			yield return new WaitForSeconds(10f);

			color = new Color(1f, 1f, 1f, 0.8f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.6f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.4f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.2f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0f);
			yield return new WaitForSeconds(COLOR_TIME);

			yield return new WaitForSeconds(3f);

			Textures.StartEndingImg(Data.alpaka_type, 1);

			color = new Color(1f, 1f, 1f, 0.2f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.4f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.6f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.8f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 1f);
			yield return new WaitForSeconds(COLOR_TIME);

			yield return new WaitForSeconds(10f);

			color = new Color(1f, 1f, 1f, 0.8f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.6f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.4f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.2f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0f);
			yield return new WaitForSeconds(COLOR_TIME);

			yield return new WaitForSeconds(3f);

			Textures.StartEndingImg(Data.alpaka_type, 2);

			color = new Color(1f, 1f, 1f, 0.2f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.4f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.6f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.8f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 1f);
			yield return new WaitForSeconds(COLOR_TIME);

			yield return new WaitForSeconds(10f);

			color = new Color(1f, 1f, 1f, 0.8f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.6f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.4f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.2f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0f);
			yield return new WaitForSeconds(COLOR_TIME);

			yield return new WaitForSeconds(3f);

			Textures.StartEndingImg(Data.alpaka_type, 3);

			color = new Color(1f, 1f, 1f, 0.2f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.4f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.6f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.8f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 1f);
			yield return new WaitForSeconds(COLOR_TIME);

			yield return new WaitForSeconds(10f);

			color = new Color(1f, 1f, 1f, 0.8f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.6f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.4f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.2f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0f);
			yield return new WaitForSeconds(COLOR_TIME);

			yield return new WaitForSeconds(3f);

			// The first closing string screen, shown only for endings 2 and 3, holds for 5 s
			// rather than 10.
			Textures.StartEndingStr(0);
			ending_status = ENDING_STR;

			color = new Color(1f, 1f, 1f, 0.2f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.4f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.6f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.8f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 1f);
			yield return new WaitForSeconds(COLOR_TIME);

			yield return new WaitForSeconds(5f);

			color = new Color(1f, 1f, 1f, 0.8f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.6f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.4f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.2f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0f);
			yield return new WaitForSeconds(COLOR_TIME);

			yield return new WaitForSeconds(3f);
		}

		// This extra string screen appears only when Data.prefix is "_en", for any ending type.
		if (Data.prefix == "_en")
		{
			Textures.StartEndingEmilyStr();
			ending_status = ENDING_STR;

			color = new Color(1f, 1f, 1f, 0.2f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.4f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.6f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.8f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 1f);
			yield return new WaitForSeconds(COLOR_TIME);

			yield return new WaitForSeconds(5f);

			color = new Color(1f, 1f, 1f, 0.8f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.6f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.4f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0.2f);
			yield return new WaitForSeconds(COLOR_TIME);

			color = new Color(1f, 1f, 1f, 0f);
			yield return new WaitForSeconds(COLOR_TIME);

			yield return new WaitForSeconds(3f);
		}

		// Every ending type ends with string screen 1, using the same 5 s hold.
		Textures.StartEndingStr(1);
		ending_status = ENDING_STR;

		color = new Color(1f, 1f, 1f, 0.2f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0.4f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0.6f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0.8f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 1f);
		yield return new WaitForSeconds(COLOR_TIME);

		yield return new WaitForSeconds(5f);

		color = new Color(1f, 1f, 1f, 0.8f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0.6f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0.4f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0.2f);
		yield return new WaitForSeconds(COLOR_TIME);

		color = new Color(1f, 1f, 1f, 0f);
		yield return new WaitForSeconds(COLOR_TIME);

		yield return new WaitForSeconds(3f);

		// StopBGM is not awaited: the backdrop fade and EndingReturn happen about 2.8 s later,
		// while the roughly 8.6 s volume ramp keeps running.
		StartCoroutine(StopBGM());

		// Clearing the status hides the foreground so only the backdrop is drawn while it fades
		// out.
		ending_status = ENDING_NONE;
		yield return new WaitForSeconds(2f);

		this.back_color = new Color(1f, 1f, 1f, 0.8f);
		yield return new WaitForSeconds(COLOR_TIME);

		this.back_color = new Color(1f, 1f, 1f, 0.6f);
		yield return new WaitForSeconds(COLOR_TIME);

		this.back_color = new Color(1f, 1f, 1f, 0.4f);
		yield return new WaitForSeconds(COLOR_TIME);

		this.back_color = new Color(1f, 1f, 1f, 0.2f);
		yield return new WaitForSeconds(COLOR_TIME);

		this.back_color = new Color(1f, 1f, 1f, 0f);

		// running is cleared only after back_color reaches 0, so the backdrop never vanishes
		// abruptly before control returns.
		running = false;
		this.am.game_main.EndingReturn();
	}

	private IEnumerator PlayBGM()
	{
		// Music starts only when Data.volume_off is 0; otherwise this coroutine ends at once and
		// the slideshow runs in silence.
		if (Data.volume_off == 0)
		{
			AudioSource audio_source = GetComponent<AudioSource>();
			// Volume rises from 0.5 to 1 in 0.1 steps every 0.1 s, so full volume is reached about
			// 0.5 s after Play.
			audio_source.volume = 0.5f;
			audio_source.Play();
			yield return new WaitForSeconds(0.1f);
			audio_source.volume = 0.6f;
			yield return new WaitForSeconds(0.1f);
			audio_source.volume = 0.7f;
			yield return new WaitForSeconds(0.1f);
			audio_source.volume = 0.8f;
			yield return new WaitForSeconds(0.1f);
			audio_source.volume = 0.9f;
			yield return new WaitForSeconds(0.1f);
			audio_source.volume = 1f;
		}
	}

	/// <summary>
	/// Fades this object's AudioSource from 0.9 to 0.1 with waits that lengthen from 0.5 s to 1.5
	/// s, about 8.6 s in total, then stops it.
	/// </summary>
	private IEnumerator StopBGM()
	{
		AudioSource audio_source = GetComponent<AudioSource>();
		audio_source.volume = 0.9f;
		yield return new WaitForSeconds(0.5f);
		audio_source.volume = 0.8f;
		yield return new WaitForSeconds(0.5f);
		audio_source.volume = 0.7f;
		yield return new WaitForSeconds(0.5f);
		audio_source.volume = 0.6f;
		yield return new WaitForSeconds(0.8f);
		audio_source.volume = 0.5f;
		yield return new WaitForSeconds(0.8f);
		audio_source.volume = 0.4f;
		yield return new WaitForSeconds(1.3f);
		audio_source.volume = 0.3f;
		yield return new WaitForSeconds(1.3f);
		audio_source.volume = 0.2f;
		yield return new WaitForSeconds(1.4f);
		audio_source.volume = 0.1f;
		yield return new WaitForSeconds(1.5f);
		audio_source.Stop();
		// Volume is put back to 1 after stopping so the source is not left at 0.1 for its next
		// use.
		audio_source.volume = 1f;
	}

	/// <summary>
	/// Draws nothing unless running; otherwise the backdrop is drawn first with back_color, then at
	/// most one foreground layout chosen by ending_status with color.
	/// </summary>
	private void OnGUI()
	{
		if (running)
		{
			GuiResources.ending_back.DrawWithColor(this.back_color, Textures.ending_back);
			// All three foreground layouts draw Textures.ending and share one alpha, so only one
			// of them is visible at a time.
			if (ending_status == ENDING_DESC)
			{
				GuiResources.ending_desc.DrawWithColor(this.color, Textures.ending);
			}
			else if (ending_status == ENDING_IMG)
			{
				GuiResources.ending_img.DrawWithColor(this.color, Textures.ending);
			}
			else if (ending_status == ENDING_STR)
			{
				GuiResources.ending_str.DrawWithColor(this.color, Textures.ending);
			}
		}
	}
}
