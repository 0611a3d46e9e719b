/*
 * Two immediate-mode GUI widgets that animate toward a target value over repeated Draw calls: a
 * bar gauge and a row of digit textures. Callers set a target with SetNextValue or SetNumber, then
 * call Draw once per GUI pass. Each Draw call moves the shown value one step and, unless calc_only
 * is true, draws textures with GUI.DrawTexture, skipping any null texture.
 */
using UnityEngine;

public class GuiUtilsGauge
{
	private float GAUGE_MAX;

	public Rect rect;
	public Rect rect_gauge;
	public Rect rect_gauge_l;

	public Texture2D t_gauge;
	public Texture2D t_gauge_l;
	public Texture2D t_gauge_back;
	public Texture2D t_gauge_front;

	public Texture2D t_100_gauge;

	private float current;
	private float next_gauge;

	private int count;

	private float LIMIT_WIDTH;
	private float UPDOWN;
	private float limit;
	private float WIDTH;

	public GuiUtilsGauge(float left, float top, float width, float height, float per, float max)
	{
		rect = new Rect(left, top, width, height);

		WIDTH = width;
		// Pixels the bar moves per Draw step, one unit of max across the full width; e.g. width
		// 200 and max 100 give 2.
		UPDOWN = WIDTH / max;

		// The fill spans only the right 90% of the frame, because the left 10% holds the cap drawn
		// from rect_gauge_l.
		LIMIT_WIDTH = width * 0.9f;

		rect_gauge = new Rect(left + width * 0.1f, top, width * 0.9f * per, height);
		rect_gauge_l = new Rect(left, top, width * 0.1f, height);

		GAUGE_MAX = max;
		current = max * per; // 初期ゲージ量
		next_gauge = current; // 更新後ゲージ量
	}

	public void SetTextures(Texture2D f, Texture2D b, Texture2D l, Texture2D t, Texture2D max)
	{
		t_gauge_front = f;
		t_gauge_back = b;
		t_gauge_l = l;
		t_gauge = t;
		t_100_gauge = max;
	}

	public void GaugeInit()
	{
		current = 0;
		rect_gauge.width = 0;
	}

	/// <summary>
	/// With fix, the bar width is moved most of the way toward the new value and current jumps
	/// straight to it. Without fix, only the target changes, and Draw animates toward it.
	/// </summary>
	public void SetNextValue(float next, bool fix = false)
	{
		float diff;

		if(current > next)
		{
			diff = current - next;
			if(fix == true)
			{
				rect_gauge.width -= UPDOWN * (diff - 1);
			}
		}
		else if(current < next)
		{
			diff = next - current;
			if(fix == true)
			{
				rect_gauge.width += UPDOWN * (diff - 1);
			}
		}

		next_gauge = next;
		// Without fix, current drops by one here, and Draw then steps it one unit per call toward
		// next_gauge.
		if(current > 0)
		{
			current--;
		}

		if(fix == true)
		{
			current = next;
		}

		// Target fill width: LIMIT_WIDTH 180, next 50 and max 100 give 90, which Draw reaches in
		// UPDOWN-sized steps.
		limit = LIMIT_WIDTH * (next_gauge / GAUGE_MAX);
	}

	public void Draw(bool calc_only)
	{
		// At exactly max, only the full texture is drawn, and neither the bar width nor current is
		// stepped.
		if(current == GAUGE_MAX)
		{
			if(calc_only == false) DoDraw(rect, t_100_gauge);
		}
		else
		{
			if(calc_only == false) DoDraw(rect, t_gauge_back);

			if(rect_gauge.width < limit)
			{
				IncGauge();
			}
			else if(rect_gauge.width > limit)
			{
				DecGauge();
			}

			if(current < next_gauge) current++;
			else if(current > next_gauge) current--;

			// The left cap shows only while current is above zero, so an empty gauge draws no cap.
			if(current > 0 && calc_only == false)
			{
				DoDraw(rect_gauge_l, t_gauge_l);
			}

			if(calc_only == false)
			{
				// Order matters: back, cap and fill come first, and the front texture is drawn
				// last so it overlays them.
				DoDraw(rect_gauge, t_gauge);
				DoDraw(rect, t_gauge_front);
			}
		}
	}

	public void DoDraw(Rect rect, Texture2D texture)
	{
		if(texture != null) GUI.DrawTexture(rect, texture);
	}

