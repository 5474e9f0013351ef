/*
 * Drives the player car by spinning this root about its own position, while a child rigidbody
 * object tilts and slides to show drifting. Each running frame, speed eases toward maxSpeed.
 * Holding input from InputManager starts a drift, with its audio, smoke and skidmarks, and tells
 * the LevelProgressTracker to record. Releasing the input reverses all of that and stores the
 * longest drift. StartBoost swaps the speed limits for a timed coroutine, and Revive puts the game
 * back into the running state.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PlayerCar : MonoBehaviour
{
	[Header ("Object References")]
	public LevelProgressTracker progress;

	/// <summary>
	/// Main car object that rotates/drifts for animations.
	/// </summary>
	public Rigidbody2D vehicleObject;

	public GameObject[] vehicleCompleteAnimationObjects;

	Transform vehicleObjectTransform;

	public bool shuffleDriftSmokeColors = true;

	public SkidmarkDrawer[] skidMarks;

	public ParticleSystem driftSmokeLeft;

	public ParticleSystem driftSmokeRight;

	public ParticleSystem boostFlameLeft;

	public ParticleSystem boostFlameRight;

	public Color[] driftSmokeColors;

	public AudioClip engineSfx;

	public AudioClip driftSfx;

	AudioSource audioPlayer;

	public GameObject[] objectsToSpawnOnLevelComplete;

	[Header ("Engine Specs")]
	public float startSpeed = 1f;

	float curSpeed;

	public float CurrentSpeed {
		get{ return curSpeed; }
	}

	public float maxSpeed = 10f;

	public float acceleration = 1f;

	bool isDrifting;
	bool isBoosting;

	public float driftSpeed = 10;

	public float maxDriftAngle = 30;
	float curDriftAngle;

	float lastDriftDuration;

	[SerializeField] float curSlip;
	public float maxSlip = 1;

	float defaultMaxSpeed;

	float defaultAcceleration;

	bool skidmarksDrawing;

	Vector3 defaultVehiclePos;
	Quaternion defaultVehicleRotation;

	public bool IsDrifting {
		get{ return isDrifting;}
	}

	// Use this for initialization
	void Start ()
	{
		curSpeed = startSpeed;

		// The cap grows by the current level number, so maxSpeed 10 on level 3 becomes 13. This
		// raised value is the default that boosts restore.
		maxSpeed = maxSpeed + GameManager.Instance.CurrentLevel;
		defaultMaxSpeed = maxSpeed;
		defaultAcceleration = acceleration;

		if (!vehicleObject) {
			vehicleObject = transform.GetComponentInChildren<Rigidbody2D> ();
		}

		vehicleObjectTransform = vehicleObject.transform;

		defaultVehiclePos = vehicleObjectTransform.localPosition;
		defaultVehicleRotation = vehicleObjectTransform.localRotation;

		audioPlayer = GetComponent<AudioSource> ();

		if (skidMarks == null || skidMarks.Length == 0) {
			skidMarks = GetComponentsInChildren<SkidmarkDrawer> ();
		}

		if (!progress) {
			progress = FindObjectOfType<LevelProgressTracker> ();
		}

		// The tracker needs this car's vehicle transform before StartTracking is called from
		// Update.
		progress.SetPlayerCar  (this);

		if (shuffleDriftSmokeColors) {
			RandomiseDriftSmokeColor ();
		}
	}

	bool showingPerfectDriftIndicator;
	
	// Update is called once per frame
	void Update ()
	{
		if (GameplayManager.Instance.currentGameStatus == GameStatus.Running) {
			transform.RotateAround (transform.position, Vector3.forward, Time.deltaTime * curSpeed);

			if (curSpeed < maxSpeed) {
				curSpeed += Time.deltaTime * acceleration;
			} else if (curSpeed > maxSpeed) {
				curSpeed -= Time.deltaTime * acceleration;
			}

			PlaySound (engineSfx, true, 0.45f);

			if (InputManager.Instance.isTouchDown) {
				//Calculate drift slowdown if car is in boost
				float slow_drift_angle = maxDriftAngle / (maxSpeed / curSpeed);
				var slow_drift_speed = driftSpeed / (maxSpeed / curSpeed);

				// Slip grows by half a unit per second, so with the default maxSlip of 1 it takes
				// about two seconds.
				if (curSlip < maxSlip) {
					curSlip += Time.deltaTime / 2;
				}

				Drift (slow_drift_angle, slow_drift_speed, curSlip);
				lastDriftDuration += Time.deltaTime;

				// The reward fires once per continuous hold of three seconds, because the flag is
				// reset only on release.
				if (!showingPerfectDriftIndicator && lastDriftDuration >= 3) {
					UIManager.Instance.ShowPerfectDriftIndicator ();
					GameplayManager.Instance.GiveCoins (50);
					showingPerfectDriftIndicator = true;
				}

				// PlaySound starts a clip only when nothing is playing, so the looping engine clip
				// must be stopped before the drift clip can take over.
				if (audioPlayer.isPlaying && audioPlayer.clip.Equals (engineSfx)) {
					StopAudioPlayer ();
				}
				PlaySound (driftSfx, true, 0.8f);

				isDrifting = true;
				// StartTracking spawns a bar only when none exists, so it has an effect only on
				// the first frame of each drift.
				progress.StartTracking ();
				if (!skidmarksDrawing) {
					StartDrawingSkidmarks ();
					driftSmokeLeft.Play ();
					driftSmokeRight.Play ();
					skidmarksDrawing = true;
				}
			} else {
				if (skidmarksDrawing) {
					StopDrawingSkidmarks ();
					skidmarksDrawing = false;
					// On release, a drift longer than the stored record replaces it and rechecks
					// challenges before the duration is reset.
					if (lastDriftDuration > GameplayManager.maxDriftTime) {
						GameplayManager.maxDriftTime = lastDriftDuration;
						Challenges.Instance.CheckCompletedChallenges ();
					}
					Debug.Log ("Last Drift Duration: " + lastDriftDuration);
					lastDriftDuration = 0;
				}
				curSlip = 0;
				// Easing to angle 0 and slip 0 returns the vehicle to its default local pose.
				Drift (0, driftSpeed, curSlip);
				isDrifting = false;
				showingPerfectDriftIndicator = false;
				if (audioPlayer.isPlaying && audioPlayer.clip.Equals (driftSfx)) {
					StopAudioPlayer ();
				}
				PlaySound (engineSfx, true, 0.45f);
				progress.StopTracking ();
				driftSmokeLeft.Stop ();
				driftSmokeRight.Stop ();
			}
		}

		if (GameplayManager.Instance.currentGameStatus != GameStatus.Running) {
			StopAudioPlayer ();
			driftSmokeLeft.Stop ();
			driftSmokeRight.Stop ();
		}
	}

	public void PlayCompleteAnimation ()
	{
		int rand = Random.Range (0, vehicleCompleteAnimationObjects.Length);
			
		Instantiate (vehicleCompleteAnimationObjects [rand], vehicleObject.transform.position,vehicleObject.transform.rotation);
		// A randomly chosen animation prefab is placed at the vehicle's current pose, and the
		// vehicle itself is hidden.
		vehicleObject.gameObject.SetActive (false);
	}



	void Drift (float angle, float driftSpeed, float slip)
	{
		// Each frame moves a fraction of Time.deltaTime * driftSpeed of the remaining gap, which
		// gives an eased approach rather than a move of fixed length.
		vehicleObjectTransform.localRotation = Quaternion.Slerp (vehicleObjectTransform.localRotation, Quaternion.Euler (0, 0, angle), Time.deltaTime * driftSpeed);
		vehicleObjectTransform.localPosition = Vector3.Lerp (vehicleObjectTransform.localPosition, defaultVehiclePos - Vector3.up * slip, Time.deltaTime * driftSpeed);
	}

	void PlaySound (AudioClip clip, bool isLoop, float volume = 1f)
	{
		if (SaveData.Instance.gameSettings.sfxSounds) {
			// A clip that is already playing is never replaced here. The volume is set only when a
			// new clip starts.
			if (!audioPlayer.isPlaying) {
				audioPlayer.loop = isLoop;
				audioPlayer.clip = clip;
				audioPlayer.Play ();
				audioPlayer.volume = volume;
			}
		}
	}

	public void StopAudioPlayer ()
	{
		if (audioPlayer.isPlaying) {
			audioPlayer.Stop ();
		}
	}

	public void StartDrawingSkidmarks ()
	{
		foreach (var skid in skidMarks) {
			skid.Draw ();
		}
	}

	public void StopDrawingSkidmarks ()
	{
		foreach (var skid in skidMarks) {
			skid.UnparentSkidmark ();
		}
	}

	void RandomiseDriftSmokeColor ()
	{
		var col = driftSmokeColors [Random.Range (0, driftSmokeColors.Length)];
		var main = driftSmokeLeft.main;
		main.startColor = col;
		var main2 = driftSmokeRight.main;
		main2.startColor = col;
	}

	public void StartBoost (float maxSpeedDuringBoost, float boostAcceleration, float boostDurationInSeconds, bool playBoostFlameEffect = true)
	{
		// Stopping all coroutines cancels any running boost, so a newer pickup replaces the
		// current one. Only the newest boost's timer restores the default limits.
		StopAllCoroutines ();
		StartCoroutine (Boost (maxSpeedDuringBoost, boostAcceleration, boostDurationInSeconds, playBoostFlameEffect));
	}

	IEnumerator Boost (float maxSpeedDuringBoost ,float boostAcceleration , float boostDurationInSeconds, bool playBoostFlameEffect)
	{
		isBoosting = true;

		if (playBoostFlameEffect) {
			boostFlameLeft.Play ();
			boostFlameRight.Play ();
		}

		maxSpeed = maxSpeedDuringBoost;
		acceleration = boostAcceleration;

		yield return new WaitForSeconds (boostDurationInSeconds);

		maxSpeed = defaultMaxSpeed;
		acceleration = defaultAcceleration;

		isBoosting = false;

		if (playBoostFlameEffect) {
			boostFlameLeft.Stop ();
			boostFlameRight.Stop ();
		}
	}

	public void Revive ()
	{
		// Puts the vehicle back at a fixed local height with its default rotation. It then sets
		// the game state back to running, resumes the timer and restores the time scale.
		vehicleObject.transform.localPosition = new Vector3 (vehicleObject.transform.localPosition.x, -3.642f);
		vehicleObject.transform.localRotation = defaultVehicleRotation;
		GameplayManager.Instance.currentGameStatus = GameStatus.Running;
		GameplayManager.Instance.IsGameOver = false;

		GameManager.Instance.GameStatus = null;
		GameManager.Instance.ResumeTimer ();

		Time.timeScale = 1;
	}
}
