/*
 * MonoBehaviour attached to the Propeller SDK host object. It receives SDK callbacks and forwards
 * each one unchanged to the MultiplayerManager singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropellerEventCatcher : MonoBehaviour
{
	public PropellerEventCatcher ()
	{
	}

    #region Android Only callback
    public void OnPropellerSDKChallengeCountUpdated(string inCount)
    {
        MultiplayerManager.Instance.HandlePropellerSDKChallengeCountUpdated(inCount);
    }

    public void OnPropellerSDKTournamentInfo(Dictionary<string, string> inTournamentInfo)
    {
        MultiplayerManager.Instance.HandlePropellerSDKTournamentInfo(inTournamentInfo);
    }

    public void OnPropellerSDKVirtualGoodList(Dictionary<string, object> virtualGoodInfo)
    {
        // The dictionary must hold "transactionID" as a string and "virtualGoods" as a
        // List<string>; a missing key throws KeyNotFoundException and a value of another type
        // throws InvalidCastException.
        string transactionID = (string)virtualGoodInfo["transactionID"];
        List<string> virtualGoodIDs = (List<string>)virtualGoodInfo["virtualGoods"];
        MultiplayerManager.Instance.HandlePropellerSDKVirtualGoodList(transactionID, virtualGoodIDs);
    }

    public void OnPropellerSDKVirtualGoodRollback(string inTransactionId)
    {
        MultiplayerManager.Instance.HandlePropellerSDKVirtualGoodRollback(inTransactionId);
    }
    #endregion
}
