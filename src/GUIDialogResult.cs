/// <summary>
/// The button that closed a dialog; None while it is open.
/// </summary>
public enum GUIDialogResult
{
	None = 0,
	Yes,
	No,
	Custom
}
