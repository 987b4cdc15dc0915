/*
 * Declares the ad network identifiers and an extension that turns a dialog button type into its
 * integer value.
 */
using UnityEngine;

public enum AdNetwork
{
	VUNGLE = 1,
	CHARTBOOST = 2,
	ADMOB = 3,
	FBAUDIENCE_NETWORK = 4,
	UNITY_ADS = 5
}

public static class PlatformDialogTypeExtention
{
	public static int ToInt(this PlatformDialog.Type type)
	{
		// The cast yields the enum's underlying number, which is what the native dialog plugin
		// receives.
		return (int)type;
	}
}
