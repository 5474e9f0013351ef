/*
 * On start, tweens this object to the end point's position over duration seconds.
 */
using DG.Tweening;
using UnityEngine;

public class ObjectMover : MonoBehaviour
{
	public Transform endPoint;

	public float duration=1;

	// Use this for initialization
	void Start ()
	{
		transform.DOMove (endPoint.position, duration);
	}
}
