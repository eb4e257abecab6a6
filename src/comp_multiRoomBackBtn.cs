/*
 * Handles a multiplayer room's back button: Start makes this component the method target of the
 * child UIButton named menuBack_Btn, and clickBtn leaves the room and returns the menu to
 * MP_MULTI. ButtonStop and ButtonReset turn the button's collider off and on.
 */
using UnityEngine;


public class comp_multiRoomBackBtn : MonoBehaviour
{
    public UIButton Btn;
    private GameObject go;
	private Component[] btnArray;  

    void Start()
    {
		this.go = base.transform.parent.gameObject; 
		this.btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
		
		for(int i = 0; i < this.btnArray.Length; i++)
		{
			if( this.btnArray[i].name == "menuBack_Btn" )
			{
                this.Btn = (UIButton)this.btnArray[i];
                // Every match is assigned, so with duplicate names the last button found is kept.
                this.Btn.scriptWithMethodToInvoke = this;
            }
        }
    }
    private void clickBtn()
    {       
        // Room number 0 clears the user dictionary and sends S2S_GAME_HURRY_FINISH_BACK as a
        // server message to the server target.
        if( userData.instance_.mWaitRoomData.RoomNumber == 0 )
        {
            userData.instance_.mUserDataDict.Clear();

            MonoBehaviourMessage2Param<int,int> mess = (MonoBehaviourMessage2Param<int,int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHSERVER_MESSAGE);
            mess.Initialize((int)MonoBehaviourTarget.RushClient, (int)enProtocol.S2S_GAME_HURRY_FINISH_BACK);

            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourTarget.RushClient,(int)enMessageCenterTarget.RushServer,mess);
        }
        else
        {
			// While a game is running, a click only disables the button and leaves the menu
			// unchanged.
			if(userData.Instance.mWaitRoomData.bInGame)
			{
				this.Btn.collider.enabled = false;
				return;
			}
			
            // Any other room sends the same code as a client message to the client target.
            MonoBehaviourMessage2Param<int,int> mess = (MonoBehaviourMessage2Param<int,int>)MonoBehaviourMessageFactory.Instance.GetMessage(MonoBehaviourMessageType.RUSHCLIENT_MESSAGE);
            mess.Initialize((int)MonoBehaviourTarget.RushClient, (int)enProtocol.S2S_GAME_HURRY_FINISH_BACK);

            MonoBehaviourExCenter.Instance.SendMessage((int)MonoBehaviourTarget.RushClient,(int)enMessageCenterTarget.RushClient,mess);
        }

        MENUScript.SetCurrentMenu((int)MENUScript.SUBMENU_CONTENTS_STR.MP_MULTI);
    }
	
	private void ButtonStop()
    {
        this.Btn.collider.enabled = false;
    }

    private void ButtonReset()
    {
        this.Btn.collider.enabled = true;
    }

    private void BecameHost()
    {
    }

    private void GameUserChanged()
    {
    }

    private void GameTrackChanged()
    {
    }

    private void GameModeChanged()
    {
    }

    private void RefreshList()
    {
    }

    private void ReadyStatusChanged()
    {
    }
}
