// Stand-in for the game server's gift codes: it holds only the codes a test adds, each worth some
// coins and redeemed once.
using System.Collections.Generic;

public static class GiftCodes
{
	static readonly Dictionary<string, int> codes = new Dictionary<string, int>();

	/// <summary>
	/// Redeems a code: true and its coins when the server holds it; the code is then used up.
	/// </summary>
	public static bool Redeem(string code, out int coins)
	{
		if (!codes.TryGetValue(code, out coins))
			return false;
		codes.Remove(code);
		return true;
	}

	/// <summary>
	/// Host side, for tests only: the server holds this code, worth these coins.
	/// </summary>
	public static void Add(string code, int coins)
	{
		codes[code] = coins;
	}

	/// <summary>
	/// Host side: forgets every code.
	/// </summary>
	public static void Reset()
	{
		codes.Clear();
	}
}
