/*
 * Relay request kinds: None is -1, Create is 0 and CheckIn is 1.
 */
using UnityEngine;

public enum RushRelayRequstType
{
    RelayReqType_None   = -1,
    RelayReqType_Create = 0,
    RelayReqType_CheckIn
}
