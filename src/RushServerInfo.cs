/*
 * Keeps per-server connection state in a lazily created singleton: the IP, port and session key
 * arrays are indexed by a RushServerType value cast to int, and one login ticket is shared by all
 * servers. The constructor sizes the arrays to eMaxRushServer and calls ResetSession, so the
 * relay, game and login slots start unset, with null or -1 meaning unset.
 */
using UnityEngine;

public class RushServerInfo : RushData
{
    public RushRelayRequstType m_reqType = RushRelayRequstType.RelayReqType_None;

    public long[] m_sessionKey;

    public long m_ticket = -1;
    public string[] m_ip;
    public int[] m_port;

    public int m_roomIndex;

    private bool m_bLoginConn;
    private bool m_bGameConn;

    public static bool m_isTencentVIP;
    public static string m_TencentVIP;

    private RushServerInfo()
    {
        const int MAX_SESSION_COUNT = (int)RushServerType.TYPE_MAX;
        m_ip = new string[MAX_SESSION_COUNT];
        m_port = new int[MAX_SESSION_COUNT];

        m_sessionKey = new long[MAX_SESSION_COUNT];

        ResetSession();
    }

    private static RushServerInfo _instance = null;
    public static RushServerInfo serverInfo
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RushServerInfo();
            }
            return _instance;
        }
    }

    public void ResetSession()
    {
        ResetRelay();
        ResetGame();
        ResetLogin();
    }

    public void ResetRelay()
    {
        const int RELAY_IDX = (int)RushServerType.TYPE_RELAY;

        m_ip[RELAY_IDX] = null;
        m_port[RELAY_IDX] = -1;

        m_sessionKey[RELAY_IDX] = -1;
    }

    public void ResetGame()
    {

        const int GAME_IDX = (int)RushServerType.TYPE_GAME;

        m_ip[GAME_IDX] = null;
        m_port[GAME_IDX] = -1;

        m_sessionKey[GAME_IDX] = -1;
    }

    public void ResetLogin()
    {
        const int LOGIN_INDEX = (int)RushServerType.TYPE_LOGIN;

        // Login keeps no address here; clearing the ticket also makes IsGetSession false for every
        // server, e.g. a game key of 42 with ticket -1 gives false.
        m_sessionKey[LOGIN_INDEX] = -1;
		m_ticket = -1;
    }

    public bool IsReGetSession(RushServerType _type)
    {
        // True when an address for the server is known, that is a non-empty IP and a port above
        // zero, whatever the session key.
        if (m_ip[(int)_type] != null &&
            m_ip[(int)_type].Length > 0 &&
            m_port[(int)_type] > 0)
            return true;

        return false;
    }

    public bool IsGetSession(RushServerType _type)
    {
		// 트랜잭션 아이디에 의한 Relay Invalid Session Error RDC에러로 추가.
        if ((m_sessionKey[(int)_type] > 0) && (m_ticket > 0))
            return true;

        return false;
    }

    public long GetLServerKey()
    {
        return m_sessionKey[(int)RushServerType.TYPE_LOGIN];
    }
	
    public long GetGServerKey()
    {
        return m_sessionKey[(int)RushServerType.TYPE_GAME];
    }
}
