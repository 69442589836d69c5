/// <summary>
/// Music, sound and notifications on or off. Each option has its toggle buttons, as a pair whose
/// "on" button is marked invertEnabled: only the button that changes the option is enabled, and
/// each calls the option's action, which flips and saves it. Its restore button restores the
/// purchases of the player's store account.
/// </summary>
public class OptionsPane : Pane
{
	public ToggleMenuButton[] musicButtons;
	public ToggleMenuButton[] soundButtons;
	public ToggleMenuButton[] notificationButtons;

	public override void Refresh()
	{
		Set(musicButtons, Options.MusicEnabled);
		Set(soundButtons, Options.SoundEnabled);
		Set(notificationButtons, Options.NotificationsEnabled);
	}

	static void Set(ToggleMenuButton[] buttons, bool optionOn)
	{
		foreach (ToggleMenuButton button in buttons)
			button.Set(true, optionOn != button.invertEnabled);
	}

	void MusicAction()
	{
		Options.MusicEnabled = !Options.MusicEnabled;
		Refresh();
	}

	void SoundAction()
	{
		Options.SoundEnabled = !Options.SoundEnabled;
		Refresh();
	}

	void NotificationsAction()
	{
		Options.NotificationsEnabled = !Options.NotificationsEnabled;
		Refresh();
	}

	void RestoreAction()
	{
		StoreManager.RestorePurchases();
	}
}
