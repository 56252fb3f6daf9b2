// Stand-in for Unity IAP (namespace UnityEngine.Purchasing) and the app store behind it: the billing service the
// game's Purchaser buys "remove ads" and the donations from. Written from what Purchaser needs, not from Unity's API.
// It answers on a later frame, and it answers UNPAID: every purchase fails with PurchaseFailureReason.Unpaid and a
// restore brings nothing back. Only a test's own call to Store.PayNextPurchase() makes the next purchase answer paid.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>Why the store refused a purchase.</summary>
	public enum PurchaseFailureReason
	{
		Unpaid,			// the store took no payment: its answer to every purchase
		NotStarted,		// asked before the store had answered Start
		UnknownProduct,	// an id that was not given to Start
	}

	/// <summary>The one the store answers to; every answer comes on a later frame.</summary>
	public interface IStoreClient
	{
		void Started();
		void Paid(string productId);
		void Failed(string productId, PurchaseFailureReason reason);
	}

	public static class Store
	{
		/// <summary>The price reported for every product: this stand-in has no price list.</summary>
		public const string NO_PRICE = "---";

		static StoreAnswers s_answers;

		/// <summary>Opens the store for these products; the client gets Started() on a later frame.</summary>
		public static void Start(string[] productIds, IStoreClient client)
		{
			StoreAnswers answers = Answers();
			answers.client = client;
			answers.products = new HashSet<string>(productIds);
			answers.started = false;
			answers.Later(() => { answers.started = true; client.Started(); });
		}

		/// <summary>The price shown for a product the store was started with, empty for any other.</summary>
		public static string Price(string productId)
		{
			StoreAnswers answers = Answers();
			return answers.started && answers.products.Contains(productId) ? NO_PRICE : string.Empty;
		}

		/// <summary>Asks to buy a product; the client gets Paid or Failed on a later frame. Unpaid unless a test said otherwise.</summary>
		public static void Buy(string productId)
		{
			StoreAnswers answers = Answers();
			IStoreClient client = answers.client;
			if (client == null)
			{
				return;
			}
			if (!answers.started)
			{
				answers.Later(() => client.Failed(productId, PurchaseFailureReason.NotStarted));
			}
			else if (!answers.products.Contains(productId))
			{
				answers.Later(() => client.Failed(productId, PurchaseFailureReason.UnknownProduct));
			}
			else if (answers.pay_next)
			{
				answers.pay_next = false;
				answers.Later(() => client.Paid(productId));
			}
			else
			{
				answers.Later(() => client.Failed(productId, PurchaseFailureReason.Unpaid));
			}
		}

		/// <summary>Asks for the products bought before: this store gives none back, so the client hears nothing.</summary>
		public static void Restore()
		{
		}

		/// <summary>TEST ONLY: the next purchase the store is asked for in this scene answers paid (once).</summary>
		public static void PayNextPurchase()
		{
			Answers().pay_next = true;
		}

		// The store's state lives on a scene object of its own, so Engine.Reset forgets it with the scene
		// (and drops the answers still waiting, and a PayNextPurchase not yet used).
		static StoreAnswers Answers()
		{
			if (s_answers == null)
			{
				s_answers = new GameObject("Store").AddComponent<StoreAnswers>();
			}
			return s_answers;
		}
	}

	sealed class StoreAnswers : MonoBehaviour
	{
		internal IStoreClient client;
		internal HashSet<string> products = new HashSet<string>();
		internal bool started;
		internal bool pay_next;

		internal void Later(System.Action answer)
		{
			StartCoroutine(AnswerLater(answer));
		}

		IEnumerator AnswerLater(System.Action answer)
		{
			yield return null;
			answer();
		}
	}
}
