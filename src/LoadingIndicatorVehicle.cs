using UnityEngine;
using UnityEngine.UI;

public class LoadingIndicatorVehicle : MonoBehaviour
{

	public Image fillBar;
	
	// Update is called once per frame
	void Update ()
	{
		// The icon turns clockwise with the fill: a fill of 0.25 gives -90 degrees.
		transform.rotation = Quaternion.Euler (0, 0, fillBar.fillAmount * -360);		
	}
}
