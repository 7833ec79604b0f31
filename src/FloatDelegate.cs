/// <summary>
/// Handler signature that takes a single float value.
/// </summary>
public delegate void FloatDelegate( float value );
