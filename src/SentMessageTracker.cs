using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Per message type, the users messaged and when (UTC seconds since 1970).
/// </summary>
public class SentMessageTracker
{
    private Dictionary<SocialMessage.MessageType, Dictionary<string, long>> _SentTimes = new Dictionary<SocialMessage.MessageType, Dictionary<string, long>>();

    public SentMessageTracker()
    {

    }

    public SentMessageTracker(JSONClass inJSON)
    {
        _SentTimes = JSONUtils.ReadValue<Dictionary<SocialMessage.MessageType, Dictionary<string, long>>>(inJSON);
    }

    public JSONNode GetAsJSON()
    {
        return JSONUtils.WriteValue(_SentTimes);
    }

    /// <summary>
    /// A later message to the same user replaces the earlier time.
    /// </summary>
    public void RememberMessagingUser(string inUserID, SocialMessage.MessageType inMessageType)
    {
        Dictionary<string, long> users;
        if (!_SentTimes.TryGetValue(inMessageType, out users))
        {
            users = new Dictionary<string, long>();
            _SentTimes[inMessageType] = users;
        }
        users[inUserID] = Utils.GetUTCSecondsSince1970();
    }
}
