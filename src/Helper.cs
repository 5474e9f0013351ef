/*
 * Static helpers: a planar angle and a named-child search.
 */
using UnityEngine;

public class Helper
{
    public static float FindAngleInDgrees(Vector3 secondVector, Vector3 firstVector)
    {
        Vector2 dir = secondVector - firstVector;

        float angleInRadions = Mathf.Atan2(dir.y, dir.x);
        float angleInDegrees = angleInRadions * Mathf.Rad2Deg;

        // Maps atan2's -180..180 onto 0..360: from (0,0) to (0,-1) gives -90, returned as 270.
        if (angleInDegrees < 0) angleInDegrees += 360f;

        return angleInDegrees;
    }

    public static GameObject FindChild(GameObject parent, string name)
    {
        // Includes inactive children and the parent itself; the first match wins, and null is
        // returned if none matches.
        Transform[] trs = parent.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in trs)
        {
            if (t.name == name)
            {
                return t.gameObject;
            }
        }

        return null;
    }
}
