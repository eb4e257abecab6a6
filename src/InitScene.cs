/*
 * Boots the game on its title screen. Start reads the server address from the native Android
 * plugin, sets the language, finds the prompt text, and prepares store, version and download
 * paths, optionally copying bundled assets. It also starts the prompt blinking. Update then walks
 * CHEKING_CHEAT, CHECKING_INTERNET, CHECKING_XML, CHECKING_VERSION and CHECKING_UPDATE to
 * CHECKING_COMPLETE. In CHECKING_XML an inner sequence keyed on iOSUtil.isXMLParsingDone polls WWW
 * requests started by iOSUtil coroutines; some of its values are only set by iOSUtil methods. In
 * CHECKING_COMPLETE, any key or touch loads the "track_eula" level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class InitScene : MonoBehaviour
{
	private enum INITSCENE_CHECK_STATUS
	{
		CHECKING_INTERNET = 0,
		CHECKING_VERSION,
		CHECKING_XML,
		CHECKING_UPDATE,
		CHECKING_COMPLETE,
		CHECKING_LTE_JOIN,
		CHEKING_CHEAT
	}
	
	/// <summary>
	/// Update does nothing in CHECKING_LTE_JOIN; Start replaces this value before the first Update.
	/// </summary>
	private INITSCENE_CHECK_STATUS currentStatus = INITSCENE_CHECK_STATUS.CHECKING_LTE_JOIN;
	private bool isUpdateRequired;

	public SpriteText PushMe;
	public AutoSprite background;

	/// <summary>
	/// Filled by ReadIn with the server definition request.
	/// </summary>
	public static WWW statusFile;

	private bool bVisibleText = false;

	void OnDestroy()
	{
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Finds the background sprite named "backImg", where a later match overwrites an earlier one.
	/// It also finds the first SpriteText named "PushMe", swaps its font for the current language
	/// and hides it until the blink timer toggles it.
	/// </summary>
	void Init()
	{
		UnityEngine.Object[] wideSprite = GameObject.FindObjectsOfType(typeof(AutoSprite)) ;
		for (int i = 0; i < wideSprite.Length; i++)
		{
			
			if(wideSprite[i].name == "backImg")
			{
				background = (AutoSprite)wideSprite[i];
				
			}
				
		}
		
		UnityEngine.Object[] wideSpriteText = GameObject.FindObjectsOfType(typeof(SpriteText)) ;
		for (int i = 0; i < wideSpriteText.Length; i++)
		{
			
			if(wideSpriteText[i].name == "PushMe")
			{
					PushMe = (SpriteText)wideSpriteText[i];
					PushMe = fontManager.changeFont(PushMe, iOSUtil.Language(), "normal");
					PushMe.Text = SysTextManager.Inst.GetText("INIT_WAIT_FORAMOMENT");
					
					PushMe.gameObject.SetActive(bVisibleText);
					
					break;
			}
				
		}
	}
		
	
	IEnumerator startTextUpdate()
	{
		// InvokeRepeating locates TextUpdate by name, so renaming that method stops the blinking;
		// it first fires at once and then every 0.5 s.
		InvokeRepeating ("TextUpdate", 0f, 0.5f);
		yield return null;
	}

	void TextUpdate ()
	{
		if (PushMe != null)
		{				
			// Each call flips visibility, giving 0.5 s shown and 0.5 s hidden.
			bVisibleText = !bVisibleText;
			PushMe.gameObject.SetActive(bVisibleText);
		}
	}

	void Start()
	{
		AndroidJavaClass pluginClass = new AndroidJavaClass("com.cyletix.kartriderrush.core.natives");
        // This value is used as a plain prefix for request URLs, as in ReadIn.
        iOSUtil.HttpServerName = pluginClass.CallStatic<string>("getHttpIp");
		// The saved or system language comes before Init, whose prompt text builds the system texts.
		iOSUtil.SetLanguage();
		Init();
		Application.runInBackground = true;
		
		// 최초 구동 여부 확인...
		if (KartOptions.Instance.IsFirstRun())
		{
			PlayerPrefs.SetInt("SOUND", 1);
			PlayerPrefs.Save();
		}

		iOSUtil.SetStoreType();
		iOSUtil.GetVersion();
		iOSUtil.SetDownloadAssetPath();

		if (iOSUtil.bIsPowerManager)
		{
			// Holds a wake lock and has the plugin copy assets into
			// persistentDataPath/assetbundles/.
			AndroidJavaClass android = new AndroidJavaClass("com.cyletix.kartriderrush.core.natives");
			android.CallStatic("acquireWakeLock");

            string sCacheDir = Application.persistentDataPath + "/assetbundles/";
            android.CallStatic("firstcopyAssets", sCacheDir);
		}

		currentStatus = INITSCENE_CHECK_STATUS.CHEKING_CHEAT;

	
		StartCoroutine(startTextUpdate());
		
		StageController.Instance.SetBgm(StageType.NONE);
		StageController.Instance.BeginStage();

        iOSUtil.GetAllPhoto();

	}

	private void joinLteService(string httpservername)
	{
		try 
		{
			// Both the normal and the failure path continue at CHEKING_CHEAT.
			currentStatus = INITSCENE_CHECK_STATUS.CHEKING_CHEAT;
		}
		catch (Exception exception) 
		{
			Debug.LogError(("ERROR : " + exception.ToString()));
			currentStatus = INITSCENE_CHECK_STATUS.CHEKING_CHEAT;
		}
	}

	IEnumerator ReadIn()
	{
        // Assigns statusFile before yielding, so the request object is visible to others while it
        // downloads; the coroutine resumes when it completes.
        yield return statusFile = new WWW(iOSUtil.HttpServerName + iOSUtil.sKartVersion + "/ServerDefinition.xml");
	}

	/// <summary>
	/// Compares dot-separated numeric parts, treating missing parts as 0. For example, "1.10"
	/// against "1.9" gives 10 &gt; 9, so positive, and "1.0" against "1" is 0. A non-numeric part
	/// makes int.Parse throw.
	/// </summary>
	private static int CompareVersion(string a, string b)
	{
		string[] pa = a.Split('.');
		string[] pb = b.Split('.');
		for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
		{
			int na = i < pa.Length ? int.Parse(pa[i], System.Globalization.CultureInfo.InvariantCulture) : 0;
			int nb = i < pb.Length ? int.Parse(pb[i], System.Globalization.CultureInfo.InvariantCulture) : 0;
			if (na != nb)
				return na.CompareTo(nb);
		}
		return 0;
	}
	
	void Update()
	{
		switch (currentStatus)
		{
			case INITSCENE_CHECK_STATUS.CHECKING_LTE_JOIN:
			{				
			}
			break;
			case INITSCENE_CHECK_STATUS.CHEKING_CHEAT:
			{
				currentStatus = INITSCENE_CHECK_STATUS.CHECKING_INTERNET;				
			}
			break;
			case INITSCENE_CHECK_STATUS.CHECKING_INTERNET:
			{
				AndroidJavaClass pluginClass = new AndroidJavaClass("com.cyletix.kartriderrush.core.natives");
				pluginClass.CallStatic("PushGameState", "Download_Assets");
				
				currentStatus = INITSCENE_CHECK_STATUS.CHECKING_XML;

				// Local loads skip the remote kart XML and read packaged files in CHECKING_XML.
				if (iOSUtil.bIsLocalLoad == false)
					StartCoroutine(iOSUtil.GetKartplusXml());
			}
			break;
			case INITSCENE_CHECK_STATUS.CHECKING_XML:
			{
				// A required upgrade quits on any key, while the XML steps below keep running in
				// the meantime.
				if (iOSUtil.isVersionNeedUp == true)
				{
					if ((bool) Input.anyKeyDown)
					Application.Quit();
				}
				
				if (iOSUtil.bIsLocalLoad == true)
				{
                	// Reads the seven definition files from Resources and goes straight to
                	// CHECKING_COMPLETE, skipping the version check.
                	MenuAssetDefinitionManager.Instance.Initialize((TextAsset) Resources.Load("Xml/MenuDefinition"));
                    KartAssetDefinitionManager.Instance.Initialize((TextAsset) Resources.Load("Xml/Kartdefinition"));
                    ItemAssetDefinitionManager.Instance.Initialize((TextAsset) Resources.Load("Xml/ItemDefinition"));
                    TrackAssetDefinitionManager.Instance.Initialize((TextAsset) Resources.Load("Xml/Trackdefinition"));
                    CharacterAssetDefinitionManager.Instance.Initialize((TextAsset) Resources.Load("Xml/CharacterDefinition"));
                    MissionAssetDefinitionManager.Instance.Initialize((TextAsset) Resources.Load("Xml/MissionDefinition"));
                    ShopAssetDefinitionManager.Instance.Initialize((TextAsset) Resources.Load("Xml/Productdefinition"));
                    TextManager.Instance.Initialize();
				
					currentStatus = INITSCENE_CHECK_STATUS.CHECKING_COMPLETE;
				}
				else
				{
					switch (iOSUtil.isXMLParsingDone)
					{
					case 0:
						// Waits for a finished, non-empty response; the counter's move to 1
						// happens outside this method.
						if (iOSUtil.wwwKartVerURL.isDone && iOSUtil.wwwKartVerURL.text.Length > 0)
						{
							iOSUtil.SetKartXmlData();
						}
						break;

					case 1:
						iOSUtil.isXMLParsingDone = 2;
						StartCoroutine(iOSUtil.GetAssetList());
						break;

					case 2:
						if (iOSUtil.wwwAssetListURL.isDone)
						{
							iOSUtil.SetAssetList();
							// Value 10 waits on the notice request; the step from 10 to 3 is not
							// made in this method.
							StartCoroutine(iOSUtil.StartNoticeXML());
							iOSUtil.isXMLParsingDone = 10;
						}
						break;

					case 10:
						if (iOSUtil.wwwKartNoticeURL.isDone)
						{
							iOSUtil.SetNotice();
						}
						break;

					case 3:
					{
                            // With checksums enabled, the checksum list is fetched (4); otherwise
                            // the sequence jumps to the XML downloads (6).
                            if (iOSUtil.bIsCheckSum) {
							iOSUtil.isXMLParsingDone = 4;
							
							StartCoroutine(iOSUtil.GetCheckAssetListData());
                        }
                            else {
                                iOSUtil.isXMLParsingDone = 6;
                            }
					}
					break;
						
					case 4:
						if (iOSUtil.wwwCheckAssetListURL.isDone)
						{
							iOSUtil.SetCheckAssetList();
							iOSUtil.SetMD5MyFile();
						}
						break;
						
					case 5:
						if (iOSUtil.NoticeNeedUpDate)
							StartCoroutine(iOSUtil.DownloadNotice());

						iOSUtil.CheckNewBundle();
                        break;
                        	
					case 6:
						iOSUtil.isXMLParsingDone = 7;
					
						// Starts eight downloads, indices 0 to 7, in parallel; case 7 waits until
						// nXmlFileCount reaches 8 and the notice download has finished.
						for (Int32 i = 0; i < 8; ++i)
						{
							StartCoroutine(iOSUtil.GetXmlData(i));
                        }
						break;

					case 7:
						if (iOSUtil.nXmlFileCount >= 8 && iOSUtil.NoticeDownLoadFinish)
						{
							iOSUtil.isXMLParsingDone = 8;
						}
						break;

					case 8:
						StartCoroutine(this.ReadIn());
						// Value 9 moves on the next frame without waiting for statusFile to
						// finish.
						iOSUtil.isXMLParsingDone = 9;
						break;
					case 9:
						currentStatus = INITSCENE_CHECK_STATUS.CHECKING_VERSION;
						break;

					default:
						break;
					} // switch (isXMLParsingDone)
				}
			}
			break;

			case INITSCENE_CHECK_STATUS.CHECKING_VERSION:
				string kartversion = KartOptions.Instance.KartVersion;
				// An empty local version counts as "1.0"; for example, server "1.2" compares
				// greater, is stored, and marks an update.
				string sLocalVer = kartversion.Length > 0 ? kartversion : "1.0";

				if (CompareVersion(iOSUtil.sKartVersion, sLocalVer) > 0)
				{
					KartOptions.Instance.KartVersion = iOSUtil.sKartVersion;
					currentStatus = INITSCENE_CHECK_STATUS.CHECKING_UPDATE;
					isUpdateRequired = true;
				}
				else
				{
					currentStatus = INITSCENE_CHECK_STATUS.CHECKING_COMPLETE;
				}

				// ! 데이터 다운로드 요청
				if (iOSUtil.newAssetList.Count > 0)
				{
					// Converts bytes to whole megabytes by integer division; for example,
					// 5,500,000 bytes gives 5, and anything under 1 MB gives 0, shown as 1.
					UInt64 newAssetSize = (iOSUtil.Assertlength / (1024 * 1024));
					if(newAssetSize <= 0) {
						newAssetSize = 1;
					}
					string message = string.Format(SysTextManager.Inst.GetText("INIT_ASSETBUNDLE_DOWNLOAD"), newAssetSize);
					popupManager.Instance.ShowMessageBox(2, message);
				}
				break;

			case INITSCENE_CHECK_STATUS.CHECKING_UPDATE:
				// Either branch ends at CHECKING_COMPLETE; the update flag is only cleared.
				if (isUpdateRequired == true)
				{
					isUpdateRequired = false;
					currentStatus = INITSCENE_CHECK_STATUS.CHECKING_COMPLETE;
				}
				else
				{
					currentStatus = INITSCENE_CHECK_STATUS.CHECKING_COMPLETE;
				}
			break;

			case INITSCENE_CHECK_STATUS.CHECKING_COMPLETE:
				// Sets the prompt every frame; any key or touch resets the kart stage parameter to
				// NONE before loading the next level.
				PushMe.Text = SysTextManager.Inst.GetText("INIT_TOUCH_SCREEN");
				if ((bool) Input.anyKeyDown)
				{
					KartManager.Instance.parameter_.Stage = StageType.NONE;
					Application.LoadLevel("track_eula");
				}
			break;
		} // switch (currentStatus)
	}
}
