/*
 * Moves a hurdle to a random angle around the player's heading while the game is running, then
 * blinks it into view and only turns it back into a live obstacle at the end. Start caches the
 * child Hurdle, SpriteRenderer and CloseDodgeTrigger, disables Hurdle, and schedules
 * ShufflePosition to repeat every shufflePositionDelay seconds, starting at once. Each shuffle
 * first disables the collider and the Hurdle script. A DOTween sequence re-enables them when it
 * finishes, so the hurdle cannot hit the player while it fades in.
 */
using UnityEngine;
using DG.Tweening;

public class StaticHurdle : MonoBehaviour
{
    public Collider2D hurdleCollider;
    public float shufflePositionDelay = 5f;
    private PlayerCar _player;
    [Tooltip("How much should the hurdle wait to become active after spawning to new position")]
    public float activationDelay = 3f;
    public bool shufflePositions = true;
    public bool fixHurdleRotation;
    private bool isActive;

    private Hurdle hurdleScript;
    private SpriteRenderer hurdleSprite;
    private CloseDodgeTrigger closeDodgeTrigger;

    private void Start()
    {
        _player = FindObjectOfType<PlayerCar>();
        hurdleScript = GetComponentInChildren<Hurdle>();
        hurdleSprite = GetComponentInChildren<SpriteRenderer>();
        closeDodgeTrigger = GetComponentInChildren<CloseDodgeTrigger>();

        hurdleScript.enabled = false;

        if (shufflePositions)
            InvokeRepeating("ShufflePosition", 0, shufflePositionDelay);
    }

    public void ShufflePosition()
    {
        if (GameplayManager.Instance.currentGameStatus == GameStatus.Running)
        {
            hurdleScript.enabled = false;
            hurdleCollider.enabled = false;
            // The offset is added to the player's current z angle, so the sum can pass 360. For
            // example, a player at 300 plus 100 gives 400, which Quaternion.Euler treats as 40.
            var randomAngle = _player.transform.rotation.eulerAngles.z + UnityEngine.Random.Range(0f, 359f);
            if (randomAngle < 0) randomAngle += 360;

            transform.rotation = Quaternion.Euler(0,0,randomAngle);
            if (fixHurdleRotation)
            {
                // Counter-rotating by the same angle cancels the parent's new rotation, so the
                // sprite and dodge trigger keep their world orientation while their position
                // moves.
                hurdleSprite.transform.localRotation = Quaternion.Euler(0, 0, -randomAngle);
                closeDodgeTrigger.transform.localRotation = Quaternion.Euler(0, 0, -randomAngle);
            }

            // A zero-length fade sets alpha to 0 at once, so the blink always starts from
            // invisible.
            hurdleSprite.DOFade(0, 0);
            
            // Five steps of activationDelay/5 add up to activationDelay. With the default 3, each
            // step takes 0.6 s.
            float delay = activationDelay / 5f;
            Sequence seq = DOTween.Sequence();

            seq.Append(hurdleSprite.DOFade(0.4f, delay));
            seq.Append(hurdleSprite.DOFade(0, delay));
            seq.Append(hurdleSprite.DOFade(0.4f, delay));
            seq.Append(hurdleSprite.DOFade(0, delay));
            // Append returns the sequence, so OnComplete fires after all five fades, not after
            // this last tween alone.
            seq.Append(hurdleSprite.DOFade(1f, delay)).OnComplete(() =>
            {
                hurdleCollider.enabled = true;
                hurdleScript.enabled = true;
            });
        }
    }
}
