/*
 * Shows the red-versus-blue camp event. Start calls init to find the gauges, texts and close
 * button by name, then reads the event time and camp win totals from EventManager. It writes these
 * out and turns the totals into percentages that set the labels' brightness and the red gauge's
 * width.
 */
using UnityEngine;
using System;

public class popup_event : MonoBehaviour {
		/// <summary>
		/// Indexes EventManager.CampTotalWin with this class's own tagCamp, which uses the same RED
		/// 0 and BLUE 1 values.
		/// </summary>
		public enum tagCamp
		{
			RED	= 0,
			BLUE	= 1,
			
			CAMP_MAX,
		}
		private GameObject GameObj;
		private Component[] spriteArray;
		private Component[] textArray;
		private Component[] btnArray;
		private AutoSprite[] sp_gauge	 = new AutoSprite[2];
		private SpriteText[] st_winrate = new SpriteText[2];
		private SpriteText[] st_win = new SpriteText[2];
		private int nBlueWin = 0;
		private int nRedWin = 0;
		private SpriteText st_time;
		private UIButton btn_Close;
		private float fRedWidth;
		private float fBludWidth;
		private float fGaugeWidth = 14.3298f;
		
		void init()
		{
			GameObj = transform.gameObject;
			spriteArray = GameObj.GetComponentsInChildren(typeof(AutoSprite), true);
			foreach(AutoSprite sp in spriteArray)
			{
				if (sp.name == "red")
				{
					sp_gauge[(int) tagCamp.RED] = sp;
				}
				else if (sp.name == "blue")
				{	
					sp_gauge[(int) tagCamp.BLUE] = sp;
				}
			}
			textArray = GameObj.GetComponentsInChildren(typeof(SpriteText), true);
			string language = MENUScript.LANGUAGE;
			
			foreach(SpriteText st in textArray)
			{
				
				if (st.name == "red_text")
				{
					st_win[(int) tagCamp.RED] = st;
				}
				else if (st.name == "blue_text")
				{					
					st_win[(int) tagCamp.BLUE]= st;
				}
				else if (st.name == "persent_text")
				{
					SpriteText st_per = st;
				}
				else if (st.name == "persent_red_text")
				{
					st_winrate[(int) tagCamp.RED] = st;
				}
				else if (st.name == "persent_blue_text")
				{
					st_winrate[(int) tagCamp.BLUE] = st;
					
				}
				else if (st.name == "time_text")
				{
					st_time = st;
				}
				
			}
			
			btnArray = GameObj.GetComponentsInChildren(typeof(UIButton), true);
			foreach(UIButton btn in btnArray)
			{
				if (btn.name == "close_button")
				{
					btn_Close = btn;
					btn_Close.scriptWithMethodToInvoke = this;
				}
			}
		}
		void Start () 
		{
			init();
			
			nRedWin = EventManager.Instance.CampTotalWin[(int) tagCamp.RED];
			nBlueWin = EventManager.Instance.CampTotalWin[(int) tagCamp.BLUE];
			
			st_time.Text = cvtEventTime(EventManager.Instance.CampEventTime);
			st_win[(int) tagCamp.RED].Text = string.Format("{0}", iOSUtil.cvtNum(nRedWin));
			st_win[(int) tagCamp.BLUE].Text = string.Format("{0}", iOSUtil.cvtNum(nBlueWin));
			
			//게이지 구해보자
			int TotalWin = nRedWin + nBlueWin;
			// No wins splits 50/50; otherwise red's share is rounded to a whole percent and blue
			// gets the rest, so the two sum to 100. Example: 2 red and 1 blue win give 66.67,
			// rounded to 67, leaving 33.
			int nRedRate = TotalWin == 0 ? 50 : System.Convert.ToInt32((float)nRedWin/TotalWin*100.0f);
			int nBlueRate = 100 - nRedRate;
			
			
			st_winrate[(int) tagCamp.RED].Text = string.Format("{0}%", nRedRate);
			// The larger share is drawn at full alpha and the smaller at half; at 50/50 both are
			// half.
			st_winrate[(int) tagCamp.RED].Color = nRedRate >nBlueRate ?new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
			
			st_winrate[(int) tagCamp.BLUE].Text = string.Format("{0}%",nBlueRate);
			st_winrate[(int) tagCamp.BLUE].Color = nBlueRate > nRedRate ?new Color(1.0f, 1.0f, 1.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
			
			fRedWidth = fGaugeWidth  *nRedRate * 0.01f;
			fBludWidth = fGaugeWidth *nBlueRate* 0.01f;

			//게이지 줄이자.
			
			sp_gauge[(int) tagCamp.RED].transform.localScale = new Vector3(nRedRate *0.01f, 1.0f, 1.0f);
		}
		
		private void closeDidRelease()
		{
			MENUScript.removePrefab("popup_vs");
		}
		
		private string cvtEventTime(DateTime dt)
		{
			// Month, day, hour and minute are zero-padded to two digits, with three spaces between
			// date and time.
			return string.Format("{0}/{1:00}/{2:00}   {3:00}:{4:00}",dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute);
		}
}
