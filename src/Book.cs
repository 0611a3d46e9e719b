/*
 * Shows the collection book over the game. Open reads the current type, level and rare state from
 * Data and starts drawing. Update handles taps on mouse-up and plays click sounds on mouse-down.
 * OnGUI draws either the normal or the rare layout each frame while running. The type button
 * cycles from book 0 to book 1, then to the rare book, then back to book 0, and page_prev keeps
 * the page last shown in each so switching returns to it. Close restores lighting, resumes the
 * game and destroys the book object.
 */
using System;
using UnityEngine;

public class Book : MonoBehaviour {

    bool first_to_click = true; // 初タップ

	private bool running;
    private GameMain game_main;
    private int page;

    /// <summary>
    /// Return codes of InvalidBookChg, naming the book a switch leads to; BOOK_TO_NONE means no
    /// switch is allowed.
    /// </summary>
    private const int BOOK_TO_1 = 0;
    private const int BOOK_TO_2 = 1;
    private const int BOOK_TO_RARE = 2;
    private const int BOOK_TO_NONE = 100;

    private int book_type;
    private int rare_type;

    public GameObject optout;

    /// <summary>
    /// Last page per book: index 0 for normal book 0, 1 for normal book 1, 2 for the rare book.
    /// </summary>
    int[] page_prev = new int[3];
    FixUI fix_ui;


    /// <summary>
    /// Must be called before the book shows anything, since running is false until the end of this
    /// method and Update and OnGUI check it.
    /// </summary>
    public void Open(GameMain gm)
    {
        fix_ui = GetComponent<FixUI> ();
		fix_ui.target = Camera.main;

        // Dims the scene while the book is open; Close sets the ambient light back to full white.
        RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f, 1);

        game_main = gm;
        first_to_click = true;
        page = Data.level;
        book_type = Data.alpaka_type;
        rare_type = Data.rare;

        // Book 1 defaults to page 1 because its prev button stops at page 1. Example: rare 0, type
        // 1, level 4 gives page 4 and page_prev {0, 4, 0}.
        page_prev[2] = 0;
        page_prev[0] = 0;
        page_prev[1] = 1;
        if (rare_type == 1)
        {
            page = Data.rare_level;
            page_prev[2] = page;
        }
        else
        {
            if (book_type == 0)
            {
                page_prev[0] = page;
            }
            else
            {
                page_prev[1] = page;
            }
        }
        

        Textures.StartBook();
        Textures.ChangeBookPage(rare_type, book_type, page);
        GuiResources.StartBook();
        GuiResources.ChangeBookPage(rare_type, book_type, page);

        // The opt-out object is only kept active inside the EEA, and Update checks it only while
        // active.
        if(!WebMediator.IsEEA()){
            optout.SetActive(false);
        }


        running = true;

