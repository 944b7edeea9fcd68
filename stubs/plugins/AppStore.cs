// Stand-in for the app store's billing service: reachable, it refuses every purchase (unpaid) and
// restores nothing. Only a test's own call may mark a product bought or the store unreachable.
using System;
using System.Collections.Generic;

public static class AppStore
{
	static readonly List<string> bought = new List<string>();

	public static bool reachable { get; private set; } = true;

	public static void Purchase(string product_id, Action<bool> done)
	{
		done(reachable && bought.Contains(product_id));
	}

	public static void RestorePurchases(Action<string[]> done)
	{
		done(reachable ? bought.ToArray() : new string[0]);
	}

	public static void test_set(bool store_reachable, params string[] bought_products)
	{
		reachable = store_reachable;
		bought.Clear();
		bought.AddRange(bought_products);
	}
}
