/// <summary>
/// Handler signature for events carrying a currency kind and an amount.
/// </summary>
public delegate void CurrencyDelegate( CurrencyType type, int amount );
