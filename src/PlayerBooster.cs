/*
 * A pickup on a rotating parent that either speeds up or slows down the player car. When it
 * activates, it rotates its parent to a random angle and schedules its own destruction after
 * disappearDelay. Activation happens in Start, or after activationDelay through Invoke. On contact
 * it calls PlayerCar.StartBoost with its own values and shows the matching indicator. It then
 * hides itself and is destroyed a second later.
 */
using DG.Tweening;
using UnityEngine;

public enum SpeedModifierType
{
    Boost,
    Breaker
}

public class PlayerBooster : MonoBehaviour
{
	public SpeedModifierType type;

	public float maxSpeedDuringBoost=20;

	public float boostAcceleration = 2;

	public float boostDurationInSeconds=1;

	public float activationDelay;

	public float disappearDelay=5;

	public bool fixPickupRotation;

	Collider2D trigger;
	SpriteRenderer sprite;

	void Awake ()
	{
		trigger = GetComponent<Collider2D> ();
		sprite = GetComponent<SpriteRenderer> ();
		// With a delay, the pickup starts hidden and without collision, so it cannot be hit before
		// Activate runs.
		if (activationDelay > 0) {
			sprite.enabled = false;
			trigger.enabled = false;
			Invoke ("Activate", activationDelay);
		}
	}

	void Activate ()
	{
		sprite.enabled = true;
		trigger.enabled = true;

		RandomRotate ();

		Disappear ();
	}

	// Use this for initialization
	void Start ()
	{
		if (activationDelay <= 0) {
			RandomRotate ();

			Disappear ();
		}
	}

	void OnDrawGizmos(){
		Gizmos.DrawWireSphere (transform.position,0.2f);
	}
	void RandomRotate ()
	{
		var r = Random.Range (0f, 359f);
		transform.parent.rotation = Quaternion.Euler (0, 0, r);

		// Counter-rotating the pickup keeps its world orientation unchanged while the parent
		// turns.
		if (fixPickupRotation) {
			transform.localRotation = Quaternion.Euler (0, 0, -r);
		}

		//Check if inverse type exists in the surrounding area
		var collider = Physics2D.OverlapCircle (transform.position, 0.2f, 8);
		if (collider) {
			Debug.Log("Trigger detacted!"+collider.name);
			var playerBooster = collider.GetComponent<PlayerBooster> ();

			// When a pickup of the opposite type overlaps this spot, the parent is rotated again.
			// This repeats until no opposite type is found.
			if (playerBooster) {
				if ((type == SpeedModifierType.Boost && playerBooster.type == SpeedModifierType.Breaker) ||
				    (type == SpeedModifierType.Breaker && playerBooster.type == SpeedModifierType.Boost)) {
					Debug.Log("Random Rotating");
					RandomRotate ();
				}
			}
		}

	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.CompareTag ("Player")) {
			var player = other.GetComponentInParent<PlayerCar> ();
			if (player) {

				if (type == SpeedModifierType.Boost) {
					player.StartBoost (maxSpeedDuringBoost, boostAcceleration, boostDurationInSeconds);
					UIManager.Instance.ShowBoostIndicator ();
				} else {
					// A breaker reuses StartBoost with its own limits but without flames, and
					// punches the car's scale.
					player.StartBoost (maxSpeedDuringBoost, boostAcceleration, boostDurationInSeconds, false);
					other.transform.DOPunchScale (new Vector3 (0.1f, 0.1f, 1), 0.5f);
					UIManager.Instance.ShowSpeedBumpIndicator ();
				}
			} else {
				Debug.Log ("Couldn't fid PlayerCar Object");
			}

			sprite.enabled = false;
			trigger.enabled = false;
			Destroy (gameObject, 1);
		}
	}

	public void Disappear ()
	{
		if (disappearDelay > 0) {
			Destroy (gameObject, disappearDelay);
		}
	}
}
