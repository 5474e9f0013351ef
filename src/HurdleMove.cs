/*
 * Spins the object in place at curSpeed degrees per second until game over.
 */
using UnityEngine;

public class HurdleMove : MonoBehaviour
{

    public float curSpeed = 10;

    void Update()
    {
        if (!GameplayManager.Instance.IsGameOver)
        {
            transform.RotateAround(transform.position, Vector3.forward, Time.deltaTime * curSpeed);
        }
    }
}
