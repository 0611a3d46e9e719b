/*
 * Wraps a Rect for Unity's immediate-mode GUI, whose draw calls work only inside OnGUI. GuiUtils
 * adds optional blink or click tinting that advances by one step per draw. GuiUtilsDialog shows a
 * texture for a set time while fading it in and out.
 */
using UnityEngine;

public class GuiUtils 
{
	public const int	GUI_NONE	= 0;
	public const int	GUI_BLINK	= 1;
	public const int	GUI_CLICK	= 2;


	private	int			running;
	private	float		count;
	private	Color		change_color;
	private	Rect		running_rect;
	public Rect			rect;
	private Rect		rect_ignore = new Rect(0,0,0,0);


	public GuiUtils(float left,float top,float width,float height)
	{
		rect = new Rect(left,top,width,height);

	}

	public void Start(int running){
		// Calling End first resets count, so the new effect starts from 0.
		End ();
		this.running = running;
	}

	/// <summary>
	/// Blink and Click change GUI.color. The colour is captured before and restored after drawing,
	/// so later GUI calls are unaffected.
	/// </summary>
	public void Draw(Texture2D texture){

		if(texture != null){
			Color before	= GUI.color;
			if (running == GUI_BLINK) {
				Blink ();
			} else if (running == GUI_CLICK) {
				Click ();
			}

			GUI.DrawTexture (rect, texture);
			GUI.color = before;
		}
	}

	/// <summary>
	/// The tint becomes the colour that Draw restores, and an active Blink or Click effect replaces
	/// it during the draw.
	/// </summary>
	public void DrawWithColor(Color color,Texture2D texture){
		Color before	= GUI.color;
		GUI.color = color;
		Draw (texture);
		GUI.color = before;
	}

	public void End(){
		//表示が点滅状態の場合止めてもともと表示されていたもの同じように表示させる

		running = GUI_NONE;
		count = 0;

	}

    // 点滅
    public void Blink()
    {
        // One cycle takes count from 0 to 2, which is 250 calls at 0.008 each. Alpha rises from 0
        // to 1, holds at 1 from 1 to 1.5, then falls back; for example, tc 1.75 gives 0.5.
        float tc = count % 2;
        if (tc < 1)
        {   //薄く
            change_color = new Color(1f, 1f, 1f, tc);
        }
        else if (tc < 1.5f)
        {   //濃く
            change_color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {   //薄く
            change_color = new Color(1f, 1f, 1f, (2f - tc) * 2f);
        }
        count += 0.008f;
		GUI.color = change_color;
	}

	public void Click(){
		// A grey tint whose alpha starts at 0.3 and rises 0.01 per draw, reaching 1 after 70
		// draws; it restarts only through Start or End.
		float _count   = count + 0.3f;
		change_color = new Color(0.8f, 0.8f, 0.8f, _count);
		count+=0.01f;
		GUI.color = change_color;
	}
}

public class GuiUtilsDialog 
{

	private	Rect		rect;
	private float		time;
	private bool		show;
	private float		time_limit;
	private float 		alpha;


	public GuiUtilsDialog(float left,float top,float width,float height)
	{
		rect = new Rect(left,top,width,height);
	}
	public void ShowDialog(float t_limit){
		time = 0;
		time_limit = t_limit;
		show = true;
		alpha = 0.1f;

	}


	public void Draw(Texture2D texture,float deltaTime){
		if(show){
			Color before = GUI.color;
			DoDraw (rect,texture);
			GUI.color = before;

			// Once the summed deltaTime reaches time_limit, the dialog hides and resets.
			time += deltaTime;
			if (time >= time_limit) {	//終了
				show = false;
				time = 0;
				time_limit = 0;
				alpha = 0.1f;
			}

		}
	}

	public void DoDraw(Rect rect,Texture2D texture){

		if(texture != null){
			// The fade moves per call, not per second: alpha rises 0.05 per draw until 20% of
			// time_limit, stays at 1 in the middle, and falls 0.02 per draw after 70%.
			if(time < time_limit * 0.2f){	//薄く
				alpha += 0.05f;
			}else if (time > time_limit * 0.7f) {
				alpha -= 0.02f;
			}else {
				alpha = 1;
			}
			GUI.color = new Color(1,1,1,alpha);
			GUI.DrawTexture (rect, texture);
		}
	}



}