        // Open starts loading an interstitial and Close shows one.
        WebMediator.LoadInterstitial();
    }

    void Update()
    {
        if (running)
        {
            if (Input.GetMouseButtonUp(0))
            {
                // Input.mousePosition counts y from the bottom and GUI rects from the top, so y is
                // flipped before the hit tests.
                Vector3 pos = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                if (GuiResources.book_b_back.rect.Contains(pos))
                {
                    Close();
                }
                else if (GuiResources.book_b_prev.rect.Contains(pos))
                {
                    if (rare_type == 0)
                    {
                        // Book 0 can go back to page 0 but book 1 only to page 1, matching its
                        // default page.
                        if (book_type == 0 && page > 0 || book_type == 1 && page > 1)
                        {
                            page--;
                            Textures.ChangeBookPage(rare_type, book_type, page);
                            GuiResources.ChangeBookPage(rare_type, book_type, page);
                        }
                    }
                    else
                    {
                        if (page > 0)
                        {
                            page--;
                            Textures.ChangeBookPage(rare_type, book_type, page);
                            GuiResources.ChangeBookPage(rare_type, book_type, page);
                        }
                    }
                }
                else if (GuiResources.book_b_next.rect.Contains(pos))
                {
                    if(rare_type == 0){
                        // A normal page moves forward only below page 7 and only when the next
                        // level is marked enabled for this type.
                        if (page != 7 && Data.level_enabled[book_type, page + 1] == 1)
                        {
                            page++;
                            Textures.ChangeBookPage(rare_type, book_type, page);
                            GuiResources.ChangeBookPage(rare_type, book_type, page);
                        }
                    }else{
                        // Rare pages run from 0 to 3.
                        if (page < 3)
                        {
                            page++;
                            Textures.ChangeBookPage(rare_type, book_type, page);
                            GuiResources.ChangeBookPage(rare_type, book_type, page);
                        }
                    }

                }
                else if (GuiResources.book_b_type.rect.Contains(pos))
                {
                    // Called with true, InvalidBookChg also changes rare_type, book_type and page,
                    // so the textures are updated only when a switch happened.
                    int ret = InvalidBookChg(true);
                    if (ret != BOOK_TO_NONE)
                    {
                        Textures.ChangeBookPage(rare_type, book_type, page);
                        GuiResources.ChangeBookPage(rare_type, book_type, page);
                    }
                }
                else if(optout.activeSelf){
                    
                    // Only taps that miss every book button reach the opt-out check.
                    GameObject g = Utils.GetObject(Camera.main, 1);
                    
                    if (g != null && g.name == "optout")
                    {
                        WebMediator.SetConsentForm();
                    }
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                // Mouse-down only plays the click sound; the action waits for mouse-up in the
                // branch above.
                Vector3 pos = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                if (GuiResources.book_b_back.rect.Contains(pos))
                {
                    game_main.PlayClick();
                }
                else if (GuiResources.book_b_prev.rect.Contains(pos))
                {
                    if (page > 0)
                    {
                        game_main.PlayClick();
                    }
                }
                else if (GuiResources.book_b_next.rect.Contains(pos))
                {
                    if (page != 7 && Data.level_enabled[book_type, page + 1] == 1)
                    {
                        game_main.PlayClick();
                    }
                }
                else if (GuiResources.book_b_type.rect.Contains(pos))
                {
                    game_main.PlayClick();
                }
            }
        }
    }

    /// <summary>
    /// Clears running before resuming the game so Update and OnGUI stop, and destroys the object
    /// last.
    /// </summary>
    private void Close()
    {
        WebMediator.ShowInterstitial();

        RenderSettings.ambientLight = new Color(1, 1, 1, 1);

        running = false;
        page = 0;
        Textures.StopBook();
        game_main.Resume(false);

        Destroy(gameObject);
    }

    /// <summary>
    /// With page_chg false it only reports which switch would happen, for drawing the type button;
    /// with true it also switches and saves the current page. Book 0 can switch only once
    /// level_enabled[1, 1] is 1, book 1 always leads to the rare book, and the rare book always
    /// returns to book 0. Example: book 1 on page 4 switching to rare stores 4 in page_prev[1] and
    /// opens page_prev[2].
    /// </summary>
    private int InvalidBookChg(bool page_chg)
    {
        int ret = BOOK_TO_NONE;

        int wk;
        if (page_chg && rare_type == 1)
        {
            wk = page;
            page = page_prev[0];
            page_prev[2] = wk;
            rare_type = 0;
            book_type = 0;
            ret = BOOK_TO_1;
        }
        else
        {
            if (book_type == 0)
            {
                if (Data.level_enabled[1, 1] == 1)
                {
                    if (page_chg)
                    {
                        wk = page;
                        page = page_prev[1];
                        page_prev[0] = wk;
                        rare_type = 0;
                        book_type = 1;
                    }
                    ret = BOOK_TO_2;
                }
            }
            else if (book_type == 1)
            {
                if (page_chg)
                {
                    wk = page;
                    page = page_prev[2];
                    page_prev[1] = wk;
                    rare_type = 1;
                }
                ret = BOOK_TO_RARE;
            }
        }

        return ret;
    }

    void OnNormalGUI()
    {
        // 本背景
        GuiResources.book_back.Draw(Textures.book_back);
        GuiResources.book_alpaka.Draw(Textures.book_alpaka);
        GuiResources.book_desc.Draw(Textures.book_desc);

        // 終了
        GuiResources.book_b_back.Draw(Textures.back);

        // 切り替え
        int ret = InvalidBookChg(false);
        // The type button is drawn at 0.2 alpha when no switch is possible.
        if (ret != BOOK_TO_NONE)
        {
            GuiResources.book_b_type.Draw(Textures.book_to);
        }
        else
        {
            GuiResources.book_b_type.DrawWithColor(new Color(1, 1, 1, 0.2f), Textures.book_to);
        }

        // 現在アルパカ種類とレベル
        GuiResources.book_num_level.Draw(false);
        // The book_class_1 image is drawn only for class values of 8 or more; book_class_2 is
        // always drawn.
        if (Data.LEVEL_CLASS[book_type, page] >= 8)
        {
            GuiResources.book_class_1.Draw(Textures.book_class);
        }
        GuiResources.book_class_2.Draw(Textures.book_class);
        GuiResources.book_num_h.Draw(false);
        GuiResources.book_num_w.Draw(false);

        // ページセレクト
        if (book_type == 0 && page > 0 || book_type == 1 && page > 1)
        {
            GuiResources.book_b_prev.Draw(Textures.prev);
        }
        if (IsValidNextDraw() == true)
        {
            GuiResources.book_b_next.Draw(Textures.next);
        }
        else
        {
            GuiResources.book_b_next.DrawWithColor(new Color(1, 1, 1, 0.2f), Textures.next);
        }

        // 現在状態
        if (Data.level == page)
        {
            GuiResources.book_current.Draw(Textures.book_current);
        }

        // 最終到達状態
        if (page == 7)
        {
            GuiResources.book_final.Draw(Textures.book_final);
        }

        // 説明表示
        GuiResources.book_desc_title.Draw(Textures.book_desc_title);
        GuiResources.book_complete.Draw(Textures.book_complete);
        GuiResources.book_comp_num.Draw(false);
        GuiResources.book_turn.Draw(Textures.book_turn);
        GuiResources.book_turn_num.Draw(false);

        // 本の種類
        GuiResources.book_type.Draw(Textures.book_type);
    }

    /// <summary>
    /// Rare pages that Data.rare_enabled marks as 0 show the alpaka as a dark 0.3 alpha silhouette
    /// with none marks in place of class and sizes.
    /// </summary>
    void OnRareGUI()
    {
        // 本背景
        GuiResources.book_back.Draw(Textures.book_back);

        // 現在アルパカ種類とレベル
        GuiResources.book_num_level.Draw(false);
        if (Data.rare_enabled[page] == 0)
        {
            // 未取得の場合
            GuiResources.book_num_level.Draw(false);
            GuiResources.book_class_none.Draw(Textures.mark_none);
            GuiResources.book_num_h_none.Draw(Textures.mark_none);
            GuiResources.book_num_w_none.Draw(Textures.mark_none);
            GuiResources.book_alpaka.DrawWithColor(new Color(0, 0, 0, 0.3f), Textures.book_alpaka);
            
        }
        else
        {
            GuiResources.book_alpaka.Draw(Textures.book_alpaka);
            if (Data.LEVEL_CLASS_RARE[page] >= 8)
            {
                GuiResources.book_class_1.Draw(Textures.book_class);
            }
            GuiResources.book_class_2.Draw(Textures.book_class);
            GuiResources.book_num_h.Draw(false);
            GuiResources.book_num_w.Draw(false);

            // 現在状態
            if (Data.rare_level == page)
            {
                GuiResources.book_current.Draw(Textures.book_current);
            }
        }

        // 説明表示
        GuiResources.book_desc.Draw(Textures.book_desc);

        // 終了
        GuiResources.book_b_back.Draw(Textures.back);

        // ページセレクト
        if (page > 0)
        {
            GuiResources.book_b_prev.Draw(Textures.prev);
        }
        // Next is drawn only when another rare page exists below Data.RARE_MAX.
        if (page + 1 < Data.RARE_MAX)
        {
            GuiResources.book_b_next.Draw(Textures.next);
        }
        GuiResources.book_b_type.Draw(Textures.book_to);

        // 説明表示
        GuiResources.book_desc_title.Draw(Textures.book_desc_title);
        GuiResources.book_complete.Draw(Textures.book_complete);
        GuiResources.book_comp_num.Draw(false);
        GuiResources.book_turn.Draw(Textures.book_turn);
        GuiResources.book_turn_num.Draw(false);

        // 本の種類
        GuiResources.book_type.Draw(Textures.book_type);
        GuiResources.book_class_rare.Draw(Textures.book_class_rare);

    }

    /// <summary>
    /// rare_type picks the layout; it changes only through InvalidBookChg.
    /// </summary>
    void OnGUI()
    {
        if (running)
        {
            if (rare_type == 0)
            {
                OnNormalGUI();
            }
            else
            {
                OnRareGUI();
            }
        }
    }

    /// <summary>
    /// True only when every type has every level up to LEVEL_MAX enabled in Data.level_enabled.
    /// </summary>
    bool IsValidRareBook()
    {
        int book;
        int page;

        for (book = 0; book < Data.ALPAKA_TYPE_MAX; book++)
        {
            for (page = 0; page < Data.LEVEL_MAX; page++)
            {
                if (Data.level_enabled[book, page] == 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Its result picks full opacity or 0.2 alpha for the next arrow in OnNormalGUI.
    /// </summary>
    bool IsValidNextDraw()
    {
        // The page + 1 < LEVEL_MAX check comes first and keeps the array index within its 8 levels.
        if (page + 1 < Data.LEVEL_MAX && Data.level_enabled[book_type, page + 1] == 1)
        {
            return true;
        }
        return false;
    }

}
