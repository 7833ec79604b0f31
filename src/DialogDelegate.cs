/// <summary>
/// Request signature matching DialogView.OnDialogRequest: text, button type, confirm callback.
/// </summary>
public delegate void DialogDelegate( string message, DialogView.Type type, VoidDelegate onConfirm );
