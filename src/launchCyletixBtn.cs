/*
 * Routes the four social buttons (add friend, friend list, invite list, logout) to the MenuScene
 * found at Start: each handler sends MenuScene a named message through SendMessage and then
 * deactivates the parent panel with all its children.
 */
using UnityEngine;

public class launchCyletixBtn : MonoBehaviour {
	
	public UIButton Btn;
	
	private GameObject go;
	private Component[] btnArray;
	
	private MenuScene menuScene;
	
	void Start () {
		// FindObjectOfType returns the first MenuScene in the scene, or null if there is none, in
		// which case the handlers fail at SendMessage.
		menuScene = (MenuScene)FindObjectOfType(typeof(MenuScene));
		
		go = transform.parent.gameObject;
		btnArray = go.GetComponentsInChildren(typeof(UIButton), true);
		
		for(int i=0; i<btnArray.Length; i++){
			if(btnArray[i].name == "cyletix_addFriend" || btnArray[i].name == "cyletix_friendList" || btnArray[i].name == "cyletix_inviteList" || btnArray[i].name == "cyletix_logout"){
				Btn = (UIButton)btnArray[i];
				Btn.scriptWithMethodToInvoke = this;
			}
		}
		
	}
	
	void Update () {
	}
	
	void cyletix_friendList() {
		menuScene.SendMessage("FriendListButtonClicked");
		go.SetActiveRecursively(false);
	}
	
	void cyletix_addFriend() {
		menuScene.SendMessage("FriendAddButtonClicked");
		go.SetActiveRecursively(false);
	}
	
	void cyletix_inviteList() {
		menuScene.SendMessage("FriendInviteButtonClicked");
		go.SetActiveRecursively(false);
	}
	
	void cyletix_logout() {
		menuScene.SendMessage("CyletixLogOutButtonClicked");
		go.SetActiveRecursively(false);
	}
}
