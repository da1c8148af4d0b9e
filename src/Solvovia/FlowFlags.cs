namespace Solvovia
{
	// the keys of the Voices and FlowControl steps (FlowControl: 10/11 peep, 2 open, 3 add card, 4 result, 50 third-card rule)
	public enum Flag
	{
		/// <summary>
		/// Passed as ints to voices.Play and flowControl.Play, so the numbers themselves matter.
		/// </summary>
		PlayerPeepCard = 1,
		BankerPeepCard = 2,
		dealerAddCard = 3,
		removeBankerPanel = 4,
		PlayerOpenCard = 10,
		BankerOpenCard = 11,
		PlayerFlipCardFinished = 20,
		BankerFlipCardFinished = 30,
		NeedAddCard = 40,
		OpenThirdCard = 50,
		PeepAddCard = 60,
	}

	// GamePanel.stepFlag: the part of the hand being dealt (sent back in {150, stepFlag})
	public enum StepFlag
	{
		/// <summary>
		/// recvForceUpdate stores the packet byte straight into stepFlag, so these must match the
		/// table's values.
		/// </summary>
		wait = 3,
		firstFlip = 4,
		addPlayer = 5,
		addBanker = 6,
	}

	// Voices.flowTo: what is decided after the first four cards and after each third card
	public enum Flow
	{
		removePlayerPanel = 1,
		addPlayerFinished = 2,
		addBankerFinished = 3,
	}
}
