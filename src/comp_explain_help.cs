/*
 * Drives a help panel with four tabs that share one scroll list. Each tab handler clears the list,
 * builds rows from prefabs under the folder for the current target mode, then fills each row's
 * sprites and texts from localized tables. Start finds the panel's buttons and labels under the
 * parent object, points the tab buttons at this script, localizes the tab captions and opens the
 * game-mode tab. The tab methods reuse the fields path, obj, s, st and the component arrays as
 * scratch space, so each call overwrites what the previous one left.
 */
using UnityEngine;
using System;
using System.Xml.XPath;

public class comp_explain_help : MonoBehaviour
{
    /// <summary>
    /// Scratch arrays that are refilled by each search; none of them keeps its meaning between
    /// calls.
    /// </summary>
    private Component[] spriteArray;
    private Component[] spriteTextArray;
    private Component[] spriteInSublistArray;
    private Component[] spriteTextInSublistArray;
    private Component[] btnArray;
    private GameObject go;
    /// <summary>
    /// s and st hold the last sprite and label found, and they are reused across rows and across
    /// tab switches.
    /// </summary>
    private AutoSprite s;
    private SpriteText st;
    private Texture2D texture;
    private IUIListObject obj;

    /// <summary>
    /// Start assigns these from the named children, so an inspector value is replaced whenever a
    /// child with the matching name exists.
    /// </summary>
    public UIButton Btn1;
    public UIButton Btn2;
    public UIButton Btn3;
    public UIButton Btn4;
    public UIButton playerbak;

    public UIStateToggleBtn toggleBtn;

    /// <summary>
    /// The one list that every tab method clears and rebuilds.
    /// </summary>
    public UIScrollList sublist;

    /// <summary>
    /// Overwritten with each prefab loaded by the tab methods.
    /// </summary>
    public GameObject list_prefeb_front;
    string path;
    /// <summary>
    /// Copied from MENUScript.TARGET_MODE in Start and used as the folder segment of every prefab
    /// path, e.g. mode m gives Prefabs/m/list/list_help_sub2.
    /// </summary>
    private string targetMode_;

    private void OnDestroy()
    {
        // Runs when the panel is destroyed, so that prefabs and textures loaded through
        // Resources.Load that are no longer referenced can be freed.
        Resources.UnloadUnusedAssets();
    }

    private string language;

    void Start()
    {
        // Both settings are read once here, although the view methods read MENUScript.LANGUAGE
        // directly each time they run.
        language = MENUScript.LANGUAGE;
        targetMode_ = MENUScript.TARGET_MODE;
        // Searching from the parent finds the buttons and labels that sit beside this object;
        // passing true also includes inactive children.
        go = this.transform.parent.gameObject;
        btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
        spriteTextArray = go.GetComponentsInChildren(typeof(SpriteText), true);

        for (int i = 0; i < btnArray.Length; i++)
        {
            if (btnArray[i].name == "help_btn1")
            {
                Btn1 = (UIButton)btnArray[i];
                // Routes this button's callback to this script; the help_btnN methods below have
                // the same names as the buttons.
                Btn1.scriptWithMethodToInvoke = this;
            }
            else if (btnArray[i].name == "help_btn2")
            {
                Btn2 = (UIButton)btnArray[i];
                Btn2.scriptWithMethodToInvoke = this;
            }
            else if (btnArray[i].name == "help_btn3")
            {
                Btn3 = (UIButton)btnArray[i];
                Btn3.scriptWithMethodToInvoke = this;
            }
            else if (btnArray[i].name == "help_btn4")
            {
                Btn4 = (UIButton)btnArray[i];
                Btn4.scriptWithMethodToInvoke = this;
            }

            else if (btnArray[i].name == "playerback")
            {
                playerbak = (UIButton)btnArray[i];
                // The feedback button stays visible only for store type 5, which is the same value
                // player_feedback checks before it calls into Java.
                if (iOSUtil.STORE_TYPE != 5)
                {
                    playerbak.gameObject.SetActive(false);
                }
            }
        }

        for (int i = 0; i < spriteTextArray.Length; i++)
        {
            if (spriteTextArray[i].name == "explain_help_btn1_text")
            {
                st = (SpriteText)spriteTextArray[i];
                // changeFont returns the label to use, so its result is assigned back to st before
                // the text is set.
                st = fontManager.changeFont(st, language, "shadow");

                st.Text = MenuTextManager.Inst.GetText("MAIN_GAMEMODE_TEXT");
            }

            else if (spriteTextArray[i].name == "explain_help_btn2_text")
            {
                st = (SpriteText)spriteTextArray[i];
                st = fontManager.changeFont(st, language, "shadow");

                st.Text = MenuTextManager.Inst.GetText("MAIN_HELP_CONTROL");
            }

            else if (spriteTextArray[i].name == "explain_help_btn3_text")
            {
                st = (SpriteText)spriteTextArray[i];
                st = fontManager.changeFont(st, language, "shadow");

                st.Text = MenuTextManager.Inst.GetText("MAIN_ITEM_TEXT");
            }

            else if (spriteTextArray[i].name == "explain_help_btn4_text")
            {
                st = (SpriteText)spriteTextArray[i];
                st = fontManager.changeFont(st, language, "shadow");

                st.Text = MenuTextManager.Inst.GetText("MAIN_HELP_INFO");
            }

        }   //for end




        // Opens on the game-mode tab, the same view that help_btn1 shows.
        view_gameMode();
    }

