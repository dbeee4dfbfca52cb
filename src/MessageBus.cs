/*
 * Broadcasts a parameter change to all handlers subscribed to the static delegate, which each
 * receive the same parameter id and untyped value.
 */
using UnityEngine;

public class MessageBus : MonoBehaviour {
	public static OnParamChangedDelegate OnParamChanged;
	public enum Params {
		timeIsUp,
		playerHealth,
		aimMessage,
		weaponChanged,
		ammoChanged,
		levelUp,
		kill,
		missionComplete,
		pickup,
		partDestroyed,
		mgShot,
		extraShot,
		atAim,
		deadHit
	}

	public static void Send (Params param, object value) {
		// A handler must be subscribed before Send is called, because the delegate is invoked
		// directly.
		OnParamChanged (param, value);
	}
		
	public delegate void OnParamChangedDelegate (Params param, object value);
}
