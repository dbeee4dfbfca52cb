/*
 * Toggles a lock flag and moves a slider image onto the marker for the current state.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockFire : MonoBehaviour {
	public Image slider;
    public GameObject LockedPosition;
    public GameObject Unlockedposition;
    /// <summary>
    /// Static, so the state is shared by every instance and kept when the component is recreated.
    /// </summary>
    public static bool isLocked = false;

	void Start () {
        Set();
	}
	
	public void Click(){
		isLocked = !isLocked;
		Set ();
	}

	void Set(){
		if (isLocked) {
            slider.transform.position = LockedPosition.transform.position;
		} else {
            slider.transform.position = Unlockedposition.transform.position;
        }
	}
}