    /// <summary>
    /// Tab handlers: each one rebuilds the shared list with the content for its own tab.
    /// </summary>
    void help_btn1()
    {
        view_gameMode();
    }

    void help_btn2()
    {
        view_controls();
    }

    void help_btn3()
    {
        view_item();
    }

    void help_btn4()
    {
        view_info();
    }


    void player_feedback()
    {

        // For any other store type the method does nothing.
        if (iOSUtil.STORE_TYPE == 5)
        {


            // Calls the static Java method Feedback on the Android activity class; the using block
            // disposes of the Java class reference afterwards.
            using (AndroidJavaClass androidClass = new AndroidJavaClass("com.cyletix.kartriderrush.KartRiderRushActivity"))
            {

            Debug.LogError("_____# player_feedback");
            androidClass.CallStatic("Feedback");
            Debug.LogError("_____# player_feedback");
            }
            return;
        }

    }

    void view_gameMode()
    {
        // Destroys the previous tab's rows before new ones are added, so switching tabs never
        // stacks rows.
        sublist.ClearList(true);
        string mode_ = targetMode_;

        // Builds eight identical rows; row i takes its name and explanation from row i of text
        // table 101.
        for (int i = 0; i < 8; i++)
        {
            path = (string.Format("Prefabs/{0}/list/{1}", mode_, "list_help_sub2"));
            list_prefeb_front = (GameObject)Resources.Load(path);
            sublist.CreateItem(list_prefeb_front);
        }



        // Counts to sublist.Count rather than 8, so it labels whatever rows the list holds.
        for (int i = 0; i < sublist.Count; i++)
        {
            obj = sublist.GetItem(i);

            spriteTextInSublistArray = obj.gameObject.GetComponentsInChildren(typeof(SpriteText), true);
            for (int j = 0; j < spriteTextInSublistArray.Length; j++)
            {
                if (spriteTextInSublistArray[j].name == "helpText")
                {
                    st = (SpriteText)spriteTextInSublistArray[j];
                    // Titles use the shadow style and explanations the normal style, the same as
                    // in the other tabs.
                    st = fontManager.changeFont(st, MENUScript.LANGUAGE, "shadow");

                    st.Text = TextManager.Instance.getValue(101, i, "Name");
                }
                else if (spriteTextInSublistArray[j].name == "helpExplain")
                {
                    st = (SpriteText)spriteTextInSublistArray[j];
                    st = fontManager.changeFont(st, MENUScript.LANGUAGE, "normal");

                    st.Text = TextManager.Instance.getValue(101, i, "Explain");
                }
            }   //for inner end 
        }   //for end
    }
    void view_controls()
    {
        sublist.ClearList(true);
        string mode_ = targetMode_;

        // Row 0 is a header from a different prefab, and rows 1 to 3 come from list_help_sub3,
        // giving four rows in all.
        path = (string.Format("Prefabs/{0}/list/{1}", mode_, "list_help_control_text"));
        list_prefeb_front = (GameObject)Resources.Load(path);
        sublist.CreateItem(list_prefeb_front);

        for (int i = 0; i < 3; i++)
        {
            path = (string.Format("Prefabs/{0}/list/{1}", mode_, "list_help_sub3"));
            list_prefeb_front = (GameObject)Resources.Load(path);
            sublist.CreateItem(list_prefeb_front);
        }

        // Fixed at four to match the rows built above; row i gets texture
        // image/help/ingameControl{i}, so the header gets ingameControl0 and the other rows 1 to
        // 3.
        for (int i = 0; i < 4; i++)
        {
            obj = sublist.GetItem(i);
            spriteInSublistArray = obj.gameObject.GetComponentsInChildren(typeof(AutoSprite), true);
            for (int j = 0; j < spriteInSublistArray.Length; j++)
            {
                if (spriteInSublistArray[j].name == "helpImg")
                {
                    s = (AutoSprite)spriteInSublistArray[j];
                    // Stops at the first helpImg in the row.
                    break;
                }
            }   //for inner end
            if (s != null)
            {
                path = (string.Format("image/help/ingameControl{0}", i));
                texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
                // Replaces the main texture on the sprite's material; renderer.material gives this
                // renderer its own material instance, so other sprites keep their texture.
                s.renderer.material.SetTexture("_MainTex", texture);
            }
        }   //for end


        // Text comes from table 102 by row index, header included. Here the two checks are
        // separate ifs, and the explanation label is named explainText.
        for (int i = 0; i < sublist.Count; i++)
        {
            obj = sublist.GetItem(i);
            spriteTextInSublistArray = obj.gameObject.GetComponentsInChildren(typeof(SpriteText), true);
            for (int j = 0; j < spriteTextInSublistArray.Length; j++)
            {
                if (spriteTextInSublistArray[j].name == "helpText")
                {
                    st = (SpriteText)spriteTextInSublistArray[j];
                    st = fontManager.changeFont(st, MENUScript.LANGUAGE, "shadow");

                    st.Text = TextManager.Instance.getValue(102, i, "Name");
                }
                if (spriteTextInSublistArray[j].name == "explainText")
                {
                    st = (SpriteText)spriteTextInSublistArray[j];
                    st = fontManager.changeFont(st, MENUScript.LANGUAGE, "normal");

                    st.Text = TextManager.Instance.getValue(102, i, "Explain");
                }
            }   //for inner end 
        }   //for end
    }
    void view_item()
    {
        sublist.ClearList(true);
        string mode_ = targetMode_;

        // Builds twelve rows from list_help_sub1; row i takes icon image/item/icon{i} and its
        // texts from row i of table 100. After all twelve are filled, the row at index 8 is
        // removed, leaving eleven rows.
        for (int i = 0; i < 12; i++)
        {
            path = (string.Format("Prefabs/{0}/list/{1}", mode_, "list_help_sub1"));
            list_prefeb_front = (GameObject)Resources.Load(path);
            sublist.CreateItem(list_prefeb_front);
        }



        //start
        for (int i = 0; i < 12; i++)
        {
            obj = sublist.GetItem(i);

            spriteInSublistArray = obj.gameObject.GetComponentsInChildren(typeof(AutoSprite), true);
            spriteTextInSublistArray = obj.gameObject.GetComponentsInChildren(typeof(SpriteText), true);
            //sprite change
            for (int j = 0; j < spriteInSublistArray.Length; j++)
            {
                if (spriteInSublistArray[j].name == "helpImg")
                {
                    s = (AutoSprite)spriteInSublistArray[j];
                    break;
                }
            }   //for inner end

            if (s != null)
            {
                // The icon number follows the row index, e.g. row 3 loads image/item/icon3.
                path = (string.Format("image/item/icon{0}", i));
                texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
                s.renderer.material.SetTexture("_MainTex", texture);
            }
            for (int j = 0; j < spriteTextInSublistArray.Length; j++)
            {
                if (spriteTextInSublistArray[j].name == "helpText")
                {
                    st = (SpriteText)spriteTextInSublistArray[j];
                    st = fontManager.changeFont(st, MENUScript.LANGUAGE, "shadow");

                    st.Text = TextManager.Instance.getValue(100, i, "Name");
                }
                else if (spriteTextInSublistArray[j].name == "helpExplain")
                {
                    st = (SpriteText)spriteTextInSublistArray[j];
                    st = fontManager.changeFont(st, MENUScript.LANGUAGE, "normal");

                    st.Text = TextManager.Instance.getValue(100, i, "Explain");
                }
            }   //for inner end 
        }   //for end

        //end
        sublist.RemoveItem(8, true);
    }

