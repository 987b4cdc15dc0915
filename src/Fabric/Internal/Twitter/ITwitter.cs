/*
 * Internal contract for Twitter support: log in and out, read the session, request the email
 * address, and compose a card with hashtags.
 */
using UnityEngine;

namespace Fabric.Internal.Twitter
{
	internal interface ITwitter
	{
		void LogIn();

		void LogOut();

		Fabric.Twitter.TwitterSession Session();

		void RequestEmail(Fabric.Twitter.TwitterSession session);

		void Compose (Fabric.Twitter.TwitterSession session, Fabric.Twitter.Card card, string[] hashtags);
	}
}
