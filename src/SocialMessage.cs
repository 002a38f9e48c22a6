/*
 * Holds one request between players and reads its kind from the data text by enum name.
 */
using System;

/// <summary>
/// A request between players; its data names the kind of message.
/// </summary>
public class SocialMessage
{
    public enum MessageType
    {
        Unknown,
        SendRez,
        RequestRez,
        InviteToPlay
    }

    public string MessageId;
    public SocialPlayer Sender;
    public SocialPlayer Recipient;
    public string Title;
    public string Message;
    public string Data;
    public DateTime CreatedTime;

    /// <summary>
    /// Recipient is not set here and stays null.
    /// </summary>
    public SocialMessage(string inMessageId, SocialPlayer inSender, string inTitle, string inMessage, string inData, DateTime inCreatedTime)
    {
        MessageId = inMessageId;
        Sender = inSender;
        Title = inTitle;
        Message = inMessage;
        Data = inData;
        CreatedTime = inCreatedTime;
    }

    public MessageType Type
    {
        get
        {
            MessageType type;
            // On failure, including null data, type is zero, so Unknown; digit strings parse too,
            // e.g. "1" gives SendRez.
            Enum.TryParse(Data, out type);
            return type;
        }
    }
}
