// Stand-in for the app store's billing service (purchases, subscriptions, restore). No store is
// reached: every product answers unpaid, unless a test has set that product paid.
using System.Collections.Generic;
using System.Linq;

public static class Store
{
	static readonly HashSet<string> paid = new HashSet<string>();

	/// <summary>
	/// Buys a product; true only when the player has paid for it.
	/// </summary>
	public static bool Buy(string productId)
	{
		return paid.Contains(productId);
	}

	/// <summary>
	/// The products the player has paid for, as a restore lists them.
	/// </summary>
	public static string[] Restore()
	{
		return paid.ToArray();
	}

	/// <summary>
	/// Host side, for tests only: the player has paid for this product.
	/// </summary>
	public static void SetPaid(string productId)
	{
		paid.Add(productId);
	}

	/// <summary>
	/// Host side: forgets every payment.
	/// </summary>
	public static void Reset()
	{
		paid.Clear();
	}
}
