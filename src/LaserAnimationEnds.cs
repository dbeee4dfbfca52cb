/*
 * Passes an animation-end event on to the linked bullet.
 */
using UnityEngine;

public class LaserAnimationEnds : MonoBehaviour
{
	public BulletController bullet;

	public void OnAnimationEnds()
	{
		bullet.OnAnimationEnds ();
	}
}
