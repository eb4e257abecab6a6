/*
 * Shows one shared waiting overlay while one or more tagged operations run, and hides it when all
 * have finished or a timeout expires. RushUIManager instantiates the overlay prefab once, keeps
 * the set of active tags, and registers itself as the stop callback of the overlay's RushUILoading
 * component. That component counts seconds with InvokeRepeating and reports type 0 for a normal
 * stop or 1 for a timeout, which the manager turns into removing one tag or clearing all of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class RushUILoading : MonoBehaviour
{
    private bool IsCheckLoading = false;
    short max_check_time = 0;

    public delegate void StopEventDelegate(int type, string tag);
    StopEventDelegate delegStopEvent;
    public StopEventDelegate DelegateStopEvent
    {
        set { delegStopEvent = value; }
    }

    string tagString;
    public void StartLoading(string tag, short time)
    {
        // Called again while already running, this only resets the countdown; the first tag is
        // kept.
        max_check_time = time;

        if (!IsCheckLoading)
        {
            IsCheckLoading = true;

            tagString = tag;
            //InvokeRepeating相比Update占用的机器资源更少，如果一个方法不需要每帧执行一次采用InvokeRepeating是最好的选择  
            InvokeRepeating("CheckLoadingTimer", 0f, 1f);
        }
    }

    public void StopLoading()
    {
        if (IsCheckLoading)
        {
            IsCheckLoading = false;

            CancelInvoke("CheckLoadingTimer");

            max_check_time = -1;

            // Requires DelegateStopEvent to have been set; RushUIManager.Load assigns it.
            delegStopEvent(0, tagString);
            tagString = null;
        }
    }

    void CheckLoadingTimer()
    {
        // The first call comes at once, so a time of 10 reaches 0 on the tenth call, about nine
        // seconds after start.
        max_check_time--;
        if (max_check_time <= 0)
        {
            IsCheckLoading = false;
            CancelInvoke("CheckLoadingTimer");

            max_check_time = -1;
            delegStopEvent(1, tagString);
            tagString = null;
        }
    }
}

public class RushUIManager
{
    private static RushUIManager instance_ = null;
    public static RushUIManager Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new RushUIManager();
                instance_.Init();
            }
            return instance_;
        }
    }

    GameObject loading_obj;

    List<string> tagCollection;
    private void Init()
    {
        if (tagCollection == null)
        {
            tagCollection = new List<string>();
        }
    }

	private RushUILoading loading;
    public void Load()
    {
        string ui_prefab_name;
        ui_prefab_name = "Prefabs/default/controller/ui_login_wait";

        if (Resources.Load(ui_prefab_name) && loading_obj == null)
        {
            loading_obj = (GameObject)GameObject.Instantiate(Resources.Load(ui_prefab_name));
			
			// Unity names the instantiated copy with a "(Clone)" suffix, which is the name this
			// lookup finds.
			loading = GameObject.Find("ui_login_wait(Clone)").GetComponent<RushUILoading>();
			if(loading != null)
			{
				loading.DelegateStopEvent = this.OnUIStopEvent;
			}
        }
    }

    public void OnUIStopEvent(int type, string tag)
    {
        // The count check prevents recursion: StopLoading empties the tags before calling
        // loading.StopLoading, whose callback then arrives with no tags and does nothing.
        if (loading_obj && tagCollection.Count > 0)
        {
			switch(type)
			{
			case 0 :
                StopLoading(tag);
				break;
			case 1 :
				AllStopLoading();
				break;
			}
        }
    }

    public void StartLoading(string tag, short time)
    {
        Load();

        if (tagCollection != null)
        {
            if (!tagCollection.Contains(tag))
            {
                tagCollection.Add(tag);
            }

            if (loading_obj != null)
            {
                loading_obj.SetActiveRecursively(true);
            }

            if (loading != null)
            {
                loading.StartLoading(tag, time);
            }
        }
    }

    public void StopLoading(string tag)
    {
        if (tagCollection != null)
        {
            if (tagCollection.Contains(tag))
            {
                tagCollection.Remove(tag);
            }

            if (tagCollection.Count <= 0)
            {
                if (loading_obj != null)
                {
                    loading_obj.SetActiveRecursively(false);
                    loading.StopLoading();

                    KartManager.Instance.SetNetworkProc(false);
                }
            }
        }
    }

    public void AllStopLoading()
    {
        if (tagCollection != null)
        {
            tagCollection.Clear();
            StopLoading(null);
        }
    }
}
