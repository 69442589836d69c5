using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's cars that are there, in the game data's order, one list item each placed
/// itemSpacing apart down from carList, and the current one in the showcase. Pressing a car makes
/// it the current one.
/// </summary>
public class GaragePane : Pane
{
	public CarShowcase showcase;
	public Transform carList;
	public float itemSpacing = 150f;

	readonly List<ButtonListItem> carItems = new List<ButtonListItem>();

	protected override void WillShow()
	{
		showcase.SetForDealer();
		showcase.SetActive(true);
		base.WillShow();
	}

	protected override void WillHide()
	{
		showcase.SetActive(false);
	}

	public override void Refresh()
	{
		foreach (ButtonListItem item in carItems)
			Destroy(item.gameObject);
		carItems.Clear();
		foreach (PlayerCar car in GameData.instance.cars.Select(data => CarManager.Instance.GetPlayerCar(data.id)).Where(car => car != null && !car.deliveryEnd.HasValue)) {
			ButtonListItem item = ButtonListItem.Create();
			item.transform.SetParent(carList, false);
			item.transform.localPosition = new Vector3(0f, -carItems.Count * itemSpacing, 0f);
			item.type = ButtonListItem.Type.GarageCar;
			item.itemId = car.carId;
			item.nameDisplay.Refresh("garage_car", car.Data.displayName);
			item.SetAction(CarPressed);
			carItems.Add(item);
		}
		showcase.ShowCurrentPlayerCar();
	}

	void CarPressed(ButtonListItem.Type type, string carId)
	{
		CarManager.Instance.CurrentPlayerCarId = carId;
		showcase.ShowCurrentPlayerCar();
	}
}
