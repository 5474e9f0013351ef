/*
 * Spawns one skidmark parented at this point while drawing. On stop it detaches the mark so it
 * stays in the world, and the next Draw starts a new one.
 */
using UnityEngine;

public class SkidmarkDrawer : MonoBehaviour
{
	public GameObject skidmarkPrefab;

	GameObject skidmark;

	public void Draw ()
	{
		if (!skidmark) {
			skidmark = Instantiate (skidmarkPrefab, transform.position, transform.rotation);
			skidmark.transform.SetParent (transform);
			skidmark.transform.localPosition = Vector3.zero;
			skidmark.transform.localRotation = Quaternion.identity;
		}
	}

	public void UnparentSkidmark ()
	{
		if (skidmark && skidmark.transform.parent != null) {
			skidmark.transform.SetParent (null);
			skidmark = null;
		}
	}
}
