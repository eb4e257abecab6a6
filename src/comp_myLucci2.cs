/*
 * Shows the player's Lucci and Silver amounts in child labels and refreshes them every frame from
 * KartOptions. Start finds the labels by name, applies the normal font, and shows the child
 * ChargeBtn button only when iOSUtil.isCanCharge is true.
 */
using System;
using UnityEngine;

public class comp_myLucci2 : MonoBehaviour
{
    private GameObject go;
    private Component[] spriteTextArray;
    private Component[] uiBtnArray;

    private SpriteText st_lucci;
    private SpriteText st_rp;
    private SpriteText st_silver;
    private SpriteText st_point;
    private SpriteText mainmenu_myInfo_mypower_text;

    void Start()
    {
        this.go = base.transform.parent.gameObject;
        this.spriteTextArray = this.go.GetComponentsInChildren(typeof(SpriteText), true);

        // Inactive children are included, so a hidden charge button can still be found and shown.
        this.uiBtnArray = this.go.GetComponentsInChildren(typeof(UIButton), true);
        for (int i = 0; i < this.uiBtnArray.Length; i++)
        {
            if (this.uiBtnArray[i].name == "ChargeBtn")
            {
                uiBtnArray[i].gameObject.SetActive(iOSUtil.isCanCharge);
                break;
            }
        }



        // Both name checks run for each child, and a later duplicate replaces the earlier match.
        for (int i = 0; i < this.spriteTextArray.Length; i++)
        {
            if (this.spriteTextArray[i].name == "myLucci_title")
            {
                this.st_lucci = (SpriteText) this.spriteTextArray[i];
                this.st_lucci = fontManager.changeFont(this.st_lucci, MENUScript.LANGUAGE, "normal");
                this.st_lucci.Text = KartOptions.Instance.Lucci.ToString();
            }
           
            if (this.spriteTextArray[i].name == "mainmenu_myInfo_diamond_text")
            {
                this.st_silver = (SpriteText) this.spriteTextArray[i];
                this.st_silver = fontManager.changeFont(this.st_silver, MENUScript.LANGUAGE, "normal");
                this.st_silver.Text = KartOptions.Instance.Silver.ToString();
            }
        }
    }

    public void ChargeBtn()
    {
        // Sends the same five strings as comp_menuChallenge.ChargeBtn: two fixed strings, the
        // notify "ip:port", then the user serial and user name.
        String[] ssList = { "YOUR_RECEIPT_KEY", "YOUR_SENDER_ID", KartOptions.Instance.CharegeNotifyIP + ":" + KartOptions.Instance.ChargeNotifyPort,
                                KartOptions.Instance.DefaultUserSN, KartOptions.Instance.DefaultUserName };

        iOSEvent.ChargeRequest(ssList);
    }

    void Update()
    {

        // Rewritten every frame so that changes in KartOptions appear without reopening the panel.
        this.st_lucci.Text = KartOptions.Instance.Lucci.ToString();
        this.st_silver.Text = KartOptions.Instance.Silver.ToString();
    }
}
