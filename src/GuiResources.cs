/*
 * Lays out the on-screen GUI elements as static GuiUtils, GuiUtilsNum, GuiUtilsGauge and
 * GuiUtilsDialog objects, working out each rectangle from the screen size and from the rectangles
 * of elements placed earlier. Init must run first, because it fills scr_w, scr_h, their centres,
 * ad and pad, which every layout method reads. The static size and n_size fields are scratch
 * values that each method overwrites before use. Several methods read rects built elsewhere:
 * SetEnergyGauge and StartEnemyGauge need StartMain's energy_str and ending_per, StartPowerGauge
 * needs energy_gauge, and ChangeBookPage needs StartBook's book_back.
 */
using UnityEngine;

public class GuiResources : MonoBehaviour
{

	static public GuiUtils 		energy_str;			//		エネルギー
	static public GuiUtilsGauge energy_gauge;
	static public GuiUtilsNum	energy_num;

	static public GuiUtils 		power_str;			//		いきよい
	static public GuiUtilsGauge power_gauge;
	static public GuiUtilsNum	power_num;

	static public GuiUtils 		enemy_str;			//		てきのしんりょく
	static public GuiUtilsGauge enemy_gauge;
	static public GuiUtilsNum	enemy_num;

	static public GuiUtils		icon_status;		//		ステータス
	static public GuiUtils		icon_volume;		//		音
	static public GuiUtils		icon_retry;			//		もどる
	static public GuiUtils		icon_review;		//		よる
	static public GuiUtils		icon_giraffe;		//		きりん説明
	static public GuiUtils		tweet;				//		ツイート
	static public GuiUtils		book_back;			//		ずかん背景
	static public GuiUtils		book_desc;			//		ずかん文章
	static public GuiUtils		book_desc_title;	//		ずかん文章 タイトル
	static public GuiUtils		book_alpaka;		//		ずかん アルパカ
	static public GuiUtils		book_current;		//		げんざいのレベル数字
	static public GuiUtils		book_b_prev;		//		ずかんボタン 前
	static public GuiUtils		book_b_back;		//		ずかんボタン 戻る
	static public GuiUtils		book_b_next;		//		ずかんボタン 次
	static public GuiUtils		book_b_type;		//		ずかん モード切替
	static public GuiUtilsNum	book_num_level;		//		ずかんひょう レベル
	static public GuiUtilsNum	book_num_h;			//		ずかんひょう 高さ　
	static public GuiUtilsNum	book_num_w;			//		ずかんひょう 幅
	static public GuiUtils		book_num_h_none;		//		ずかんひょう 高さ　無限大
	static public GuiUtils		book_num_w_none;		//		ずかんひょう 幅　　無限大
	static public GuiUtils		book_class_1;		//		ずかんひょう でるくるんレベル
	static public GuiUtils		book_class_2;		//		ずかんひょう レアアルパカレベル
	static public GuiUtils		book_class_rare;	//		ずかんひょう レアアルパカのクラス
	static public GuiUtils		book_class_none;	//		ずかんひょう でるくるん累乗
	static public GuiUtils		book_final;			//		ずかん ボスクリア
	static public GuiUtils		book_complete;		//		ずかん かんせいど
	static public GuiUtilsNum	book_comp_num;
	static public GuiUtils		book_turn;			//		ずかんひょう ターン数
	static public GuiUtilsNum	book_turn_num;
	static public GuiUtils		book_type;			//		ずかんひょう モード
	static public GuiUtils		book_rare_cond;		//		ずかんひょう レアアルパカの条件


	static public GuiUtilsDialog		game_desc;
	static public GuiUtils			help_desc;			//		あそびかた
	static public GuiUtils			help_next;			//		あそびかた 次
	static public GuiUtils			query;				//		ケータイ
	static public GuiUtils			query_yes;			//		ケータイ yes
	static public GuiUtils			query_no;			//		ケータイ no
	static public GuiUtils			ending_desc;		//		エンディング
	static public GuiUtils			ending_img;			//		エンディング
	static public GuiUtils			ending_str;			//		エンディング
	static public GuiUtils		ending_per;		//		エンディング
	static public GuiUtilsNum	ending_per_num;		//		エンディング　すうじ
	static public GuiUtils			ending_back;		//		エンディング かくにん
	static public GuiUtils			review_desc;		//		レビュー
	static public GuiUtils			review_yes;		//		レビュー yes
	static public GuiUtils			review_no;		//		レビュー no
	static public GuiUtils			review_refuse;		//		レビュー refuse
	static public GuiUtils			giraffe_desc;		//		きりん説明
	static public GuiUtils			giraffe_info_back;		//		きりん説明 戻る
	static public GuiUtils			reward_icon;		//		保存
	static public GuiUtils			reward_prompt;		//		保存
	static public GuiUtils			reward_yes;		//		保存 yes
	static public GuiUtils			reward_no;		//		保存 no