    /// <summary>
    /// The info tab is a single row whose buttons call ViewLTEService, GoMoreGames, GoKartRush and
    /// GoCyletix on this script.
    /// </summary>
    void view_info()
    {
        // Uses the same clear-and-rebuild step as the other tabs, but with only one row, built
        // from list_help_sub4.
        sublist.ClearList(true);
        string mode_ = targetMode_;

        path = (string.Format("Prefabs/{0}/list/{1}", mode_, "list_help_sub4"));
        list_prefeb_front = (GameObject)Resources.Load(path);
        sublist.CreateItem(list_prefeb_front);

        obj = sublist.GetItem(0);

        // Reuses btnArray, so after this call it holds the row's buttons instead of the panel's.
        btnArray = obj.gameObject.GetComponentsInChildren(typeof(UIButton), true);

        // The bound stops one short, so every button found in the row except the last one is
        // pointed at this script.
        for (int i = 0; i < btnArray.Length - 1; i++)
        {
            UIButton btn = (UIButton)btnArray[i];
            btn.scriptWithMethodToInvoke = this;
        }

        Debug.Log("IS LTE?? " + iOSUtil.IsLteUse());

        // When IsLteUse returns anything but 1, the first active object tagged LTE is deactivated
        // together with its children; if none exists, nothing changes.
        if (iOSUtil.IsLteUse() != 1)
        {
            GameObject LTEgo = GameObject.FindGameObjectWithTag("LTE");
            if (LTEgo != null)
            {
                LTEgo.SetActiveRecursively(false);
            }
        }
    }

