/// <summary>
/// Handler that takes a state of ObjectiveScreenView.
/// </summary>
public delegate void ObjectiveScreenDelegate( ObjectiveScreenView.State state );
