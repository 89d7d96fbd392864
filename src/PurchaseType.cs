/// <summary>
/// Purchase kinds as single-bit flags, combinable with bitwise OR.
/// </summary>
[System.Flags]
public enum PurchaseType
{
	Free 				= 1 << 0,
	Currency 			= 1 << 1,
	RemoveAds 			= 1 << 2,
	Item				= 1 << 3,
	Premium_Currency	= 1 << 4
}
