/*
 * Fills the race HUD labels found by name under the parent object. Start binds the rank, lap,
 * current-time and best-time texts, swaps their fonts, writes placeholders and sets the best time
 * once. Update then rewrites rank, lap and current time every frame from the course and play time,
 * and sends the start-game message at most once. Update writes to st_no, st_lab and st_curtime
 * without checks, so children named "no", "lab" and "curtime" must exist.
 */
using UnityEngine;

/// <summary>
/// Race screen readout: live rank, lap, current time and best time.
/// </summary>
public class comp_minimap : MonoBehaviour
{
    private GameObject go;
    private Component[] spriteTextArray;
    private SpriteText st_no;
    private SpriteText st_lab;
    private SpriteText st_besttime;
    private SpriteText st_curtime;
    private string language;
    /// <summary>
    /// Starting at 1 means a player ranked first on the first frame gets no enlargement, while any
    /// other starting rank triggers it.
    /// </summary>
    private int no = 1;
    private float bestRaceTime;
    /// <summary>
    /// False means the start message is still owed; Update sends it and then sets this true.
    /// </summary>
    private bool m_bIsSendStart = false;
    private int nTimeFlag = 10;

    void Start()
    {
        this.language = MENUScript.LANGUAGE;
        this.go = base.transform.parent.gameObject;
        this.spriteTextArray = this.go.GetComponentsInChildren(typeof(SpriteText), true);


        // Every game type except single and speed champion still has to send the start message, so
        // the flag starts false only for those.
        m_bIsSendStart = (KartManager.Instance.parameter_.gameType_ == GameType.SINGLE) == false;

		// After this line the flag is false only for single and speed champion races, so only
		// those send the start message from Update.
		if(KartManager.Instance.parameter_.gameType_ == GameType.SPEED_CHAMPION)
			m_bIsSendStart = false;

        for (int i = 0; i < this.spriteTextArray.Length; i++)
        {
            if (this.spriteTextArray[i].name == "no")
            {
                this.st_no = (SpriteText) this.spriteTextArray[i];
                // The field takes whatever changeFont returns, so later writes go to that returned
                // text object.
                this.st_no = fontManager.changeFont(this.st_no, this.language, "gradation2");
                // This placeholder, like those for curtime and lab, is replaced by the first
                // Update.
                this.st_no.Text = "2nd";
            }
            else if (this.spriteTextArray[i].name == "besttime")
            {
                this.st_besttime = (SpriteText) this.spriteTextArray[i];
				this.st_besttime = fontManager.changeFont(this.st_besttime, this.language, "normal");
				
				// Track test and AI recording runs take 0, which the check below shows as no
				// record.
				if (KartManager.Instance.parameter_.driveOption_ == DriveOption.TRACK_TEST ||
					KartManager.Instance.parameter_.driveOption_ == DriveOption.RECORD_AI)
				{
					bestRaceTime = 0.0f;
				}
				else
				{
					// The stored best time is looked up by the current list index and the game
					// mode.
					bestRaceTime = KartOptions.Instance.GetBestTime((byte) MENUScript.getListIndex(), (int) KartManager.Instance.parameter_.gameMode_);
				}
				
				// Mission, challenge and speed champion races show an empty best time instead of a
				// record or the no-record text.
				if (KartManager.Instance.parameter_.gameType_ == GameType.MISSION ||
					KartManager.Instance.parameter_.gameType_ == GameType.CHALLENGE ||
					KartManager.instance_.parameter_.gameType_ == GameType.SPEED_CHAMPION)
                {
                    Debug.Log("2222");
                    this.st_besttime.Text = string.Empty;
                }
                else
                {
                    // No stored best (0, as the track lists read it) or a best time of 9000 seconds or
                    // more is treated as no record.
                    if (this.bestRaceTime == 0f || this.bestRaceTime >= 9000f)
                    {
                        this.st_besttime.Text = MenuTextManager.Inst.GetText("MAIN_ITEMSPEED_NO_RECORD");
                    }
                    else
                    {
                        // Time is shown as minutes:seconds:hundredths, so 83.456 s becomes
                        // "1:23:45".
                        int min = (int) this.bestRaceTime / 60;
                        int sec = (int) this.bestRaceTime % 60;
                        float ms = this.bestRaceTime - ((int) this.bestRaceTime);
                        ms = ms * 100f;

                        string timerString = string.Format("{0}:{1:00}:{2:00}", min, sec, (int) ms);
                        this.st_besttime.Text = timerString;
                    }
                }
            }
            else if (this.spriteTextArray[i].name == "curtime")
            {
                this.st_curtime = (SpriteText) this.spriteTextArray[i];
                this.st_curtime = fontManager.changeFont(this.st_curtime, this.language, "gradation3");
                this.st_curtime.Text = "0:34:28";
            }
            else if (this.spriteTextArray[i].name == "lab")
            {
                this.st_lab = (SpriteText) this.spriteTextArray[i];
                this.st_lab = fontManager.changeFont(this.st_lab, this.language, "gradation3");
                this.st_lab.Text = "1/2";
            }
        }
    }

    void Update()
    {
        // GetMyRank is zero-based; one is added for display.
        int mrank = 1 + KartManager.Instance.goCourse_.GetMyRank();

        // A rank change enlarges the label, and it shrinks back after 11 unchanged frames.
        if (no != mrank)
        {
            no = mrank;
            st_no.SetCharacterSize(2.5f);

            nTimeFlag = 10;
        }
        else
        {
            nTimeFlag--;

            if (nTimeFlag < 0)
                st_no.SetCharacterSize(1.5f);
        }

        // Only ranks 1 to 6 get a suffix; any other rank keeps the previous text.
        if (no == 1)
            st_no.Text = string.Format("{0}st", no);
        else if (no == 2)
            st_no.Text = string.Format("{0}nd", no);
        else if (no == 3)
            st_no.Text = string.Format("{0}rd", no);
        else if (no == 4)
            st_no.Text = string.Format("{0}th", no);
        else if (no == 5)
            st_no.Text = string.Format("{0}th", no);
        else if (no == 6)
            st_no.Text = string.Format("{0}th", no);

        // The lap count is read for the player's kart index and shown over the course's maximum
        // lap.
        int mylap = KartManager.Instance.goCourse_.GetLap((int)KartManager.PLAYER_KART_IDX);
        int maxlap = KartManager.Instance.goCourse_.MaxLap;

        string lapStr = string.Format("{0}/{1}", mylap, maxlap);
        st_lab.Text = lapStr;

        float playTime = KartManager.Instance.GetPlayTime();

        // The start message goes once, on the first frame with a positive play time.
        if (playTime > 0f && m_bIsSendStart == false)
        {
            m_bIsSendStart = true;

            MonoBehaviourMessage2Param<int, int> mess = (MonoBehaviourMessage2Param<int, int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
            // The message carries the start-game protocol id for the game client.
            mess.Initialize((int)MonoBehaviourTarget.RushClient, (int)enProtocol.C2S_START_GAME);

            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourTarget.RushClient, (int)enMessageCenterTarget.RushClient, mess);            
        }

        // Play time uses the same minutes:seconds:hundredths format as the best time, so 62.5 s
        // gives min 1, sec 2, ms 50 and shows "1:02:50".
        int min = (int)playTime / 60;
        int sec = (int)playTime % 60;
        float ms = playTime - ((int)playTime);
        ms = ms * 100f;

        string timerString = string.Format("{0}:{1:00}:{2:00}", min, sec, (int)ms);
        st_curtime.Text = timerString;
    }
}
