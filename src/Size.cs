using UnityEngine;

public class Size
{
	private static float SAMPLE_WIDTH = 640f; // サンプル横幅
	private static float SAMPLE_HEIGHT = 960f; // サンプル縦幅
	/// <summary>
	/// 640/960, the portrait reference aspect.
	/// </summary>
	private static float SAMPLE_RATIO = 0.6666f;
	private enum RATIO_TYPE
	{
		WIDTH,
		HEIGHT,
	}
	private static RATIO_TYPE ratio_type;

	public float w; // 横幅
	public float h; // 縦幅
	public float wh; // 横幅の半分
	public float hh; // 縦幅の半分

	public Size(float w, float h)
	{
		this.w = w;
		this.h = h;

		this.wh = w / 2;
		this.hh = h / 2;

		// The screen's ratio (short side to long side), not this size's, picks the scaling of later
		// GetRect calls: height-based on a screen wider than 640x960, width-based otherwise.
		float g_ratio = Screen.width < Screen.height ? (float)Screen.width / Screen.height : (float)Screen.height / Screen.width;
		if(g_ratio > SAMPLE_RATIO) ratio_type = RATIO_TYPE.HEIGHT;
		else ratio_type = RATIO_TYPE.WIDTH;
	}

	/// <summary>
	/// Converts a size designed for the 640x960 reference to screen pixels and keeps its aspect
	/// ratio.
	/// </summary>
	public static Size GetRect(float rw, float rh)
	{
		if(ratio_type == RATIO_TYPE.WIDTH) return GetRectByWidth(rw, rh);
		else return GetRectByHeight(rw, rh);
	}

	// 横幅サンプルそのままのサイズを得る．
	public static Size GetRectByWidth(float rw, float rh)
	{
		// サンプルとの比率
		float sample_ratio = (rw / SAMPLE_WIDTH);

		// 現在の端末で表示するサイズを計算
		float ratio = rh / rw;

		float w;
		float h;

		// In landscape, the short side is Screen.height, so it stands in for the portrait width.
		if(Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		{
			w = Screen.width * sample_ratio;
		}
		else
		{
			w = Screen.height * sample_ratio;
		}

		// For example, rw 320 and rh 160 on a 1080-wide portrait screen give w 540 and h 270.
		h = w * ratio;

		return new Size(w, h);
	}

	// 縦幅サンプルそのままのサイズを得る．
	public static Size GetRectByHeight(float rw, float rh)
	{
		// サンプルとの比率
		float sample_ratio = (rh / SAMPLE_HEIGHT);

		// 現在の端末で表示するサイズを計算
		float ratio = rw / rh;

		float w;
		float h;

		// In landscape, the long side is Screen.width, so it stands in for the portrait height.
		if(Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		{
			h = Screen.height * sample_ratio;
		}
		else
		{
			h = Screen.width * sample_ratio;
		}

		w = h * ratio;

		return new Size(w, h);
	}

}
