/*
 * A collectible coin. When the player touches it, it plays a sound, turns off its collider and
 * flies to the on-screen coin icon. It grants the coins on arrival, or at once if no icon is
 * found. Activate and Deactivate switch its visibility and trigger together.
 */
using DG.Tweening;
using UnityEngine;

public class PickupItem : MonoBehaviour
{

	public int coinsToGive = 50;

	public GameObject pickEffect;
	[HideInInspector]
	public bool isPicked;

	Collider2D trigger;

	SpriteRenderer sprite;

	AudioSource coinPickSfx;

	void Awake ()
	{
		coinPickSfx = GetComponentInChildren<AudioSource> ();
		trigger = GetComponentInChildren<Collider2D> ();
		sprite = GetComponentInChildren<SpriteRenderer> ();
	}

	void Update ()
	{
		// If gameplay stops while the coin is flying, completing the tween runs its OnComplete
		// callback right away. That grants the coins and destroys the coin.
		if (isPicked && GameplayManager.Instance.currentGameStatus != GameStatus.Running) {
			transform.DOComplete ();	
		}
	}

	public void Activate ()
	{
		sprite.enabled = true;
		trigger.enabled = true;
	}

	public void Deactivate ()
	{
		sprite.enabled = false;
		trigger.enabled = false;
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.CompareTag ("Player")) {
			isPicked = true;
			if (coinPickSfx && SaveData.Instance.gameSettings.sfxSounds) {
				coinPickSfx.Play ();
			}
			GetComponent<Collider2D> ().enabled = false;

			var coinIcon = GameObject.Find ("CoinIcon");
			var target = coinIcon ? coinIcon.transform : null;
			if (target) {
				transform.DOMove (target.position, 1).OnComplete (() => {
					GameplayManager.Instance.GiveCoins (coinsToGive);
					Destroy (gameObject);
				});
			} else {
				GameplayManager.Instance.GiveCoins (coinsToGive);
				Destroy (gameObject);
			}

			// The effect is spawned at the pickup's position and destroyed after one second.
			if (pickEffect) {
				var e = Instantiate (pickEffect, transform.position, Quaternion.identity);
				Destroy (e, 1);
			}
		}
	}
}
