using System;
using UnityEngine;

/// <summary>
/// Shows the native dialog and keeps its actions. The scene's PlatformDialog object receives the
/// native side's OnSubmit and OnCancel messages and runs the matching action.
/// </summary>
public class PlatformDialog : MonoBehaviour {

	/// <summary>
	/// The native side numbers the button types in this order.
	/// </summary>
	public enum Type
	{
		SubmitOnly,
		SubmitAndCancel
	}

	private static IDialogInterface dialog = new AndroidDialog();
	private static Action submitAction;
	private static Action cancelAction;

	public static void SetButtonLabel(string positive, string negative)
	{
		dialog.SetButtonLabel(positive, negative);
	}

	public static void Show(string title, string message, Type type, Action onSubmit, Action onCancel = null)
	{
		submitAction = onSubmit;
		cancelAction = onCancel;
		dialog.Show(title, message, type);
	}

	public void OnSubmit(string message)
	{
		Run(submitAction);
	}

	public void OnCancel(string message)
	{
		Run(cancelAction);
	}

	private static void Run(Action action)
	{
		submitAction = null;
		cancelAction = null;
		if (action != null)
		{
			action();
		}
	}
}