	public void IncGauge()
	{
		// Clamping to limit keeps the bar from overshooting the target on the last step; DecGauge
		// does the same downward.
		if(rect_gauge.width + UPDOWN < limit)
		{
			rect_gauge = new Rect(rect_gauge.xMin, rect_gauge.yMin, rect_gauge.width + UPDOWN, rect_gauge.height);
		}
		else
		{
			rect_gauge = new Rect(rect_gauge.xMin, rect_gauge.yMin, limit, rect_gauge.height);
		}
	}

	public void DecGauge()
	{
		if(rect_gauge.width - UPDOWN > limit)
		{
			rect_gauge = new Rect(rect_gauge.xMin, rect_gauge.yMin, rect_gauge.width - UPDOWN, rect_gauge.height);
		}
		else
		{
			rect_gauge = new Rect(rect_gauge.xMin, rect_gauge.yMin, limit, rect_gauge.height);
		}
	}

}

public class GuiUtilsNum
{
	private int MAX;

	public Rect[] rect;

	private int current;
	private int next_number;

	private int DIGIT_COUNT; // 数値の桁数

	private bool max_enable;
	public Rect slash_rect;
	public Rect[] max_rect;

	private bool white;

	//Constructor
	public GuiUtilsNum(int digit, float left, float top, float width, float height, int max)
	{
		MAX = max;
		DIGIT_COUNT = digit;

		// rect[0] is the leftmost, most significant place, since Draw asks for digit DIGIT_COUNT -
		// n there.
		rect = new Rect[DIGIT_COUNT];
		for(int n = 0; n < DIGIT_COUNT; n++)
		{
			rect[n] = new Rect(left + width * n, top, width, height);
		}

		max_enable = false;
	}

	//Constructor
	public GuiUtilsNum(int digit, float left, float top, float width, float height, int max, float slash_width)
	{
		MAX = max;
		DIGIT_COUNT = digit;

		rect = new Rect[DIGIT_COUNT];
		for(int n = 0; n < DIGIT_COUNT; n++)
		{
			rect[n] = new Rect(left + width * n, top, width, height);
		}

		// The slash sits right after the value digits, and the max digits follow it at the same
		// digit width.
		slash_rect = new Rect(left + width * digit, top, slash_width, height);
		float sleft = slash_rect.xMin + slash_rect.width;
		max_rect = new Rect[DIGIT_COUNT];
		for(int n = 0; n < DIGIT_COUNT; n++)
		{
			max_rect[n] = new Rect(sleft + width * n, top, width, height);
		}

		max_enable = true;
	}

	public void WhiteEnable()
	{
		white = true;
	}

	public void SetNumber(int next, bool fix)
	{
		next_number = next;
		
		if(current > 0) current--;
	
		if(fix == true) current = next;
	}

	public void Draw(bool calc_only)
	{
		if(calc_only == false)
		{
			for(int n = 0; n < DIGIT_COUNT; n++)
			{
				DoDraw(rect[n], GetNumberTexture(current, DIGIT_COUNT - n));
			}

			if(max_enable == true)
			{
				DoDraw(slash_rect, Textures.slash);

				for(int n = 0; n < DIGIT_COUNT; n++)
				{
					DoDraw(max_rect[n], GetNumberTexture(MAX, DIGIT_COUNT - n));
				}
			}
		}

		// The shown number counts by one per call toward next_number, even when calc_only skips
		// drawing.
		if(current < next_number) current++;
		else if(current > next_number) current--;
	}

	public void DoDraw(Rect rect, Texture2D texture)
	{
		if(texture != null) GUI.DrawTexture(rect, texture);
	}

	/// <summary>
	/// Returns null for places above the number's magnitude, so leading zeros stay blank. With 4
	/// digits and 57, places 4 and 3 are null, place 2 gives 5 and place 1 gives 7. Places above 4
	/// are always null.
	/// </summary>
	public Texture2D GetNumberTexture(int number, int digit)
	{
		int index = -1;

		if(digit == 1) // 1桁
		{
			index = number % 10;
		}
		else if(digit == 2 && number >= 10) // 2桁
		{
			index = (number / 10) % 10;
		}
		else if(digit == 3 && number >= 100) // 3桁
		{
			index = (number / 100) % 10;
		}
		else if(digit == 4 && number >= 1000) // 4桁
		{
			index = (number / 1000) % 10;
		}

		if(index == -1) return null;
		else
		{
			if(white == true) return Textures.num_w[index];
			else return Textures.num[index];
		}
	}
}
