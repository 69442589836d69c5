using UnityEngine;

namespace Menu.PlayerInfo
{
	/// <summary>
	/// The menu's top bar: the player's cash, gold, fuel (with the countdown to the next free unit
	/// while the tank is not full) and level, kept current through PlayerData's change event, the
	/// current car with its rating, and the back button, whose action name the tutorial checks.
	/// </summary>
	public class InfoBar : MonoBehaviour
	{
		public static InfoBar instance;

		public TextMesh cashDisplay;
		public TextMesh premiumDisplay;
		public TextMesh fuelDisplay;
		public FuelCountdownDisplay fuelCountdown;
		public TextMesh levelDisplay;
		public ProgressBar levelBar;
		public TextMesh carNameDisplay;
		public TextMesh carRatingDisplay;
		public MenuButton backButton;

		void Awake()
		{
			instance = this;
		}

		void OnEnable()
		{
			PlayerData.ChangedEvent += Refresh;
			Refresh();
			ResetCar();
		}

		void OnDisable()
		{
			PlayerData.ChangedEvent -= Refresh;
		}

		void OnDestroy()
		{
			if(instance == this)
			{
				instance = null;
			}
		}

		void Refresh()
		{
			cashDisplay.text = ((int)PlayerData.Cash).ToString();
			premiumDisplay.text = ((int)PlayerData.PremiumCurrency).ToString();
			fuelDisplay.text = (int)PlayerData.Fuel + "/" + PlayerData.MaxFuel;
			bool refilling = !PlayerData.IsFuelFull();
			fuelCountdown.SetActive(refilling);
			if(refilling)
			{
				fuelCountdown.Set(FreeFuelTimer.SecondsToNextFuel, FreeFuelTimer.ReloadSeconds);
			}
			levelDisplay.text = ((int)PlayerData.Level).ToString();
			levelBar.Set(PlayerData.LevelProgress);
		}

		/// <summary>
		/// Shows the current car again, e.g. once its own upgrades are back after a race; blank
		/// while the player has no car yet.
		/// </summary>
		public void ResetCar()
		{
			PlayerCar car = CarManager.Instance.CurrentPlayerCar;
			carNameDisplay.text = car != null ? CarManager.Instance.CurrentPlayerCarData.displayName : "";
			carRatingDisplay.text = car != null ? car.GetParams().Rating.ToString() : "";
		}

		public void SetBackButtonActionName(string actionName)
		{
			backButton.actionName = actionName;
		}

		void BackAction()
		{
			MenuControl.instance.GoBack();
		}
	}
}
