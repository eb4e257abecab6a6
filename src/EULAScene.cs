/*
 * Runs the loading stage that follows the title screen as a state machine that Update steps once
 * per frame. The stage records EULA agreement in PlayerPrefs, loads the registry and asset file,
 * and downloads pending asset bundles one at a time. It then initializes the game singletons
 * through a coroutine and switches to the MAIN stage. Start picks the first step: CHECKING_EULA
 * normally, or CHECKING_RESOURCE when iOSUtil.bIsLocalLoad skips the agreement and download steps.
 * Update and InitializeResources share bIsResourceInitialized to coordinate the resource step.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using NXMPUnity;

public class EULAScene : MonoBehaviourStage
{
	private enum EULASCENE_CHECK_STATUS
	{
		CHECKING_NONE = 0,
		CHECKING_EULA,	
		CHECKING_DIRECTORY,
		CHECKING_DOWNLOAD,
		CHECKING_FILES,
		CHECKING_RESOURCE,
		CHECKING_COMPLETE
	}

	private float cEulaVersion;
	private bool isUserAgreed;
	private EULASCENE_CHECK_STATUS currentStatus = EULASCENE_CHECK_STATUS.CHECKING_DIRECTORY;
	private int prevDownIndex = -1;

	/// <summary>
	/// Progress of resource setup: 0 not started, 1 coroutine launched, 2 finished; Update's
	/// CHECKING_RESOURCE step branches on it.
	/// </summary>
	int bIsResourceInitialized = 0;

	private GameObject loadingBar_;
	private SpriteText text_;

	private double lastInterval;

	void OnDestroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	protected override void Start()
	{
		// The loading bar shown here is removed by the same prefab name in the CHECKING_COMPLETE
		// step, so the two strings must match.
		GameObject pNGbar = MENUScript.playPrefab("comp_loading_bar");
		// Requires an object named "_text" in the scene; Find returns null without one and this
		// line throws, and every later status text goes through text_.
		text_ = (SpriteText)GameObject.Find("_text").GetComponent("SpriteText");

		lastInterval = Time.realtimeSinceStartup;

		currentStatus = EULASCENE_CHECK_STATUS.CHECKING_EULA;

		if (iOSUtil.bIsLocalLoad)
        {
            currentStatus = EULASCENE_CHECK_STATUS.CHECKING_RESOURCE;
        }
	}

	public override void ReceiveMessage(int senderId, MonoBehaviourMessage msg)
	{
		base.ReceiveMessage(senderId, msg);

		if (msg.type_ == MonoBehaviourMessageType.CHANGE_SCENE)
		{
			ReadyToChangeScene();
		}
	}

	private void Update()
	{
		switch (currentStatus)
		{
		case EULASCENE_CHECK_STATUS.CHECKING_EULA:
			isUserAgreed = true;
			if (isUserAgreed)
			{
				if (KartOptions.Instance.EulaVersion == string.Empty)
					KartOptions.Instance.EulaVersion = "0.0";
	
				// GetFloat returns 0 when the key was never saved, so on a first run any server
				// version above 0 counts as newer.
				cEulaVersion = PlayerPrefs.GetFloat("MyEulaVersion");
				KartOptions.Instance.EulaAgreed = PlayerPrefs.GetInt("MyEulaAgreed");

                // Convert.ToSingle parses the server string with the current culture; for example,
                // server "1.2" against a stored 1.0 gives 1.2 > 1.0 and adopts the new version.
                if (System.Convert.ToSingle(iOSUtil.cEulaVersion) > cEulaVersion || KartOptions.Instance.EulaNext == 0)
				{
					string eulaURL = string.Format("{0}config/eula/eula-{1}-{2}.xml", iOSUtil.HttpServerName, iOSUtil.cEulaVersion, KartOptions.Instance.DefaultLanguage);

					isUserAgreed = true;
					KartOptions.Instance.EulaVersion = iOSUtil.cEulaVersion;
					Debug.Log(">>>>>KartOptions.Instance.EulaVersion:" + iOSUtil.cEulaVersion + " " + cEulaVersion + KartOptions.Instance.EulaNext);
				}
			}
			// Whatever the comparison gives, this step lasts a single frame.
			currentStatus = EULASCENE_CHECK_STATUS.CHECKING_DIRECTORY;
			break;

		case EULASCENE_CHECK_STATUS.CHECKING_DIRECTORY:
			// Loads the registry, records agreement in both the options and PlayerPrefs, and saves
			// it back, so the next launch reads these values in CHECKING_EULA.
			KartOptions.Instance.LoadRegistry();
			KartOptions.Instance.LoadAssetFile();
			Debug.Log("-----NativeHelper > UserAgreeResult : true");
			KartOptions.Instance.EulaAgreed = 1;
			PlayerPrefs.SetInt("MyEulaAgreed", 1);
            PlayerPrefs.SetFloat("MyEulaVersion", System.Convert.ToSingle(iOSUtil.cEulaVersion));
			KartOptions.Instance.EulaNext = 1;
			KartOptions.Instance.SaveRegistry();
			if (KartOptions.Instance.EulaNext == 1)
			{
				currentStatus = EULASCENE_CHECK_STATUS.CHECKING_DOWNLOAD;
			}
			break;
		case EULASCENE_CHECK_STATUS.CHECKING_DOWNLOAD:
			// Shows completed over total; for example, MaxAssetDownCount 10 with 3 names left in
			// newAssetList displays 7 of 10.
			text_.Text = string.Format(SysTextManager.Inst.GetText("INIT_ASSETBUNDLE_DOWNLOADING"), 
							iOSUtil.MaxAssetDownCount - iOSUtil.newAssetList.Count, 
							iOSUtil.MaxAssetDownCount);
			// Only one download runs at a time, guarded by isDownloading. This step leaves only
			// once newAssetList is empty, and both it and the flag are changed outside this class.
			if (iOSUtil.newAssetList.Count > 0)
			{
				if (iOSUtil.isDownloading == false)
				{
					iOSUtil.isDownloading = true;

					string assetBundleName = iOSUtil.newAssetList[0];

					StartCoroutine(iOSUtil.DownloadAssetBundle(assetBundleName));
				}
			}
			else
			{
				currentStatus = EULASCENE_CHECK_STATUS.CHECKING_FILES;
				// Tells the native Android plugin that downloads are done; the using block
				// disposes the Java class handle.
				using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.cyletix.kartriderrush.core.natives"))
				{
					pluginClass.CallStatic("PushGameState", "Download_Finish");
				}
			}
			break;
		case EULASCENE_CHECK_STATUS.CHECKING_FILES:
			// Spends one frame showing the wait text before the resource setup runs.
			currentStatus = EULASCENE_CHECK_STATUS.CHECKING_RESOURCE;
			text_.Text = string.Format(SysTextManager.Inst.GetText("INIT_WAIT_FORAMOMENT"));
			break;

		case EULASCENE_CHECK_STATUS.CHECKING_RESOURCE:

			switch (bIsResourceInitialized)
			{
				case 0:
					// Raising the counter to 1 first keeps later frames, which fall into case 1,
					// from starting the setup again while it runs.
					++bIsResourceInitialized;
					base.Start();
					RegistMonoBehaviour(512);
					StartCoroutine(InitializeResources());
					break;
				case 1:
					break;
				// Reached on the frame after InitializeResources sets the counter to 2.
				case 2:
					StageController.Instance.ChangeStage(StageType.MAIN);
					StageController.Instance.PlaySound(StageController.FxType.CLICK);
					currentStatus = EULASCENE_CHECK_STATUS.CHECKING_COMPLETE;
					break;
				default:
					break;
			}
			break;

		case EULASCENE_CHECK_STATUS.CHECKING_COMPLETE:
			// Runs once, then CHECKING_NONE leaves Update idle for the rest of the scene.
			shopManager.Instance.RequestProductInfo();
			MENUScript.removePrefab("comp_loading_bar");
			currentStatus = EULASCENE_CHECK_STATUS.CHECKING_NONE;
			break;

            case EULASCENE_CHECK_STATUS.CHECKING_NONE:
            break;
		}
	}

	/// <summary>
	/// StartCoroutine runs this body up to its only yield at once, so all setup and the counter
	/// reaching 2 happen inside the call that launches it. Update then switches stages on the next
	/// frame.
	/// </summary>
	private IEnumerator InitializeResources()
	{
		if (Env.IsDesktop == false)
		{
			// 세로 방향은 고려할 필요가 없다.
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToLandscapeLeft = true;
		}
		
		StageController.Instance.BeginStage();
		
		KartOptions.Instance.LoadRegistry();
		KartOptions.Instance.SelectedMenu = 0;

		Statistics.Instance.Initialize();

		shopManager.Instance.InitializeStore();
		GarageManager.Instance.Initialize();
		MaterialManager.Instance.Initialize();
		userData.Instance.Initialize();

		MonoBehaviourMessageFactory.Instance.Initialize();
		
		// -1 marks an unset controller, which defaults to 1 before being cast to
		// InputControllerType.
		if (KartOptions.Instance.Controller == -1)
			KartOptions.Instance.Controller = 1;
		
		InputController.Instance.Type = (InputControllerType) KartOptions.Instance.Controller;
		
		if (KartOptions.Instance.IsDefaultUserNameSet() == false)
		{
			KartOptions.Instance.DefaultUserName = "RUSH";
		}
		
		if (KartOptions.Instance.DefaultUserSN == string.Empty || KartOptions.Instance.DefaultUserSN == string.Empty)
		{
			// An empty serial is replaced by the device's unique identifier.
			KartOptions.Instance.DefaultUserSN = SystemInfo.deviceUniqueIdentifier;
		}

		bIsResourceInitialized = 2;
		yield return null;
	}
}
