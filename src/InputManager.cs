/*
 * Exposes one shared flag telling whether mouse button 0 is held while gameplay is running; the
 * flag is cleared in any other game state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour
{

	public static InputManager Instance { get; private set; }

	[HideInInspector]
	public bool isTouchDown;

	void Awake ()
	{
		if (Instance == null) {
			Instance = this;
		} else {
			Debug.LogError ("Another instance of InputManager is already present in the scene.");
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (GameplayManager.Instance.currentGameStatus == GameStatus.Running) {
			// While a UI object is selected, the flag keeps its last value instead of following
			// the button.
			if(EventSystem.current.currentSelectedGameObject==null){
				if (Input.GetMouseButton (0)) {
					isTouchDown = true;
				} else {
					isTouchDown = false;
				}
			}
		}else {
			isTouchDown = false;
		}
	}
}