    private string URL_CYLETIX = "http://www.gamepublisher.example";
    private string URL_LTE = "http://www.tworld.co.kr/normal.do?serviceId=S_PROD2001&viewId=V_PROD2001&prod_id=NA00003699";
    private string[] URL_MORE_GAMES = {
		"http://smart.gamepublisher-mobile.example/MoreGames/Global.aspx?Country=1&Type="
		, "http://smart.gamepublisher-mobile.example/MoreGames/Global.aspx?Country=2&Type="
		,"http://smart.gamepublisher-mobile.example/MoreGames/Global.aspx?Country=2&Type=0"
		,"http://smart.gamepublisher-mobile.example/MoreGames/Global.aspx?Country=1&Type=0"
	};
    private string[] URL_RUSH_STORE = { "http://www.tstore.co.kr/userpoc/game/viewProduct.omp?insProdId=0000258280"
		,"http://market.olleh.com/appDetail?ptype=C&pid=51200007471012"
		,"http://adp.uplus.co.kr:8002/web/appraisal/appraisal_main.dn?pid=Q02010108670&mid=&shop=&hpEziCon=nologin"
		, "http://itunes.apple.com/kr/app/kartrider-rush/id422264960?mt=8"
		, "http://itunes.apple.com/us/app/kartrider-rush/id422264960?mt=8"
	};
    void ViewLTEService()
    {
    }
    void GoMoreGames()
    {
    }
    void GoKartRush()
    {
    }
    void GoCyletix()
    {
    }
}
