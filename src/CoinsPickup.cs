/*
 * Manages a group of child coin pickups. It can hold them inactive for activationDelay seconds,
 * turns the group to a random angle, and later removes the coins not yet picked.
 */
using UnityEngine;

public class CoinsPickup : MonoBehaviour
{
    public float activationDelay;
    public float disappearDelay = 5;
    public bool fixPickupRotation;

    PickupItem[] coinPickups;

    void Awake()
    {
        coinPickups = GetComponentsInChildren<PickupItem>();
    }

    // Use this for initialization
    void Start()
    {
        if (activationDelay > 0)
        {
            foreach (PickupItem pickup in coinPickups)
            {
                pickup.Deactivate();
                pickup.Invoke("Activate", activationDelay);
            }

            Invoke("RandomRotate", activationDelay);
			
			// Disappear timing counts from spawn, so activationDelay 2 and disappearDelay 5 remove
			// leftovers at 7 seconds; 0 keeps them.
			if (disappearDelay > 0) {
				Invoke ("Disappear", disappearDelay + activationDelay);
			}
        }
        else
        {
            RandomRotate();
			
			if (disappearDelay > 0) {
				Invoke ("Disappear", disappearDelay);
			}
        }

	
    }

    void RandomRotate()
    {
        float angle = Random.Range(0f, 359f);
        transform.rotation = Quaternion.Euler(0, 0, angle);

        if (fixPickupRotation)
        {
            foreach (PickupItem pickup in coinPickups)
            {
                // Counter-rotating each child cancels the group's turn, so coins keep their
                // upright look while their positions move.
                pickup.transform.localRotation = Quaternion.Euler(0, 0, -angle);
            }
        }
    }

    public void Disappear()
    {
        foreach (PickupItem pickup in coinPickups)
        {
            if (!pickup.isPicked)
            {
                Destroy(pickup.gameObject);
            }
        }
    }
}
