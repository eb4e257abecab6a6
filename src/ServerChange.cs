using UnityEngine;

/// <summary>
/// The server picker's target: ChangeIPPORT makes the chosen server the login server and keeps
/// its id as the saved ServerID.
/// </summary>
public class ServerChange : MonoBehaviour
{
    public string Id;
    public string IP;
    public string Port;

    public void ChangeIPPORT(string id, string ip, string port, string region)
    {
        Id = id;
        IP = ip;
        Port = port;
        PlayerPrefs.SetString("ServerID", id);
        RushServerInfo.serverInfo.m_ip[(int)RushServerType.TYPE_LOGIN] = ip;
        RushServerInfo.serverInfo.m_port[(int)RushServerType.TYPE_LOGIN] = int.Parse(port);
    }

    /// <summary>
    /// The picker's button: closes the picker (the menu opens it again after the next platform
    /// sign-in) and has the menu log in to the chosen server.
    /// </summary>
    void OnChangeBtn()
    {
        Destroy(GameObject.Find("ui_server(Clone)"));
        GameObject stage = GameObject.Find("stage");
        stage.GetComponent<MenuScene>().isShowServer = false;
        stage.SendMessage("ServerLoginFinish", 1);
    }
}
