/// <summary>
/// Handler signature that takes a single integer value.
/// </summary>
public delegate void IntDelegate( int value );
