/*
 * Holds inspector lists of moving and static hurdles plus a flag for shuffling the static ones.
 */
using UnityEngine;

public class HurdlesManager : MonoBehaviour
{

    public MovingHurdle[] movingHurdles;
    public StaticHurdle[] staticHurdles;

    public bool shuffleStaticHurdles = true;

    void Start()
    {

    }

    void Update()
    {
    }

    void ShuffleStaticHurdles()
    {
        if (shuffleStaticHurdles)
        {
        }

    }
}
