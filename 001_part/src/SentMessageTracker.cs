using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Per message type, the users messaged and when (UTC seconds since 1970).
/// </summary>
public class SentMessageTracker
{
    private Dictionary<string, Dictionary<string, long>> _SentTimes = new Dictionary<string, Dictionary<string, long>>();

    public SentMessageTracker()
    {

    }

    public SentMessageTracker(JSONClass inJSON)
    {
        foreach (KeyValuePair<string, JSONNode> type in inJSON)
        {
            Dictionary<string, long> users = new Dictionary<string, long>();
            foreach (KeyValuePair<string, JSONNode> user in type.Value.AsObject)
            {
                users[user.Key] = user.Value.AsLong;
            }
            _SentTimes[type.Key] = users;
        }
    }

    public JSONClass GetAsJSON()
    {
        JSONClass json = new JSONClass();
        foreach (KeyValuePair<string, Dictionary<string, long>> type in _SentTimes)
        {
            JSONClass users = new JSONClass();
            foreach (KeyValuePair<string, long> user in type.Value)
            {
                users[user.Key] = new JSONData(user.Value);
            }
            json[type.Key] = users;
        }
        return json;
    }

    /// <summary>
    /// A later message to the same user replaces the earlier time.
    /// </summary>
    public void RememberMessagingUser(string inUserID, SocialMessage.MessageType inMessageType)
    {
        Dictionary<string, long> users;
        if (!_SentTimes.TryGetValue(inMessageType.ToString(), out users))
        {
            users = new Dictionary<string, long>();
            _SentTimes[inMessageType.ToString()] = users;
        }
        users[inUserID] = Utils.GetUTCSecondsSince1970();
    }
}
