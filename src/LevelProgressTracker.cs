/*
 * Tracks how far the player's vehicle has travelled around the world origin while drifting, and
 * shows it as a radial bar and a percentage. StartTracking spawns the bar at the car's current
 * angle. Update then turns each frame's angle change into extra fill, and RecordProgress adds
 * every whole degree passed to a set. The size of that set gives the percentage, and reaching 100
 * ends the level. SetPlayerCar must run before StartTracking, because both read the player
 * transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelProgressTracker : MonoBehaviour
{
	public PlayerCar _playerCar;

	Transform player;

	public float progressBarStartingAngleOffset=1;

	public Image progressBarPrefab;

	public Text percentageText;

	GameObject pb;
	Image pb_Image;

	bool progressRecording;

	float startingAngle = -1;
	float currentAngle = -1;


	public HashSet<int> intAngles = new HashSet<int> ();
	public List<int> angles = new List<int> ();

	int addedAngle = -1;

	public int ProgressPercentage{
		get{ return (int)percentage;}
	}

	float percentage;

	// Use this for initialization
	void Start ()
	{
		percentageText.text = "0%";
	}

	// Update is called once per frame
	void Update ()
	{
		if (GameplayManager.Instance.currentGameStatus == GameStatus.Running && progressRecording) {
			currentAngle = Helper.FindAngleInDgrees (player.position, Vector3.zero) - progressBarStartingAngleOffset;
		
			int wholeAngle = (int)currentAngle;
			// Recording runs only when the whole-degree value changes. It covers the span from the
			// previous frame's angle, which is still in startingAngle at this point.
			if (addedAngle != wholeAngle) {

				addedAngle = wholeAngle;
				RecordProgress (startingAngle, currentAngle);
			}

			currentAngle = (float)Math.Round (currentAngle, 2);
			startingAngle = (float)Math.Round (startingAngle, 2);

			float progress = currentAngle - startingAngle;
			startingAngle = currentAngle;

			// Crossing the 0/360 seam gives a negative change. For example, going from 359.5 to
			// 0.5 gives -359, and adding 360 gives 1 degree.
			if (progress < 0) {
				progress += 360;
			}
			progress = progress / 360;
		
			pb_Image.fillAmount += progress;

			// The percentage counts distinct degrees visited, not bar fill, so going back over
			// ground adds nothing. For example, 180 degrees in the set gives 50%.
			percentage = (intAngles.Count / 360f)*100;
			percentageText.text = (int)percentage + "%";

			if (percentage >= 100) {
				GameplayManager.Instance.LevelCompleted ();
				pb_Image.fillAmount = 1;
			}


		}

	}

	public void RecordProgress(float start,float end)
	{
		if (start < 0) {
			start += 360;
		}
		if (end < 0) {
			end += 360;
		}

		int start_f = (int)start;
		int end_f = (int)end;

		// A span that wraps, such as 350 to 10, is split into 350..360 and 0..10.
		if (start_f > end_f) {
			AddAngles (start_f, 360);
			AddAngles (0, end_f);
		} else {
			AddAngles (start_f, end_f);
		}
	}

	void AddAngles(int start,int end){
		for(int i = start;i<=end;i++){
			intAngles.Add (i);
		}
	}

	public void StartTracking ()
	{
		if (!pb) {
			SpawnProgressBar ();
			pb_Image = pb.GetComponent<Image> ();
			progressRecording = true;
		}
	}

	public void StopTracking ()
	{
		if (pb) {
			// Clearing the reference lets the next StartTracking spawn a fresh bar aligned to the
			// car's angle at that moment.
			pb = null;

			progressRecording = false;
		}
	}

	public void SpawnProgressBar ()
	{
		pb = Instantiate (progressBarPrefab.gameObject);
		pb.transform.SetParent (transform);
		pb.GetComponent<RectTransform> ().anchoredPosition = Vector3.zero;
		pb.GetComponent<RectTransform> ().offsetMax = Vector2.zero;
		pb.GetComponent<RectTransform> ().offsetMin = Vector2.zero;
		pb.transform.localScale = Vector3.one;
		pb.GetComponent<Image> ().color = GameplayManager.Instance.colorSchemes [GameplayManager.Instance.currentColorScheme].progressBarColor;
		startingAngle = Helper.FindAngleInDgrees (player.position, Vector3.zero) - progressBarStartingAngleOffset;
		pb.transform.localRotation = Quaternion.Euler (0, 0, startingAngle);

	}

	public void SetPlayerCar (PlayerCar pc)
	{
		_playerCar = pc;
		player = _playerCar.vehicleObject.transform;
	}
}
