/// <summary>
/// A platform's native dialog. PlatformDialog hands its calls to one.
/// </summary>
public interface IDialogInterface
{
	void Show(string message, PlatformDialog.Type buttonType);

	void Show(string title, string message, PlatformDialog.Type buttonType);

	void SetButtonLabel(string positive);

	void SetButtonLabel(string positive, string negative);

	void Dismiss();
}
