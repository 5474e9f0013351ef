using Mr1;
using UnityEngine;

public class test : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Follows the HeartWin path a single time, in the forward direction.
        transform.FollowPath("HeartWin", 3f, FollowType.Once, FollowDirection.Forward);
    }
}
