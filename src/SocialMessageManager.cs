using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The player's inbox of requests from friends. A message is new when an earlier refresh did not
/// bring it.
/// </summary>
public class SocialMessageManager
{
    private static SocialMessageManager _Instance;
    public static SocialMessageManager Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = new SocialMessageManager();
            return _Instance;
        }
    }

    private HashSet<string> _EarlierMessageIds = new HashSet<string>();

    public List<SocialMessage> RecievedMessages { get; private set; }
    public int NewMessageCount { get; private set; }

    private SocialMessageManager()
    {
        RecievedMessages = new List<SocialMessage>();
    }

    public void RefreshMessages(Action inOnDone)
    {
        _EarlierMessageIds.UnionWith(RecievedMessages.Select(message => message.MessageId));
        RecievedMessages.Clear();
        NewMessageCount = 0;
        NORVEVOFacebookManager.Instance.GetAppRequests(inOnDone);
    }

    /// <summary>
    /// Requests without a sender come as null and are left out.
    /// </summary>
    public void ReceiveMessage(SocialMessage inMessage)
    {
        if (inMessage != null && !RecievedMessages.Exists(message => message.MessageId == inMessage.MessageId))
        {
            RecievedMessages.Add(inMessage);
            if (!_EarlierMessageIds.Contains(inMessage.MessageId))
                NewMessageCount++;
        }
    }
}
