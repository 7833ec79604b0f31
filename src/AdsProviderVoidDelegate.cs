/// <summary>
/// Signature of AdsProvider's video rewarded and failed-to-display events.
/// </summary>
public delegate void AdsProviderVoidDelegate();
