/*
 * Holds a player's linked account identifiers and a list of recorded purchase transactions, and
 * converts both to and from SimpleJSON. The nested Transaction type serializes itself, and
 * AccountData.GetAsJSON nests those objects under a "Transactions" array. The lookup methods
 * compare transaction ids, so a caller can tell whether one purchase, or another account's whole
 * set of purchases, is already recorded here.
 */
using System.Collections.Generic;
using SimpleJSON;

public class AccountData 
{
    /// <summary>
    /// Read-only record of one purchase: its id, the id it originated from, and the receipt as
    /// Base64 text. The parameterless constructor leaves all three null.
    /// </summary>
    public class Transaction
    {
        public Transaction()
        {

        }

        public Transaction(string inTransactionId, string inOriginalTransactionId, string inReceiptBase64)
        {
            TransactionId = inTransactionId;
            OriginalTransactionId = inOriginalTransactionId;
            ReceiptBase64 = inReceiptBase64;
        }

        public string TransactionId { get; private set; }
        public string OriginalTransactionId { get; private set; }
        public string ReceiptBase64 { get; private set; }

        public SimpleJSON.JSONClass GetAsJSON()
        {
            JSONClass json = new JSONClass();
            json["TransactionId"] = TransactionId;
            json["OriginalTransactionId"] = OriginalTransactionId;
            json["ReceiptBase64"] = ReceiptBase64;
            return json;
        }
    }

    /// <summary>
    /// True as soon as one transaction is in the list, whatever its contents.
    /// </summary>
    public bool HasGoodTransactions
    {
        get { return Transactions.Count > 0; }
    }

    public string FacebookId { get; set; }
    public string GameCenterId { get; set; }
    public string GooglePlayId { get; set; }
    public string GameCircleId { get; set; }
    public string PersonalId { get; set; }
    public string ModifiedTime { get; set; }
    public List<Transaction> Transactions { get; private set; }

    public AccountData()
    {
        PersonalId = PersonalIdentifier.Instance.UniqueID;
        Transactions = new List<Transaction>();
    }
    /// <summary>
    /// Fills members from the JSON, then makes sure Transactions is a list even when the JSON had
    /// none, so later Add and foreach calls need no null check.
    /// </summary>
    public AccountData(JSONClass inJSON)
    {
        JSONUtils.LoadFieldsAndPropertiesFromJSON<AccountData>(this, inJSON);
        if (Transactions == null) Transactions = new List<Transaction>();
    }

    public SimpleJSON.JSONClass GetAsJSON()
    {
        JSONClass json = new JSONClass();
        json["FacebookId"] = FacebookId;
        json["GameCenterId"] = GameCenterId;
        json["GooglePlayId"] = GooglePlayId;
        json["GameCircleId"] = GameCircleId;
        json["PersonalId"] = PersonalId;
        // ModifiedTime is not copied from the property; each save stamps the current UTC seconds
        // since 1970, so the stored value is the time of serialization.
        json["ModifiedTime"] = Utils.GetUTCSecondsSince1970().ToString();
        JSONArray transactionsJSON = new JSONArray();
        for (int i = 0, count = Transactions.Count; i < count; i++)
        {
            transactionsJSON.Add(Transactions[i].GetAsJSON());
        }
        json["Transactions"] = transactionsJSON;
        return json;
    }

    public void RecordTransaction(Transaction inTransaction)
    {
        Transactions.Add(inTransaction);
    }

    public bool HasRecordedTransaction(string inTransactionId)
    {
        foreach(Transaction t in Transactions)
        {
            // A match on either id counts, so an id that names the original purchase of a later
            // transaction also reports true.
            if(t.TransactionId == inTransactionId || t.OriginalTransactionId == inTransactionId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true when every TransactionId in the other account is also present here; only
    /// TransactionId is compared and OriginalTransactionId is ignored. Example: if this account
    /// holds {a, b}, another holding {b} gives true and one holding {b, c} gives false. An other
    /// account with no transactions always gives true.
    /// </summary>
    public bool HasAllTransactions(AccountData inOtherAccountData)
    {
        HashSet<string> transactions = new HashSet<string>();
        foreach(Transaction transaction in Transactions)
        {
            transactions.Add(transaction.TransactionId);
        }
        foreach(Transaction transaction in inOtherAccountData.Transactions)
        {
            if (!transactions.Contains(transaction.TransactionId))
            {
                return false;
            }
        }
        return true;
    }



}
