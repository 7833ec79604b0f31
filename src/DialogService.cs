/// <summary>Whether a dialog is on screen; DialogView sets it as it shows and hides.</summary>
public static class DialogService {
	public static bool IsDialogShowing;
}
