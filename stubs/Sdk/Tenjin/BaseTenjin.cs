// Stand-in for the Tenjin attribution SDK (BaseTenjin): keeps what it is sent for a test to read; an opted-out instance sends nothing; no network.
using System.Collections.Generic;

/// <summary>
/// Unlike the static SDK stubs, each instance keeps its own lists; apart from the opt-out check,
/// its calls only set flags.
/// </summary>
public class BaseTenjin
{
    public record SentEvent(string Name, string Value);
    public record SentTransaction(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string TransactionId, string Receipt, string Signature);

    public bool IsOptedOut;
    public bool IsConnected;
    public bool IsSubscribedToIronSourceImpressions;
    public int AppSubversion;
    public readonly List<SentEvent> Events = new List<SentEvent>();
    public readonly List<SentTransaction> Transactions = new List<SentTransaction>();

    public void OptIn() => IsOptedOut = false;

    public void OptOut() => IsOptedOut = true;

    public void AppendAppSubversion(int subversion) => AppSubversion = subversion;

    public void SubscribeIronSourceImpressions() => IsSubscribedToIronSourceImpressions = true;

    public void Connect() => IsConnected = true;

    public void SendEvent(string name, string value = null)
    {
        if (!IsOptedOut) Events.Add(new SentEvent(name, value));
    }

    public void Transaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature)
    {
        if (!IsOptedOut) Transactions.Add(new SentTransaction(productId, currencyCode, quantity, unitPrice, transactionId, receipt, signature));
    }
}
