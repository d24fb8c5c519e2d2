/// <summary>
/// The please-wait screen: shown while a purchase or an ad is in flight, once for each reason.
/// </summary>
public partial class MetaManager
{
    /// <summary>
    /// True while any reason holds the please-wait screen up.
    /// </summary>
    public bool isShowPleaseWaitCanvas => pleaseWaitReasons.Count > 0;

    public void ShowPleaseWaitCanvas(string reason)
    {
        SkyDebug.Log("[MetaManager].ShowPleaseWaitCanvas " + reason);
        pleaseWaitReasons.Add(reason);
    }
}
