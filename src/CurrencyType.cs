/// <summary>
/// Kinds of currency passed with amounts to CurrencyDelegate handlers.
/// </summary>
public enum CurrencyType
{
	Soft,
	Hard,
	Real
}
