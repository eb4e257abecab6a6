using UnityEngine;

/// <summary>
/// One entry in the login server list. It stores the server's connection data and shows its type
/// tag and whether it is selected.
/// </summary>
public class list_server_menu_front : MonoBehaviour {

	public string 		id;											//서버 ID
	public string		ip;											//IP
	public string 		port;										//PORT
	public string 		Type_;										//서버타입(0:일반,1:신규,2:추천)
	public SpriteText	name;										//서버 이름 텍스트
	public string 		serverName;
	public Texture2D 	bg_full;									//서버 타입 이미지(FULL:인원포화)
	public Texture2D 	bg_maintenance;								//서버 타입 이미지(maintenance:점검중)
	public Texture2D 	bg_normal;									//서버 타입 이미지(normal:일반)
	public Texture2D 	bg_new;										//서버 타입 이미지(NEW:신규)
	public Texture2D 	no_selectImg;								//서버 목록에서 선택 안된 이미지
	public Texture2D 	selectImg;									//서버 목록에서 선택 된 이미지
	public Texture2D 	bg_hot;										//서버 타입 이미지(HOT:추천)
	public GameObject 	bg;											//서버 타입 이미지 표시용
	public GameObject	selectbg;									//서버 목록 선택 이미지 표시용
	public GameObject   tagbg;
	public bool isNearLogin;
	

	private IUIListObject newItem;    
	
	private AutoSprite selected;
	private Texture2D texture;
	private GameObject go;

	// Use this for initialization
	void Start () {
	
	}



	void Update () {
		
	}


	/**
	 * @Brief : 서버 IP 설정
	 * @param  _ip : IP정보
	 * @return void
 	 */
	public void SetIP( string _ip ){
		ip = _ip;
	}
	
	/**
	 * @Brief : 서버 PORT 설정
	 * @param  _port : PORT정보
	 * @return void
 	 */
	public void SetPort( string _port ){
		port = _port;			
	}


	/**
	 * @Brief : 서버 ID 설정
	 * @param  _id : ID정보
	 * @return void
 	 */
	public void SetId( string _id ){
		id = _id;			
	}
	
	
	/**
	 * @Brief : 서버 이름 설정
	 * @param  _name : 서버 이름
	 * @return void
 	 */
	public void SetName( string _name ){
		name.text = _name;
		serverName = _name;
	}	
	
	/// <summary>
	/// Marks the entry as the near-login server. Its name gets the localized NEAR_LOGIN prefix, and
	/// touchArea then takes the near-login path.
	/// </summary>
	public void SetNearName( string _name ){
		name.text = SysTextManager.Inst.GetText("NEAR_LOGIN")+_name;
		serverName = SysTextManager.Inst.GetText("NEAR_LOGIN")+_name;
		isNearLogin = true;
	}
	
	/**
	 * @Brief : 서버 타입 설정
	 * @param  _type : 서버 타입(0:일반,1:신규,2:추천,3:FULL,4:점검)
	 * @return void
 	 */
	public void SetType( string _type ){
		// Type_ is stored even for values other than 0 to 4; those leave the tag texture as it
		// was.
		Type_ = _type;
		if(_type == "0"){
			tagbg.renderer.material.mainTexture = bg_normal;
		}
		if(_type == "1"){
			tagbg.renderer.material.mainTexture = bg_new;
		}
		if(_type == "2"){
			tagbg.renderer.material.mainTexture = bg_hot;
		}
		if(_type == "3"){
			tagbg.renderer.material.mainTexture = bg_full;
		}
		if(_type == "4"){
			tagbg.renderer.material.mainTexture = bg_maintenance;
		}
	}
	
	
	/**
	 * @Brief : 서버 목록에서 선택 안된 이미지 표시
	 * @return void
 	 */
	public void SetNoTouch(){
		selectbg.renderer.material.mainTexture = no_selectImg;
	}

	
	/**
	 * @Brief : 서버 목록에서 선택 된 이미지 표시
	 * @return void
 	 */
	public void SetTouch(){
		selectbg.renderer.material.mainTexture = selectImg;
	}


	/**
	 * @Brief : 서버 목록을 갱신
	 * @return void
 	 */
	void RefreshList () {
		// Shows the highlight only when this entry's index matches the list's current index. It
		// needs newItem and selected, which this class never assigns.
		if(newItem.Index == MENUScript.getListIndex()){

			string path = "image/common/slot_select_bg";
			texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
			selected.renderer.material.SetTexture("_MainTex", texture);
		}else{
			string path = "image/common/alpha";
			texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
			selected.renderer.material.SetTexture("_MainTex", texture);
		}
	}
	
	
	/**
	 * @Brief : 선택한 서버 정보를 저장
	 * @return void
 	 */
	public void touchArea(){
		// A near-login entry clears only the scroll list's highlights; a normal entry also clears
		// the nearServer entries. Only one highlight stays on screen.
		if( isNearLogin == true ){
			Debug.Log("touchNear");
			list_server_menu_front[] lists = GameObject.Find("ui_server(Clone)/ScrollManager").GetComponentsInChildren<list_server_menu_front>();
			foreach(list_server_menu_front l in lists)
			{
				l.SetNoTouch();
			}
			// SetTouch runs after the clearing loop, because that loop also clears this entry.
			SetTouch();
			// Both paths send the chosen server's id, ip, port and type to ServerChange.
			GameObject.Find("ui_server(Clone)").GetComponentInChildren<ServerChange>().ChangeIPPORT(id, ip, port, Type_);
		}
		else
		{
			Debug.Log("touchArea");
			list_server_menu_front[] lists = GameObject.Find("ui_server(Clone)/ScrollManager").GetComponentsInChildren<list_server_menu_front>();
			foreach(list_server_menu_front l in lists)
			{
				l.SetNoTouch();
			}
			SetTouch();
			
			
			list_server_menu_front[] lists_near = GameObject.Find("ui_server(Clone)/nearServer").GetComponentsInChildren<list_server_menu_front>();
			foreach(list_server_menu_front l in lists_near)
			{
				l.SetNoTouch();
			}
			GameObject.Find("ui_server(Clone)").GetComponentInChildren<ServerChange>().ChangeIPPORT(id, ip, port, Type_);
		}
	}
}
