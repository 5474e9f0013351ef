/*
 * When the player leaves this trigger while the attached Hurdle component is enabled, it counts a
 * close dodge, shows the indicator and awards 20 coins.
 */
using UnityEngine;

public class CloseDodgeTrigger : MonoBehaviour
{
    public Hurdle attachedHurdle;

    private void OnTriggerExit2D(Collider2D other)
    {
        Debug.Log("Entered in trigger");
        if (other.CompareTag("Player") && attachedHurdle.enabled)
        {
            GameplayManager.closeDodges++;
            UIManager.Instance.ShowCloseDodgedIndicator();
            GameplayManager.Instance.GiveCoins(20);
            
            Debug.Log("close dodged!");
        }
    }
}
