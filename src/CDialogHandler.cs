/// <summary>
/// Passed to the callbacks of a dialog's buttons.
/// </summary>
public class CDialogHandler
{
}
