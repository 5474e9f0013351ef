/*
 * An obstacle that fails the level when the player touches it while the game is Running. Solid
 * hurdles collide: they may be knocked loose, break or explode, and they vibrate and play sound as
 * the saved settings allow. Liquid hurdles become triggers at Start, push the player and cancel
 * the nearby close-dodge check. LevelFailed changes the status, so only the first hit in a level
 * takes effect.
 */
using System;
using UnityEngine;

public enum HurdleType
{
    Solid,
    Liquid
}

public class Hurdle : MonoBehaviour
{
    public HurdleType hurdleType;
    public GameObject explosionPrefab, hurdleBreakEffectPrefab;

    private AudioSource _audioPlayer;
    private Vector3 defaultLocalPos;

    private void Start()
    {
        if(hurdleType == HurdleType.Liquid)
        {
            GetComponent<Collider2D>().isTrigger = true;
        }

        _audioPlayer = GetComponent<AudioSource>();
        defaultLocalPos = transform.localPosition;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if(GameplayManager.Instance.currentGameStatus == GameStatus.Running && other.collider.CompareTag("Player"))
        {
            Debug.Log("Hit with hurdle");
            // Random.Range with ints excludes 5, so the reason is 1 to 4.
            GameplayManager.Instance.LevelFailed(UnityEngine.Random.Range(1, 5));

            if(gameObject.GetComponent<Rigidbody2D>())
            {
                // Physics now moves the hurdle; the impulse is the world contact point times 3, so
                // it points away from the world origin.
                gameObject.GetComponent<Rigidbody2D>().isKinematic = false;

                ContactPoint2D[] contacts = other.contacts;

                if(contacts.Length > 0)
                {
                    gameObject.GetComponent<Rigidbody2D>().AddForce(contacts[0].point * 3.0f, ForceMode2D.Impulse);
                }
                else
                {
                    Debug.Log("No contact point detected!");
                }
                
                // transform.parent must exist here; a StaticHurdle on the parent is switched off.
                if(transform.parent.GetComponent<StaticHurdle>())
                {
                    transform.parent.GetComponent<StaticHurdle>().enabled = false;
                }
            }                        

            // A break effect replaces the sprite in place; only when there is none does an
            // explosion spawn at the player, removed after 2 seconds.
            if(hurdleBreakEffectPrefab)
            {
                Instantiate(hurdleBreakEffectPrefab, transform.position, Quaternion.identity);
                GetComponent<SpriteRenderer>().enabled = false;
            }

            else if(explosionPrefab)
            {
                GameObject explosion = Instantiate(explosionPrefab, other.collider.transform.position, Quaternion.identity);
                Destroy(explosion, 2.0f);
            }                       

            if(SaveData.Instance.gameSettings.viberation)
            {
                Handheld.Vibrate();
            }
            
            if(_audioPlayer && SaveData.Instance.gameSettings.sfxSounds)
            {
                _audioPlayer.Play();
            }
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if(GameplayManager.Instance.currentGameStatus == GameStatus.Running && other.collider.CompareTag("Player")) {
            // Returns the hurdle to its start-up local position when the player moves off it
            // during play.
            transform.localPosition = defaultLocalPos;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        if(GameplayManager.Instance.currentGameStatus == GameStatus.Running && other.CompareTag("Player"))
        {
            // Removing the CloseDodgeTrigger under the same parent stops the player's exit from
            // counting as a close dodge.
            Destroy(transform.parent.GetComponentInChildren<CloseDodgeTrigger>());
            other.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(0.3f, -1.0f) * 5.0f, ForceMode2D.Impulse);
            GameplayManager.Instance.LevelFailed(0);
            
            if(SaveData.Instance.gameSettings.viberation)
            {
                Handheld.Vibrate();
            }
           
            if(_audioPlayer && SaveData.Instance.gameSettings.sfxSounds)
            {
                _audioPlayer.Play();
            }
        }
    }
}
