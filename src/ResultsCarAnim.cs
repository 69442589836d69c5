/*
 * Plays the post-race car scene. Play reads Race.current and spawns the player's and the
 * opponent's car models into their boxes. It then starts the L animator states on the player car
 * and the R states on the opponent. A missing, forfeited or tutorial race hides the scene instead.
 * Clear destroys whichever models were spawned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class ResultsCarAnim : MonoBehaviour {
	[Serializable]
	public class ResultsCarsVariant {
		public AnimationClip playerAnim, opponentAnim;
		public AnimationClip playerBoxAnim, opponentBoxAnim;
	}
	public Camera cam;
	public GameObject playerBox, opponentBox;

	public ResultsCarsVariant[] playerWonVariants;
	public ResultsCarsVariant[] opponentWonVariants;

	private CarModel playerCarModel, opponentCarModel;
	List<Animation> currentAnims = new List<Animation>();

	Race currentRace;
	
	public ImprovedAudioSource brakingSound;
		
	void SpawnCars() {
		// Player car
		if (currentRace.RaceVariant == RaceVariant.Daily) {
			// Daily races use the model override from DailyRaceData with the no-argument Setup;
			// this branch sets no color, decal or plate.
			playerCarModel = CarModel.Spawn((currentRace.raceData as DailyRaceData).carModelOverride);
			// Spawn may return nothing; the model is then skipped here, and Play skips its
			// animators too.
			if (playerCarModel) {
				playerCarModel.Setup();
				playerCarModel.transform.parent = playerBox.transform;				
				playerCarModel.transform.ResetLocal();
			}
		} else {
			// Other races rebuild the player's car from the race's stored params: color, decal,
			// decal color, and a plate for the race tier.
			CarParams carParams = currentRace.playerCarParams;
			CarData carData = CarManager.Instance.GetCar(carParams.id);
			playerCarModel = CarModel.Spawn(carData.modelId);
			if (playerCarModel) {
				playerCarModel.Setup(carParams.GetColor(), carParams.decalId, false);
				playerCarModel.SetPlate(currentRace.raceData.Tier);
				playerCarModel.SetDecalColor(CarManager.Instance.GetDecalColor(carParams.decalColorId));
				playerCarModel.transform.parent = playerBox.transform;
				playerCarModel.transform.ResetLocal();
			}
		}

		// Opponent car
		if (currentRace.opponent != null) {
			CarParams oppCarParams = currentRace.opponent.carParams;
			CarData oppCarData = CarManager.Instance.GetCar(oppCarParams.id);
			CarColorPreset oppCarColor = currentRace.opponent.currentColor;
			opponentCarModel = CarModel.Spawn(oppCarData.modelId);
			if (opponentCarModel) {
				opponentCarModel.Setup(oppCarColor, currentRace.opponent.currentDecal, false);
				opponentCarModel.SetPlate(currentRace.raceData.Tier);
				opponentCarModel.SetDecalColor(CarManager.Instance.GetDecalColor(oppCarParams.decalColorId));
				opponentCarModel.transform.parent = opponentBox.transform;
				opponentCarModel.transform.ResetLocal();
			}
		}
	}

	public void Play() {
		currentRace = Race.current;
		// Only a present, non-forfeited, non-tutorial race shows cars; every other case hides the
		// whole object.
		if (currentRace != null && !currentRace.forfeited && currentRace.RaceVariant != RaceVariant.Tutorial) {
			SetActive(true);
			SpawnCars();
			// Player
			if (playerCarModel) {
				Animator playerAnimator = playerCarModel.gameObject.GetComponent<Animator>();
				// Both front wheels share the Front_L state, and every back wheel shares the
				// Back_L state.
				playerAnimator.Play("drive_winlose_root_L");
				Animator playerAnimatorMainBody = playerCarModel.bodyGroup.gameObject.GetComponent<Animator>();
				playerAnimatorMainBody.Play("drive_winlose_body_L");
				Animator playerAnimatorFWL = playerCarModel.frontWheelL.gameObject.GetComponent<Animator>();
				playerAnimatorFWL.Play("drive_winlose_wheel_Front_L");
				Animator playerAnimatorFWR = playerCarModel.frontWheelR.gameObject.GetComponent<Animator>();
				playerAnimatorFWR.Play("drive_winlose_wheel_Front_L");
				// Iterating a Transform visits its children, so every child wheel gets its own
				// animator started.
				foreach (Transform wheel in playerCarModel.backWheelL) {
					Animator playerAnimatorBWL = wheel.gameObject.GetComponent<Animator>();
					playerAnimatorBWL.Play("drive_winlose_wheel_Back_L");
				}
				foreach (Transform wheel in playerCarModel.backWheelR) {
					Animator playerAnimatorBWR = wheel.gameObject.GetComponent<Animator>();
					playerAnimatorBWR.Play("drive_winlose_wheel_Back_L");
				}
			}
			// Opponent
			if (opponentCarModel) {
				Animator opponentAnimator = opponentCarModel.gameObject.GetComponent<Animator>();
				// Mirrors the player block, using the R states.
				opponentAnimator.Play("drive_winlose_root_R");
				Animator opponentAnimatorMainBody = opponentCarModel.bodyGroup.gameObject.GetComponent<Animator>();
				opponentAnimatorMainBody.Play("drive_winlose_body_R");
				Animator opponentAnimatorFWL = opponentCarModel.frontWheelL.gameObject.GetComponent<Animator>();
				opponentAnimatorFWL.Play("drive_winlose_wheel_Front_R");
				Animator opponentAnimatorFWR = opponentCarModel.frontWheelR.gameObject.GetComponent<Animator>();
				opponentAnimatorFWR.Play("drive_winlose_wheel_Front_R");
				foreach (Transform wheel in opponentCarModel.backWheelL) {
					Animator opponentAnimatorBWL = wheel.gameObject.GetComponent<Animator>();
					opponentAnimatorBWL.Play("drive_winlose_wheel_Back_R");
				}
				foreach (Transform wheel in opponentCarModel.backWheelR) {
					Animator opponentAnimatorBWR = wheel.gameObject.GetComponent<Animator>();
					opponentAnimatorBWR.Play("drive_winlose_wheel_Back_R");
				}
			}
			// After 6 s the opponent box moves down 20 units over 1 s.
			opponentBox.transform.DOLocalMoveY(opponentBox.transform.localPosition.y - 20, 1).SetDelay(6);
			
		} else {
			SetActive(false);
		}
	}
	
	public void ForceFinish() {
		// Jumps each listed Animation to the end of its clip named "anim", samples that pose and
		// disables the component. Afterwards, any pending Invoke calls on this behaviour are
		// cancelled.
		foreach (Animation anim in currentAnims) {
			anim["anim"].normalizedTime = 1;
			anim.Sample();
			anim.enabled = false;
		}
		CancelInvoke();
	}
	
	void PlayBrakingSound() {
		brakingSound.Play();
	}

	/// <summary>
	/// Each model is checked before it is destroyed, so this also works when nothing was spawned.
	/// </summary>
	public void Clear() {
		if (playerCarModel) Destroy(playerCarModel.gameObject);
		if (opponentCarModel) Destroy(opponentCarModel.gameObject);
	}

	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}
}
