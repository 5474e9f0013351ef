// Stand-in for the PathFollower asset (Mr1): moves a transform along the children of a named path object.
using UnityEngine;

namespace Mr1
{
    public enum FollowType
    {
        Once
    }

    public enum FollowDirection
    {
        Forward
    }

    public static class PathFollowerExtensions
    {
        public static void FollowPath(this Transform transform, string pathName, float speed, FollowType followType, FollowDirection direction)
        {
            GameObject path = GameObject.Find(pathName);
            if (path == null)
            {
                Debug.LogError("PathFollower: no path named " + pathName);
                return;
            }
            PathFollower follower = transform.GetComponent<PathFollower>();
            if (follower == null)
            {
                follower = transform.gameObject.AddComponent<PathFollower>();
            }
            follower.waypoints = new Transform[path.transform.childCount];
            for (int i = 0; i < follower.waypoints.Length; i++)
            {
                follower.waypoints[i] = path.transform.GetChild(i);
            }
            follower.speed = speed;
            follower.next = 0;
        }
    }

    /// <summary>Moves to each waypoint in turn at speed units a second and stops at the last.</summary>
    public class PathFollower : MonoBehaviour
    {
        internal Transform[] waypoints;
        internal float speed;
        internal int next;

        void Update()
        {
            float step = speed * Time.deltaTime;
            while (next < waypoints.Length)
            {
                Vector3 to = waypoints[next].position - transform.position;
                float distance = to.magnitude;
                if (distance > step)
                {
                    transform.position = transform.position + to * (step / distance);
                    return;
                }
                transform.position = waypoints[next].position;
                step -= distance;
                next++;
            }
        }
    }
}
