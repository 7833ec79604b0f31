/// <summary>
/// Handler that takes a value together with a ratio.
/// </summary>
public delegate void Float2Delegate( float value, float ratio );
