/*
 * Forwards dialog requests to static methods of a native Android Java class. Every call opens a
 * fresh class handle and disposes it when the call ends. No state is kept on the C# side, so any
 * label set through SetButtonLabel is held only by the Java class. The button type crosses the
 * bridge as an integer, produced by ToInt.
 */
using System;
using UnityEngine;

public class AndroidDialog : IDialogInterface
{

	public void Show(string message, PlatformDialog.Type buttonType)
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("unity.plugins.dialog.NativeDialog")){
			jc.CallStatic("ShowDialog",message,buttonType.ToInt());
		}

	}

	public void Show(string title, string message, PlatformDialog.Type buttonType)
	{

		using(AndroidJavaClass jc = new AndroidJavaClass("unity.plugins.dialog.NativeDialog")){
			jc.CallStatic("ShowDialog",title,message,buttonType.ToInt());
		}
	}

	public void SetButtonLabel(string positive)
	{

		using(AndroidJavaClass jc = new AndroidJavaClass("unity.plugins.dialog.NativeDialog")){
			jc.CallStatic("SetButtonLabel",positive);
		}
	}

	public void SetButtonLabel(string positive, string negative)
	{

		using(AndroidJavaClass jc = new AndroidJavaClass("unity.plugins.dialog.NativeDialog")){
			jc.CallStatic("SetButtonLabel",positive,negative);
		}
	}

	public void Dismiss()
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("unity.plugins.dialog.NativeDialog")){
			jc.CallStatic("Dismiss");
		}
	}
}
