/// <summary>
/// The mechanic's help packages of the game data, one MechanicButton each in order, pressed through
/// FirstHelpAction and SecondHelpAction; a package that costs nothing is free. A package taken adds
/// its boosted races, which MenuControl.GoRace spends one a race.
/// </summary>
public class MechanicPane : Pane
{
	public MechanicButton[] helpButtons;

	MechanicHelpData[] Help {
		get { return GameData.instance.mechanic.help; }
	}

	public override void Init()
	{
		for (int i = 0; i < Help.Length; i++) {
			if (Help[i].premiumCost > 0)
				helpButtons[i].SetData(Help[i]);
			else
				helpButtons[i].SetFree(Help[i]);
		}
	}

	void FirstHelpAction()
	{
		TakeHelp(Help[0]);
	}

	void SecondHelpAction()
	{
		TakeHelp(Help[1]);
	}

	void TakeHelp(MechanicHelpData help)
	{
		if (!PlayerData.TrySpendingPremium(help.premiumCost)) {
			PopupManager.CreateInsufficientFundsPopup(CurrencyType.Premium);
			return;
		}

		PlayerData.SetMechanicRaces((int)PlayerData.MechanicRaces + help.raceCount);
		if (help.premiumCost == 0)
			TutorialManager.Instance.TutorialEventCompleted(TutorialEvent.FreeMechanicUsed);
	}
}
