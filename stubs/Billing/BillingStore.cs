// Stand-in for the platform's in-app billing service (the Google Play / Amazon store app) that the
// game's InAppPurchaseValidator talks to. Not a real store and never paid: setup connects, nothing is
// owned, a restore finds nothing, and a purchase request ends with the purchase not completed
// (USER_CANCELED), because there is no one to pay. Answers arrive a short while after the request,
// as a store round trip does; the caller pumps them with Update(deltaSeconds).
// Only a test may change this, through TestHookSetPaid; nothing in the game or the host calls it.
using System;
using System.Collections.Generic;

namespace Billing
{
	/// <summary>
	/// Answers of the billing service.
	/// </summary>
	public enum BillingResponse
	{
		OK,
		USER_CANCELED,
		SERVICE_UNAVAILABLE,
		ITEM_UNAVAILABLE,
		ITEM_ALREADY_OWNED,
		ERROR
	}

	/// <summary>
	/// The stand-in billing service: unpaid unless a test says otherwise.
	/// </summary>
	public static class BillingStore
	{
		/// <summary>Seconds between a request and its answer.</summary>
		public const float RESPONSE_SECONDS = 0.5f;

		private class PendingAnswer
		{
			public float remaining;
			public Action deliver;
		}

		private static readonly List<PendingAnswer> s_pending = new List<PendingAnswer>();
		private static readonly HashSet<string> s_owned = new HashSet<string>();
		private static bool s_bConnected;
		private static bool s_bTestPaid;

		/// <summary>
		/// Connects to the service. Answers OK.
		/// </summary>
		public static void StartSetup(Action<BillingResponse> onFinished)
		{
			Queue(delegate
			{
				s_bConnected = true;
				if (onFinished != null)
					onFinished(BillingResponse.OK);
			});
		}

		/// <summary>
		/// Lists the products the user owns (a restore). Unpaid: the list is empty.
		/// </summary>
		public static void QueryPurchases(Action<BillingResponse, List<string>> onFinished)
		{
			Queue(delegate
			{
				if (onFinished == null)
					return;
				if (!s_bConnected)
					onFinished(BillingResponse.SERVICE_UNAVAILABLE, new List<string>());
				else
					onFinished(BillingResponse.OK, new List<string>(s_owned));
			});
		}

		/// <summary>
		/// Asks the user to buy a product. Unpaid: the purchase is not completed (USER_CANCELED). A
		/// product already owned answers ITEM_ALREADY_OWNED.
		/// </summary>
		public static void LaunchPurchaseFlow(string productId, Action<BillingResponse> onFinished)
		{
			Queue(delegate
			{
				BillingResponse response;
				if (!s_bConnected)
					response = BillingResponse.SERVICE_UNAVAILABLE;
				else if (s_owned.Contains(productId))
					response = BillingResponse.ITEM_ALREADY_OWNED;
				else if (s_bTestPaid)
				{
					s_owned.Add(productId);
					response = BillingResponse.OK;
				}
				else
					response = BillingResponse.USER_CANCELED;

				if (onFinished != null)
					onFinished(response);
			});
		}

		/// <summary>
		/// Delivers the answers whose time has come. Call once a frame with the frame's duration.
		/// </summary>
		public static void Update(float deltaSeconds)
		{
			List<PendingAnswer> due = new List<PendingAnswer>();
			for (int i = 0; i < s_pending.Count; )
			{
				s_pending[i].remaining -= deltaSeconds;
				if (s_pending[i].remaining <= 0f)
				{
					due.Add(s_pending[i]);
					s_pending.RemoveAt(i);
				}
				else
					++i;
			}
			for (int i = 0; i < due.Count; i++)
				due[i].deliver();
		}

		private static void Queue(Action deliver)
		{
			PendingAnswer answer = new PendingAnswer();
			answer.remaining = RESPONSE_SECONDS;
			answer.deliver = deliver;
			s_pending.Add(answer);
		}

		// TEST HOOKS (tests only)

		/// <summary>
		/// TEST ONLY: while paid, a purchase request completes (OK) and the product becomes owned.
		/// </summary>
		public static void TestHookSetPaid(bool bPaid)
		{
			s_bTestPaid = bPaid;
		}
	}
}