	/// <summary>
	/// Filled by Init; under any orientation other than ScreenOrientation.Portrait the reported
	/// width and height are swapped before being stored here.
	/// </summary>
	static public float scr_w;		//		端末の横長
	static public float scr_h;		//		端末の縦長
	static public float scr_wc;		//		端末の中心
	static public float scr_hc;
	/// <summary>
	/// ad is a band kept clear above the bottom edge: the bottom-row elements subtract it. pad is
	/// the spacing unit for gaps.
	/// </summary>
	static public float ad;			//		広告表示場所用
	static public float pad;		//		隙間生成用
	static public Size size;
	static public Size n_size;

	public GuiResources () {
		
	}

	/// <summary>
	/// Worked example: a 1920×1080 screen that is not in Portrait gives scr_w 1080 and scr_h 1920,
	/// so scr_wc 540, scr_hc 960, ad = 1920*0.1041 ≈ 199.9 and pad = 24.
	/// </summary>
	static public void Init(){

		//	端末の縦長と横長のサイズ設定
		if(Screen.orientation == ScreenOrientation.Portrait){
			scr_w = Screen.width;
			scr_h = Screen.height;
		}else {
			scr_w = Screen.height;
			scr_h = Screen.width;
		}

		scr_wc = scr_w / 2;
		scr_hc = scr_h / 2;

		ad = scr_h*0.1041f;
		pad = scr_h/80;

		// Screens that IsIPhoneX accepts get a further 100 added to the bottom band.
		if (IsIPhoneX()) {
			ad += 100;
		}
	}

