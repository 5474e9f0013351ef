/*
 * Spins a hurdle in place in the chosen direction, easing its speed toward a cap each frame. It
 * also fires timed boosts that raise the cap and acceleration for a while. A timer cycles from
 * zero to boostDelayInSeconds. When its whole-second value matches a randomly chosen second, the
 * Boost coroutine swaps in the boost values. After boostDurationInSeconds it restores the defaults
 * saved in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum RotationalDirection
{
    Left,
    Right
}

public class MovingHurdle : MonoBehaviour
{
	public RotationalDirection directionToMove;

	public float startSpeed=1;

	public float maxSpeed=10;

	public float acceleration=1;

	float curSpeed;

	[Header ("Boost")]
	public float maxSpeedDuringBoost=20;

	public float boostAcceleration = 2;

	bool isBoosting;

	public int boostCycles = 1;
	public float boostDurationInSeconds=1;
	public float boostDelayInSeconds=30;

	float defaultMaxSpeed;

	float defaultAcceleration;

	float timer;

	int randomBoostInitiateTime;
	// Use this for initialization
	void Start ()
	{
		curSpeed = startSpeed;

		defaultMaxSpeed = maxSpeed;
		defaultAcceleration = acceleration;

		RandomiseBoostInitiateTime ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!GameplayManager.Instance.IsGameOver) {
			transform.RotateAround (transform.position, Vector3.forward, Time.deltaTime * curSpeed * (directionToMove == RotationalDirection.Left ? -1 : 1));


			// Speed moves toward maxSpeed from either side, so after a boost ends the hurdle slows
			// back to the default cap.
			if (curSpeed < maxSpeed) {
				curSpeed += Time.deltaTime * acceleration;
			} else if (curSpeed > maxSpeed) {
				curSpeed -= Time.deltaTime * acceleration;
			}

			timer += Time.deltaTime;

			if (timer > boostDelayInSeconds) {
				timer = 0; 
			}
			if ((int)timer == randomBoostInitiateTime && !isBoosting) {
				Debug.Log ("Starting boost @ " + timer);
				StartCoroutine (Boost ());
				RandomiseBoostInitiateTime ();
			}
		}
	}

	void RandomiseBoostInitiateTime(){
		// The integer overload of Random.Range excludes the upper bound, so a 30 second delay
		// gives a pick from 1 to 29.
		randomBoostInitiateTime = UnityEngine.Random.Range (1, (int)boostDelayInSeconds);
		Debug.Log ("New Boost init time: " + randomBoostInitiateTime);
	}

	public IEnumerator Boost ()
	{
		isBoosting = true;
		var durationWait = new WaitForSeconds (boostDurationInSeconds);

		maxSpeed = maxSpeedDuringBoost;
		acceleration = boostAcceleration;

		yield return durationWait;

		maxSpeed = defaultMaxSpeed;
		acceleration = defaultAcceleration;

		isBoosting = false;
	}
}
