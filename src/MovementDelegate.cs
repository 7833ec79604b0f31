/// <summary>
/// Handler that takes a left or right movement.
/// </summary>
public delegate void MovementDelegate( Movement movement );
