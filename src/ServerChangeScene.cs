/*
 * Builds the server picker from XML text. Start reads the saved ServerID ("-1" when none) and
 * takes the text from InitScene.statusFile. The next Update parses it once and adds a left-list
 * entry for each Server element. The entry whose id matches the saved one is also shown under
 * nearServer and becomes the ServerChange target; with no saved id, the first server does. Slot
 * holds one racer's race state, and FxClipSetting pairs an audio clip with a loop flag.
 */
using UnityEngine;


public class ServerChangeScene : MonoBehaviour {
	public UIScrollList listL;
	public UIScrollList listR;
	public UIListItemContainer listItem;
	public int count;
    public ServerChange ChangeBtn;
    public GameObject oneServer;
    public GameObject pointL;
    public GameObject pointR;
	
	public GameObject nearLogin;
	private UIListItemContainer Left;
	private UIListItemContainer Right;
	private int L;
	private int R;
	private int i;
	private bool isLeft = true;
	string _sXml ;
	int serverCount;
	string _type="0";
	string _id="0";
	string _name="0";
	string _ip="0";
	string _port="0";
	string Id="-1";
	bool isReadIn;
	// Use this for initialization
	void Start () {
        Id=PlayerPrefs.GetString("ServerID",Id);
        Debug.Log(Id);
		isReadIn = false;
		_sXml = InitScene.statusFile.text;
		isReadIn = true;
	}
	
	// Update is called once per frame
	void Update () {

		// isReadIn is cleared after the pass, so the XML is parsed on a single frame only.
		if (isReadIn)
				{
			TinyXmlReader xml = new TinyXmlReader(_sXml);
			
			while (xml.Read())
			{
				if (xml.isOpeningTag)
				{
				}
		
				if (xml.tagName =="Server" && xml.isOpeningTag)
				{
				// An empty tag becomes "MissingText". A tag absent from this element leaves the
				// previous server's value in place, since the fields are not reset between
				// servers.
				while (xml.Read("Server"))
				{
					if (xml.isOpeningTag)
					{
						if (xml.tagName =="Type") {
							_type = (xml.content == string.Empty) ? "MissingText" : xml.content; 
						}
						else if(xml.tagName == "Id") {
						_id = (xml.content == string.Empty) ? "MissingText" : xml.content;
						}	            
						else if(xml.tagName == "Name") {
						_name = (xml.content == string.Empty) ? "MissingText" : xml.content;
						}
						else if(xml.tagName == "Ip") {
						_ip = (xml.content == string.Empty) ? "MissingText" : xml.content;	
						}
						else if(xml.tagName == "Port") {
						_port = (xml.content == string.Empty) ? "MissingText" : xml.content;	
						}
						
					}
				
				}
				
					UIListItemContainer item = Instantiate(listItem) as UIListItemContainer;
					// Finding by path needs the picker instance to be named ui_server(Clone), the
					// name Unity gives an instantiated prefab called ui_server. Entries sit at y =
					// L*3, so 0, 3, 6 and so on.
					item.transform.parent = GameObject.Find("/ui_server(Clone)/ScrollManager/ScrollListL/Mover").transform;
					item.transform.position = new Vector3(0f,L*3,0f);
					L += 1;
					
					string id=_id;
					string ip=_ip;
					string port=_port;
					string name = _name;
					string region=_type;
										
					if(Id!="-1"&&Id==id){
						UIListItemContainer near = Instantiate(listItem) as UIListItemContainer;
						Debug.Log(near);
						near.transform.parent=GameObject.Find("/ui_server(Clone)/nearServer").transform;
						near.transform.localPosition=new Vector3(0f,0f,0f);
						near.GetComponentInChildren<list_server_menu_front>().SetId(id);
						near.GetComponentInChildren<list_server_menu_front>().SetIP(ip);
						near.GetComponentInChildren<list_server_menu_front>().SetPort(port);
						near.GetComponentInChildren<list_server_menu_front>().SetNearName(name);
						near.GetComponentInChildren<list_server_menu_front>().SetType(region);
						ChangeBtn.Id=(id);
						ChangeBtn.IP=(ip);
						ChangeBtn.Port=(port);
						GameObject.Find("ui_server(Clone)").
							GetComponentInChildren<ServerChange>().ChangeIPPORT(id,ip,port,region);
					}
					
					
					 // With no saved id, the first entry is made touchable and targeted, and i
					 // becomes 1 so later entries are not. With a saved id, i stays 0 and every
					 // list entry is untouchable.
					 if(i==0){
						if (Id=="-1"){
						item.GetComponentInChildren<list_server_menu_front>().SetTouch();	
						ChangeBtn.Id=(id);
						ChangeBtn.IP=(ip);
						ChangeBtn.Port=(port);
						GameObject.Find("ui_server(Clone)").
							GetComponentInChildren<ServerChange>().ChangeIPPORT(id,ip,port,region);
						i+=1;
						}else
						{
						 item.GetComponentInChildren<list_server_menu_front>().SetNoTouch();
						}
					}else
						{
						 item.GetComponentInChildren<list_server_menu_front>().SetNoTouch();	
						}
					item.GetComponentInChildren<list_server_menu_front>().SetId(id);
					item.GetComponentInChildren<list_server_menu_front>().SetIP(ip);
					item.GetComponentInChildren<list_server_menu_front>().SetPort(port);
					item.GetComponentInChildren<list_server_menu_front>().SetName(name);
					item.GetComponentInChildren<list_server_menu_front>().SetType(region);
					if (item) listL.AddItem(item);
					
				}
			
				
			}
			
			isReadIn = false;
		}
		if(serverCount==1){
			if(Left!=null){
			Left.transform.localPosition=new Vector3(0f,-1f,0f);	
			}
		}
		if(serverCount==2){
			if(Left!=null){
			Left.transform.localPosition=new Vector3(0f,-1f,0f);
			Right.transform.localPosition=new Vector3(0f,-1f,0f);	
			}
		}
	}	
}

public class Slot
{
	/// <summary>
	/// Declaration order gives LOADING the value 0 through RACE_OVER the value 4.
	/// </summary>
	public enum State
	{
		LOADING = 0,
		LOADING_DONE,
		RACING,
		GOAL_IN,
		RACE_OVER,
	}
	public string id_;
	public int index_;
	public string name_;
	public State state_;
	public int rank_;
	public float raceEndTime_;
}

public struct FxClipSetting
{
	public FxClipSetting (AudioClip clip, bool isLoop)
	{
		clip_ = clip;
		isLoop_ = isLoop;
	}
	
	public AudioClip clip_;
	public bool isLoop_;
}
