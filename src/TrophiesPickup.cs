/*
 * Trophy pickup that shows up either at once or after activationDelay, turns its parent to a
 * random angle, and destroys itself after disappearDelay unless the player collects it first.
 * Awake hides the sprite and disables the trigger when there is a delay, then schedules Activate.
 * Start covers the no-delay case, so RandomRotate and Disappear run once either way. When the
 * player touches it, the pickup flies to the "TrophyIcon" object if one exists and awards trophies
 * when it lands. Otherwise it awards them at once. isPicked links the trigger to Update and
 * Disappear.
 */
using DG.Tweening;
using UnityEngine;

public class TrophiesPickup : MonoBehaviour
{
    public int trophiesToGive = 1;
    public float disappearDelay = 5f;
    public float activationDelay;
    public bool fixPickupRotation;
    private Collider2D trigger;
    private SpriteRenderer sprite;
    private AudioSource trophyPickSfx;
    private bool isPicked;
    private void Awake()
    {
        trophyPickSfx = GetComponent<AudioSource>();
        trigger = GetComponent<Collider2D>();
        sprite = GetComponent<SpriteRenderer>();
        if (activationDelay > 0)
        {
            sprite.enabled = false;
            trigger.enabled = false;
            Invoke("Activate", activationDelay);
        }
    }

    private void Activate()
    {
        sprite.enabled = true;
        trigger.enabled = true;
        RandomRotate();
        Disappear();
    }

    private void Start()
    {
        // A pickup with an activation delay gets its random rotation and self-destruct timer from
        // Activate instead.
        if (activationDelay <= 0)
        {
            RandomRotate();
            Disappear();
        }
    }

    private void Update()
    {
        if (isPicked)
        {
            // If the game leaves the Running state during the flight, DOComplete(true) jumps the
            // tween to its end and runs its OnComplete, so the trophies are still given and the
            // object destroyed.
            if (GameplayManager.Instance.currentGameStatus != GameStatus.Running)
            {
                transform.DOComplete(true);
            }
        }
    }

    private void RandomRotate()
    {
        var rand = Random.Range(0f, 359f);
        // The parent is rotated, not this object, so the pickup needs a parent transform.
        transform.parent.rotation = Quaternion.Euler(0,0,rand);
        if (fixPickupRotation)
        {
            // The opposite local angle cancels the parent's spin, so the sprite keeps its world
            // rotation.
            transform.localRotation = Quaternion.Euler(0, 0, -rand);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            isPicked = true;
            if (trophyPickSfx && SaveData.Instance.gameSettings.sfxSounds)
            {
                trophyPickSfx.Play();
            }
            // Disabling the collider stops a second trigger from awarding the trophies again
            // during the one-second flight.
            GetComponent<Collider2D>().enabled = false;
            var trophyIcon = GameObject.Find("TrophyIcon");
            if (trophyIcon)
            {
                transform.DOMove(trophyIcon.transform.position, 1f, false).OnComplete(() =>
                {
                    GameplayManager.Instance.GiveTrophies(trophiesToGive);
                    Destroy(gameObject);
                });
            }
            else
            {
                GameplayManager.Instance.GiveTrophies(trophiesToGive);
                Destroy(gameObject);
            }
        }
    }

    public void Disappear()
    {
        if (!isPicked)
        {
            // With a disappearDelay of zero or below, no timer is set and the pickup stays until
            // collected.
            if (disappearDelay > 0)
                Destroy(gameObject,disappearDelay);
        }
    }
}