	/// <summary>
	/// Returns true only for the iPhone player when height divided by width is above 2; for
	/// example, 2436/1125 ≈ 2.17 passes. Raw Screen values are used, so in landscape the ratio is
	/// below 1 and the result is false.
	/// </summary>
	static bool IsIPhoneX() {
		if (Application.platform == RuntimePlatform.IPhonePlayer &&
			(float)Screen.height / Screen.width > 2.0f) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Builds the main-screen layout: the top-left energy label, the top-right ending panel with
	/// its number, the bottom icon row, and the centred review, info and reward dialogs. Each block
	/// places its element relative to an earlier element's rect, so the blocks must keep their
	/// order.
	/// </summary>
	static public void StartMain(){

		size = Size.GetRectByWidth(37,18);
		// The top margin of the first row grows from pad to 4*pad on screens that IsIPhoneX
		// accepts.
		float _top = IsIPhoneX() ? pad*4: pad ;
		float _left = pad*2;
		energy_str 		= new GuiUtils (_left,_top,size.w,size.h);

		size 		= Size.GetRectByWidth(212,30);
		// Right-aligns ending_per one pad in from the right edge, on the same top line as
		// energy_str.
		_left 		= scr_w - size.w - pad;

		ending_per 		= new GuiUtils (_left,_top,size.w,size.h);

		size 		= Size.GetRectByWidth(15.3f,20.8f);

		// The number is inset inside ending_per, 15% down and 65% across.
		_top 		= ending_per.rect.yMin + ending_per.rect.height*0.15f;
		_left 		= ending_per.rect.xMin + ending_per.rect.width*0.65f;
		// Adds 25 for each Data.ending_enabled entry equal to 1; for example, three such entries
		// give 75. Any other value adds nothing.
		int _per  = 0;
		for(int i=0;i<Data.ENDING_MAX;i++){
			if(Data.ending_enabled[i]==1){
				_per+=25;
			}
		}

		ending_per_num		= new GuiUtilsNum (3,_left,_top,size.w,size.h,100);
		ending_per_num.WhiteEnable();
		ending_per_num.SetNumber(_per, true);


		// _h stays 0, so every bottom row below sits exactly ad above the bottom edge.
		float _h = 0;

		size = Size.GetRectByWidth(90,90);
		_top = scr_h - size.h - ad - _h;
		// icon_status's right edge touches the screen's right edge.
		_left = scr_w - size.w;
		icon_status = new GuiUtils(_left,_top,size.w,size.h);

		// size still holds the 90×90 result, so icon_retry has the same size and sits directly to
		// the left of icon_status with no gap.
		_left 		= icon_status.rect.xMin - size.w;
		icon_retry = new GuiUtils(_left,_top,size.w,size.h);
		// Starts the blink effect, which GuiUtils.Draw then applies on every draw.
		icon_retry.Start (GuiUtils.GUI_BLINK);

		size = Size.GetRectByWidth(82,68);

		_top = scr_h - size.h - ad - _h;
		_left = pad * 0.5f;
		tweet  = new GuiUtils(_left,_top,size.w,size.h);


		size = Size.GetRectByWidth(100,100);
		// reward_icon sits one pad above tweet, flush with the left edge of the screen.
		_top = tweet.rect.yMin - size.h - pad;
		_left = 0;
		reward_icon  = new GuiUtils(_left,_top,size.w,size.h);


		size = Size.GetRectByWidth(82,68);

		_top = scr_h - size.h - ad - _h;
		// tweet and icon_volume share the 82×68 size, so adding size.w puts icon_volume right
		// against tweet's right edge.
		_left = tweet.rect.xMin + size.w;
		icon_volume = new GuiUtils(_left,_top,size.w,size.h);


		size = Size.GetRectByWidth(330,119);

		_top 		= scr_hc;
		_left 		= scr_wc - size.w/2;
		game_desc		= new GuiUtilsDialog  (_left,_top,size.w,size.h);

		size 		= Size.GetRectByWidth(71.25f,83.25f);

		_top 		= scr_h - size.h - ad - _h;
		// icon_giraffe and then icon_review continue the row to the right, with half-pad gaps
		// between them.
		_left 		= icon_volume.rect.xMin + icon_volume.rect.width + pad*0.5f;
		icon_giraffe 	= new GuiUtils (_left,_top,size.w,size.h);


		size 		= Size.GetRectByWidth(58.5f,76.5f);

		_top 		= scr_h - size.h - ad - _h;
		_left 		= icon_giraffe.rect.xMin + icon_giraffe.rect.width + pad*0.5f;
		icon_review 	= new GuiUtils (_left,_top,size.w,size.h);


		size = Size.GetRectByWidth(330,119);
		_top 		= scr_hc;
		_left 		= scr_wc - size.w/2;
		game_desc		= new GuiUtilsDialog  (_left,_top,size.w,size.h);

		size 		= Size.GetRectByWidth(391f,246f);

		// review_desc is centred on the screen both ways.
		_top 		= scr_hc - size.h/2;
		_left 		= scr_wc - size.w/2;
		review_desc 	= new GuiUtils (_left,_top,size.w,size.h);

		// Three equal buttons, each 26.6% of the dialog's width and 44% of its height, starting
		// 45% down. For a dialog width of 400, w = 106.4. Yes spans centre−170.24 to centre−63.84,
		// no spans centre−53.2 to centre+53.2, and refuse spans centre+53.2 to centre+159.6. Yes
		// and no are 10.64 apart, while no and refuse touch.
		size.w 		= review_desc.rect.width*0.266f;
		size.h 		= review_desc.rect.height*0.44f;
		_top 		= review_desc.rect.yMin + review_desc.rect.height*0.45f;
		_left 		= review_desc.rect.xMin + review_desc.rect.width/2 - size.w*1.6f;
		review_yes 		= new GuiUtils (_left,_top,size.w,size.h);
		_left 		= review_desc.rect.xMin + review_desc.rect.width/2 - size.w*0.5f;
		review_no 		= new GuiUtils (_left,_top,size.w,size.h);
		_left 		= review_desc.rect.xMin + review_desc.rect.width/2 + size.w*0.5f;
		review_refuse 		= new GuiUtils (_left,_top,size.w,size.h);


		size 		= Size.GetRectByWidth(560f,299.6f);
		_top 		= scr_hc - size.h/2;
		_left 		= scr_wc - size.w/2;
		giraffe_desc 	= new GuiUtils (_left,_top,size.w,size.h);

		// A square button, 15% of giraffe_desc's width on each side, anchored at the dialog's
		// bottom-left corner.
		size.w 		= giraffe_desc.rect.width*0.15f;
		size.h 		= size.w;
		_top 		= giraffe_desc.rect.yMin + giraffe_desc.rect.height - size.h;
		_left 		= giraffe_desc.rect.xMin;

		giraffe_info_back = new GuiUtils (_left,_top,size.w,size.h);



		size 		= Size.GetRectByWidth(568,480);
		_top 		= scr_hc - size.h/2;
		_left 		= scr_wc - size.w/2;
		reward_prompt 	= new GuiUtils (_left,_top,size.w,size.h);

		// The button size comes from review_desc's rect, built earlier in this method. The
		// positions come from reward_prompt: both buttons start 70% down, reward_no at 10% across
		// and reward_yes at the horizontal centre.
		size.w 		= review_desc.rect.width*0.55f;
		size.h 		= review_desc.rect.height*0.3f;
		_top 		= reward_prompt.rect.yMin + reward_prompt.rect.height*0.7f;
		_left 		= reward_prompt.rect.xMin + reward_prompt.rect.width*0.1f;
		reward_no 		= new GuiUtils (_left,_top,size.w,size.h);
		_left 		= reward_prompt.rect.xMin + reward_prompt.rect.width/2;
		reward_yes 		= new GuiUtils (_left,_top,size.w,size.h);



	}

	/// <summary>
	/// Rebuilds the energy gauge directly below energy_str, so StartMain must have run first. The
	/// fill fraction is cur / gauge_max in float arithmetic; a gauge_max of 0 gives infinity or NaN
	/// rather than an exception.
	/// </summary>
	static public void SetEnergyGauge (int cur,int gauge_max){
		size 		= Size.GetRectByWidth(178,26);
		float _top 		= energy_str.rect.yMin + energy_str.rect.height;

		float _left 	= pad;
		float _per 		= (float)cur / gauge_max;
		energy_gauge 	= new GuiUtilsGauge (_left,_top,size.w,size.h,_per,gauge_max);
		energy_gauge.SetTextures (	Textures.any_gauge_front,
									Textures.any_gauge_back,
									Textures.any_gauge_l,
									Textures.any_gauge,
									Textures.any_gauge_max
								);
		size 		= Size.GetRectByWidth(11.9f,18.2f);
		// The number sits on energy_str's row, offset from the gauge's left edge by an amount that
		// depends on the digit count.
		_top 		= energy_str.rect.yMin;
		int next_cur = Data.GetNextExp ();
		int num;
		// The digit count and offset follow the size of Data.GetNextExp's value. For 250, 250/1000
		// = 0 and 250/100 = 2, so it gets 3 digits at 45% of the gauge width. Values of 1000 and
		// up, five-digit ones included, get 4 digits at 30%. Zero and negative values fall through
		// to 1 digit at 70%.
		if (next_cur / 1000 > 0) {	
			num = 4;
			_left = energy_gauge.rect.xMin  + energy_gauge.rect.width*0.3f;
		}else if (next_cur / 100 > 0) {	
			num = 3;
			_left = energy_gauge.rect.xMin  + energy_gauge.rect.width*0.45f;
		}else if (next_cur / 10 > 0) {	
			num = 2;
			_left = energy_gauge.rect.xMin  + energy_gauge.rect.width*0.5f;
		}else {	
			num = 1;
			_left = energy_gauge.rect.xMin  + energy_gauge.rect.width*0.7f;
		}

		energy_num		= new GuiUtilsNum (num,_left,_top,size.w,size.h,Data.GetNextExp(),size.w);
	}

	/// <summary>
	/// Builds the book's fixed frame: the background, turn tab and number, navigation buttons,
	/// description area and title, mode tag and rare-condition panel. ChangeBookPage places page
	/// content against book_back, so this must run before it.
	/// </summary>
	static public void StartBook(){

		size 		    = Size.GetRectByWidth(457.2f,636.3f);
		n_size 		    = Size.GetRectByWidth(162f,52.2f);

		float _top		= 0;
		// Offset for tall screens. With scr_w 1080 and scr_h 1920, the ratio is about 1.778,
		// giving about 77.8. Square or wide screens get 0.
		if (scr_h / scr_w > 1.0f) {
			_top		= (scr_h / scr_w -1)*100f;
		}
		// Starts from the book's bottom edge sitting ad+pad above the screen bottom, then moves it
		// down by n_size.h and up by the tall-screen offset.
		_top        	= scr_h - ad - pad - size.h + n_size.h - _top;
		float _left		= scr_wc - size.w/2;

		book_back      	= new GuiUtils(_left,_top,size.w,size.h);



		// book_turn overlaps the top of book_back by 10% of its own height.
		_top 			= book_back.rect.yMin - n_size.h*0.9f;
		_left			= book_back.rect.xMin + pad;
		book_turn       = new GuiUtils(_left,_top,n_size.w,n_size.h);

		size 			= Size.GetRectByWidth(21.75f,24.75f);
		_top 			= book_turn.rect.yMin + book_turn.rect.height*0.26f;
		_left			= book_turn.rect.xMin + book_turn.rect.width*0.15f;
		book_turn_num	= new GuiUtilsNum (3,_left,_top,size.w,size.h,999);
		book_turn_num.WhiteEnable();
		// Shows Data.game_turn counted from one.
		book_turn_num.SetNumber(Data.game_turn+1, true);



		size 			= Size.GetRectByWidth(108.9f,74.7f);
		// The button row starts 5% into the book. Its bottom edge is 0.4 of a button height above
		// the book's bottom, and book_b_prev, book_b_next and book_b_type follow edge to edge to
		// the right.
		_top 			= book_back.rect.yMin + book_back.rect.height - size.h*1.4f;
		_left			= book_back.rect.xMin + book_back.rect.width*0.05f;
		book_b_back     = new GuiUtils(_left,_top,size.w,size.h);

		size 			= Size.GetRectByWidth(84.6f,74.7f);
		_left			= book_b_back.rect.xMin + book_b_back.rect.width;
		book_b_prev     = new GuiUtils(_left,_top,size.w,size.h);
		_left			= book_b_prev.rect.xMin + book_b_prev.rect.width;
		book_b_next     = new GuiUtils(_left,_top,size.w,size.h);


		size 			= Size.GetRectByWidth(135,74.7f);
		_left 			= book_b_next.rect.xMin + book_b_next.rect.width;
		book_b_type		= new GuiUtils(_left,_top,size.w,size.h);

		// When Data.prefix equals "_en", the description and its title use the larger sizes.
		if (Data.prefix == "_en") {
			size 			= Size.GetRectByWidth(417.05f,240.35f);
		} else {
			size 			= Size.GetRectByWidth(395.1f,227.7f);		
		}

		// The description is centred horizontally, with its top two pads above the book's vertical
		// middle.
		_top 			= book_back.rect.yMin + book_back.rect.height/2 - pad*2;
		_left			= book_back.rect.xMin + book_back.rect.width/2 - size.w/2;

		book_desc		= new GuiUtils(_left,_top,size.w,size.h);


		if (Data.prefix == "_en") {
			size 			= Size.GetRectByWidth(201.6f,31.5f);
		} else {
			size 			= Size.GetRectByWidth(125.1f,31.5f);
		}
		// The title sits directly above book_desc, left-aligned with it.
		_top 			= book_desc.rect.yMin - size.h;
		_left			= book_desc.rect.xMin;

		book_desc_title		= new GuiUtils(_left,_top,size.w,size.h);


		size 			= Size.GetRectByWidth(108,93);

		_top 			= book_back.rect.yMin - size.h*0;
		// book_type is level with the book's top and hangs over its left edge by 68% of its own
		// width.
		_left			= book_back.rect.xMin - size.w*0.68f;

		book_type      	= new GuiUtils(_left,_top,size.w,size.h);


		size 			= Size.GetRectByWidth(307.2f,201.6f);

		// The rare-condition panel is centred on book_back.
		_top 			= book_back.rect.yMin + book_back.rect.height/2 - size.h/2;
		_left			= book_back.rect.xMin + book_back.rect.width/2 - size.w/2;


		book_rare_cond      	= new GuiUtils(_left,_top,size.w,size.h);
	}

	/// <summary>
	/// Lays out the per-page content of the book: the picture, completion percentage, level, class
	/// marks, and height and width numbers. When rare is 0, alpaka_type 0 or 1 selects a set of
	/// cases for pages 0 to 7; any other rare value selects pages 0 to 3. A combination with no
	/// case leaves _top and _left at 0 and size at whatever it last held.
	/// </summary>
	static public void ChangeBookPage(int rare,int alpaka_type,int page){

		// Asks Unity to unload assets no longer referenced before the new page is laid out.
		Resources.UnloadUnusedAssets ();
		float _top = 0;
		float _left = 0;

		if (rare == 0) {
			if (alpaka_type == 0) {
				if (page == 0) {
					size 			    = Size.GetRectByWidth(162.9f,251.2f);
					_top 			    = book_back.rect.yMin + pad*2.5f;
					// Each case right-aligns the picture against book_back's right edge with its
					// own inset, and puts its top a few pads above or below the book's top.
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w - pad*3;
				} else if (page == 1) {
					size 			    = Size.GetRectByWidth(181.8f,289.6f);
					_top 			    = book_back.rect.yMin + pad*2;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*1.15f;
				} else if (page == 2) {
					size 			    = Size.GetRectByWidth(231.2f,294.1f);
					_top 			    = book_back.rect.yMin + pad*2;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*1.0f;
				} else if (page == 3) {
					size 			    = Size.GetRectByWidth(265.6f,358.4f);
					_top 			    = book_back.rect.yMin - pad*1.5f;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*0.95f;
				} else if (page == 4) {
					size 			    = Size.GetRectByWidth(371.7f,306f);
					_top 			    = book_back.rect.yMin + pad*2;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*0.7f;
				} else if (page == 5) {
					size 			    = Size.GetRectByWidth(358.5f,358.5f);
					_top 			    = book_back.rect.yMin - pad*2.5f;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*0.7f;
				} else if (page == 6) {
					size 			    = Size.GetRectByWidth(380.8f,395.5f);
					_top 			    = book_back.rect.yMin - pad*4.0f;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*0.65f - pad*0;
				} else if (page == 7) {
					size 			    = Size.GetRectByWidth(362.4f,356);
					_top 			    = book_back.rect.yMin - pad*3;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*0.68f - pad*0;
				}
			}else if (alpaka_type == 1) {
				if (page == 0) {		//でつくる
					size 			    = Size.GetRectByWidth(181,282.6f);
					_top 			    = book_back.rect.yMin + pad*2.5f;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w - pad*3;
				} else if (page == 1) {		//でるくるん2
					size 			    = Size.GetRectByWidth(181.8f,289.6f);
					_top 			    = book_back.rect.yMin + pad*2;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*1.15f;
				} else if (page == 2) {		//でるくるん3
					size 			    = Size.GetRectByWidth(240f,304f);
					_top 			    = book_back.rect.yMin + pad*1;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*1.0f;
				} else if (page == 3) {		//でるくるん4
					size 			    = Size.GetRectByWidth(315f,342f);
					_top 			    = book_back.rect.yMin - pad*2;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*0.8f;
				} else if (page == 4) {		//でるくるん5
					size 			    = Size.GetRectByWidth(304,360f);
					_top 			    = book_back.rect.yMin - pad*3;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*0.8f;
				} else if (page == 5) {		//でるくるん6
					size 			    = Size.GetRectByWidth(285,390);
					_top 			    = book_back.rect.yMin - pad*4;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*0.9f;
				} else if (page == 6) {		//でるくるん7
					size 			    = Size.GetRectByWidth(266,406);
					_top 			    = book_back.rect.yMin - pad*3;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*0.9f - pad*0;
				} else if (page == 7) {		//でるくるん8
					size 			    = Size.GetRectByWidth(304,176);
					_top 			    = book_back.rect.yMin + pad*5;
					_left 			    = book_back.rect.xMin + book_back.rect.width - size.w*0.8f - pad*0;
				}		
			}
		}
		else{
			if (page == 0) {
				size 		    = Size.GetRectByWidth(266.4f,255.6f);
				_top 			= book_back.rect.yMin + pad*2;
				_left 			= book_back.rect.xMin + book_back.rect.width - size.w*1.0f;
			}else if (page == 1) {
				size 		    = Size.GetRectByWidth(172.8f,313.2f);
				_top 			= book_back.rect.yMin + pad*2;
				_left 			= book_back.rect.xMin + book_back.rect.width - size.w*1.2f;
			}else if (page == 2) {
				size 		    = Size.GetRectByWidth(180,264);
				_top 			= book_back.rect.yMin + pad*3;
				_left 			= book_back.rect.xMin + book_back.rect.width - size.w*1.2f;
			}else if (page == 3) {
				size 		    = Size.GetRectByWidth(172.8f,313.2f);
				_top 			= book_back.rect.yMin + pad*1;
				_left 			= book_back.rect.xMin + book_back.rect.width - size.w*1.2f;
			}
		}


		//矩形を縮小させる

		size.w 				*= 0.9f;	
		// The shrink comes after _left and _top are fixed, so the picture keeps its top-left
		// corner and its right edge moves in by 10% of its width.
		size.h 				*= 0.9f;	

		book_alpaka	 		= new GuiUtils(_left,_top,size.w,size.h);

		size 			    = Size.GetRectByWidth(205.5f,26.25f);

		_top 				= book_back.rect.yMin + size.h*0.8f;
		_left				= book_back.rect.xMin + size.w*0.1f;


		book_complete      	= new GuiUtils(_left,_top,size.w,size.h);

		size		 			= Size.GetRectByWidth(18.849998f,19.8f);

		_top 					= book_complete.rect.yMin + book_complete.rect.height*0.15f;
		_left					= book_complete.rect.xMin + book_complete.rect.width*0.6f;

		book_comp_num			= new GuiUtilsNum (3,_left,_top,size.w,size.h,100);
		book_comp_num.WhiteEnable();
		book_comp_num.SetNumber(0, true);	
		int _enables = 0;
		// Counts every level_enabled entry equal to 1 across ALPAKA_TYPE_MAX × LEVEL_MAX, plus
		// every rare_enabled entry equal to 1.
		for(int j=0;j<Data.ALPAKA_TYPE_MAX;j++){
			for(int i=0;i<Data.LEVEL_MAX;i++){
				if(Data.level_enabled[j,i]==1){
					_enables++;
				}
			}
		}
		for(int i=0;i<Data.RARE_MAX;i++){		//レアアルパカ
			if(Data.rare_enabled[i]==1){
				_enables++;
			}
		}
		// Divides by a fixed 20 and truncates: 10 enabled entries give 50, and more than 20 give
		// over 100.
		float _per2   			= _enables*1.0f / 20*100f;
		book_comp_num.SetNumber((int)_per2, true);


		size 			    = Size.GetRectByWidth(105.3f,22.5f);

		_top 				= book_back.rect.yMin + pad*2;
		_left				= book_back.rect.xMin + book_back.rect.width*0.25f - size.w/2;


		book_current      	= new GuiUtils(_left,_top,size.w,size.h);
		book_current.Start (GuiUtils.GUI_BLINK);

		size		 		= Size.GetRectByWidth(23.2f,26.4f);

		_top 				= book_current.rect.yMin + book_current.rect.height*1.55f;
		_left				= book_back.rect.xMin + book_back.rect.width*0.4f - size.w - pad;


		book_num_level		= new GuiUtilsNum (2,_left,_top,size.w,size.h,10);
		book_num_level.WhiteEnable();
		// Shows the page index counted from one.
		book_num_level.SetNumber(page+1, true);


		size		 		= Size.GetRectByWidth(42,42);

		// _top still holds book_num_level's top. book_class_rare sits 0.9 pad above it and hangs
		// over the book's left edge.
		_top -= pad * 0.9f;
		_left = book_back.rect.xMin - pad * 0.8f;

		book_class_rare		= new GuiUtils(_left,_top,size.w,size.h);		//レアアルパカのクラス

		size		 		= Size.GetRectByWidth(23.2f,26.4f);

		// Uses the first entry of book_num_level's rect array to place the class row 1.33 heights
		// below it.
		_top				= book_num_level.rect [0].yMin + book_num_level.rect [0].height*1.33f;
		_left				= book_back.rect.xMin + book_back.rect.width*0.25f - size.w;

		book_class_1		= new GuiUtils(_left,_top,size.w,size.h);		//でるくるんレベルクラス

		// book_class_2 overlaps book_class_1 by 20% of its width.
		_left				= book_class_1.rect.xMin + book_class_1.rect.width*0.8f;

		book_class_2		= new GuiUtils(_left,_top,size.w,size.h);		//レアアルパカレベルクラス


		size		 		= Size.GetRectByWidth(22.1f,36.4f);

		_top				= book_class_1.rect.yMin - size.h * 0.15f;
		_left				= book_class_1.rect.xMin + size.w * 0.5f;

		book_class_none		= new GuiUtils(_left,_top,size.w,size.h);		//でるくるんクラス2乗



		//	高さ
		size		 		= Size.GetRectByWidth(23.2f,26.4f);

		_top 				= book_class_1.rect.yMin + book_class_1.rect.height*1.4f;
		_left				= book_back.rect.xMin + book_back.rect.width*0.24f - size.w;


		book_num_h			= new GuiUtilsNum (2,_left,_top,size.w,size.h,99);
		book_num_h.WhiteEnable();
		// Cleared to 0 first, then set from LEVEL_H by alpaka_type and page, or from LEVEL_H_RARE
		// by page. Indices outside those arrays throw IndexOutOfRangeException.
		book_num_h.SetNumber(0, true);
		if(rare == 0) {
			book_num_h.SetNumber(Data.LEVEL_H[alpaka_type,page], true);
		}else{
			book_num_h.SetNumber(Data.LEVEL_H_RARE[page], true);
		}

		size		 		= Size.GetRectByWidth(22.1f,36.4f);


		// The mark overlays the first entry of book_num_h's rect array, raised by 15% of its own
		// height.
		_top				= book_num_h.rect [0].yMin - size.h * 0.15f;
		_left				= book_num_h.rect [0].xMin + size.w * 0.5f;

		book_num_h_none		= new GuiUtils(_left,_top,size.w,size.h);


		//幅
		size		 		= Size.GetRectByWidth(23.2f,26.4f);

		_top 				= book_num_h.rect [0].yMin + book_num_h.rect [0].height*1.3f;
		_left				= book_back.rect.xMin + book_back.rect.width*0.25f - size.w - pad;


		book_num_w			= new GuiUtilsNum (4,_left,_top,size.w,size.h,99);
		book_num_w.WhiteEnable();
		book_num_w.SetNumber(0, true);
		if(rare == 0) {
			// Same lookup as the height, using LEVEL_W or LEVEL_W_RARE.
			book_num_w.SetNumber(Data.LEVEL_W[alpaka_type,page], true);
		}else{
			book_num_w.SetNumber(Data.LEVEL_W_RARE[page], true);
		}

		size		 		= Size.GetRectByWidth(22.1f,36.4f);

		_top				= book_num_w.rect [0].yMin - size.h * 0.15f;
		_left				= book_num_w.rect [0].xMin + size.w * 0.5f;
		book_num_w_none		= new GuiUtils(_left,_top,size.w,size.h);


		size 			    = Size.GetRectByWidth(105.3f,22.5f);

		// Recreates book_current directly below the width row, with blinking started again; this
		// is the object left in the field after the call.
		_top 				= book_num_w.rect [0].yMin + book_num_w.rect [0].height + pad*0;
		_left				= book_back.rect.xMin + pad * 2;


		book_current      = new GuiUtils(_left,_top,size.w,size.h);
		book_current.Start (GuiUtils.GUI_BLINK);

		size 			    = Size.GetRectByWidth(105.3f,22.5f);

		// book_final sits directly below book_current, with the same size.
		_top 				= book_current.rect.yMin + book_current.rect.height;
		_left				= book_back.rect.xMin + pad * 2;


		book_final      = new GuiUtils(_left,_top,size.w,size.h);	



	}

	/// <summary>
	/// Reads energy_gauge, so SetEnergyGauge must run first. The label goes half a pad below that
	/// gauge and the power gauge directly below the label, filled to cur / gauge_max.
	/// </summary>
	static public void StartPowerGauge (int cur,int gauge_max){
		size 		= Size.GetRectByWidth(65,18);
		float _top 		= energy_gauge.rect.yMin + energy_gauge.rect.height + pad*0.5f;
		float _left 	= pad*2;
		power_str 		= new GuiUtils (_left,_top,size.w,size.h);

		size 		= Size.GetRectByWidth(106.8f,26);

		_top	 	= power_str.rect.yMin + power_str.rect.height;
		_left 		= pad;
		float _per 	= (float)cur / gauge_max;
		power_gauge 	= new GuiUtilsGauge (_left,_top,size.w,size.h,_per,gauge_max);
		power_gauge.SetTextures (	Textures.power_gauge_front,
									Textures.any_gauge_back,
									Textures.any_gauge_l,
									Textures.any_gauge,
									Textures.power_gauge_max
								);
	}

	static public void StartEnemyGauge (int cur,int gauge_max){

		size 		= Size.GetRectByWidth(65,18);

		n_size 		= Size.GetRectByWidth(178,26);

		// The label and gauge share a left edge set by the gauge width n_size.w, so the gauge's
		// right edge is one pad from the screen edge. Both sit below ending_per, starting 1.1 of
		// its height down from its top.
		float _top 		= ending_per.rect.yMin + ending_per.rect.height*1.1f;
		float _left 		= scr_w - n_size.w - pad;
		enemy_str 		= new GuiUtils (_left,_top,size.w,size.h);

		_top	 		= enemy_str.rect.yMin + enemy_str.rect.height;
		float _per 		= (float)cur / gauge_max;

		enemy_gauge 	= new GuiUtilsGauge (_left,_top,n_size.w,n_size.h,_per,gauge_max);
		enemy_gauge.SetTextures (	Textures.enemy_gauge_front,
									Textures.any_gauge_back,
									Textures.any_gauge_l,
									Textures.any_gauge,
									Textures.enemy_gauge_max
								);
	}

	static public void StartQuery(){

		size 		    = Size.GetRectByWidth(400.8f,262.8f);

		// Centres the query panel on the screen.
		float _top 		= scr_hc - size.h/2;
		float _left		= scr_wc - size.w/2;

		query      		= new GuiUtils(_left,_top,size.w,size.h);


		size 		    = Size.GetRectByWidth(124.8f,70.8f);

		// The buttons start 60% down the panel. query_yes ends 0.2 of its width left of the centre
		// line, and query_no starts two pads right of it.
		_top        = query.rect.yMin + query.rect.height*0.6f;
		_left       = scr_wc - size.w*1.2f;
		query_yes      	= new GuiUtils(_left,_top,size.w,size.h);

		_left       = scr_wc + pad*2;
		query_no      	= new GuiUtils(_left,_top,size.w,size.h);

	}

	static public void StartEnding(){
		//エンディング　ボタン類

		size 		    = Size.GetRectByWidth(476.4f,512.4f);

		float _top 		= scr_hc - size.h/2;
		float _left		= scr_wc - size.w/2;

		ending_desc      	= new GuiUtils(_left,_top,size.w,size.h);

		// Anchored at the origin, with ten times the screen dimensions passed to
		// Size.GetRectByWidth.
		size 		    = Size.GetRectByWidth(scr_w*10,scr_h*10);

		_top 		    = 0;
		_left		    = 0;

		ending_back      	= new GuiUtils(_left,_top,size.w,size.h);


		size 		    = Size.GetRectByWidth(640,400);

		// ending_img's top is 0.8 of its height above the centre line; ending_str's bottom sits on
		// it.
		_top 		    = scr_hc - size.h*0.8f;
		_left		    = scr_wc - size.w/2;

		ending_img      	= new GuiUtils(_left,_top,size.w,size.h);

		size 		    = Size.GetRectByWidth(397,50);

		_top 		    = scr_hc - size.h*1.0f;
		_left		    = scr_wc - size.w/2;

		ending_str      	= new GuiUtils(_left,_top,size.w,size.h);
	}
}
