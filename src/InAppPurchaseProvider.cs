/// <summary>
/// Lists the purchase providers a value can name: none, Google or Amazon.
/// </summary>
public enum InAppPurchaseProvider
{
	None,
	Google,
	Amazon
}
