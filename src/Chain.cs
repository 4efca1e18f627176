using System.Collections.Generic;

/// <summary>
/// The chain the player drags over the board: pressed on a candy, extended over its four
/// neighbours, burnt on release when it holds three or more.
/// </summary>
public static class Chain
{
	private static readonly List<CandyObject> chain = new List<CandyObject>();

	public static List<CandyObject> Candies
	{
		get { return chain; }
	}

	public static void Start(CandyObject candy)
	{
		ClearChain();
		if (candy.CanContinueChain(chain))
		{
			Add(candy);
		}
	}

	/// <summary>
	/// Called every frame the pointer is over a candy: a neighbour of the last one joins, the one
	/// before the last takes the last one off, anything else changes nothing.
	/// </summary>
	public static void Update(CandyObject candy)
	{
		if (chain.Count == 0 || chain.Contains(candy) && candy != BeforeLast())
		{
			return;
		}
		if (candy == BeforeLast())
		{
			CandyObject last = chain[chain.Count - 1];
			chain.RemoveAt(chain.Count - 1);
			Release(last);
			Notify();
			return;
		}
		CandyObject end = chain[chain.Count - 1];
		int distance = System.Math.Abs(end.Cell.column - candy.Cell.column) + System.Math.Abs(end.Cell.row - candy.Cell.row);
		if (distance == 1 && candy.CanContinueChain(chain))
		{
			Add(candy);
		}
	}

	/// <summary>
	/// Three or more candies that may all burn make a move; a shorter chain is dropped.
	/// </summary>
	public static void Finish()
	{
		if (chain.Count >= 3 && chain.TrueForAll(c => c.CanBurnChain(chain)))
		{
			var burning = new List<CandyObject>(chain);
			chain.Clear();
			The.gameLogic.StartMove();
			for (int i = 0; i < burning.Count; i++)
			{
				burning[i].Selected = false;
				burning[i].StartBurn(burning.Count, BurnKind.Direct, i);
			}
		}
		else
		{
			ClearChain();
		}
	}

	public static void ClearChain()
	{
		foreach (CandyObject candy in chain)
		{
			if (candy != null && !candy.killed)
			{
				Release(candy);
			}
		}
		chain.Clear();
	}

	private static CandyObject BeforeLast()
	{
		return chain.Count > 1 ? chain[chain.Count - 2] : null;
	}

	private static void Add(CandyObject candy)
	{
		chain.Add(candy);
		candy.Selected = true;
		Notify();
		SoundUtils.PlaySound(SoundFxManager.instance.HighlightCandy, 1f);
	}

	private static void Release(CandyObject candy)
	{
		candy.Selected = false;
		candy.CancelNotifyBurn();
	}

	private static void Notify()
	{
		foreach (CandyObject candy in chain)
		{
			candy.NotifyBurn(chain.Count, BurnKind.Direct);
		}
	}
}
