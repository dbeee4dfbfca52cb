using System.Collections;
using UnityEngine;

/// <summary>
/// The results' counts: planes destroyed, bonuses picked and parts destroyed, counted up from zero after a delay.
/// </summary>
public class DestroyedController : MonoBehaviour
{
	public Counter planes;
	public Counter bonuses;
	public Counter parts;

	public void Show(int planesDestroyed, int bonusesPicked, int partsDestroyed, float delay)
	{
		StopAllCoroutines();
		planes.ForceSetNumber(0);
		bonuses.ForceSetNumber(0);
		parts.ForceSetNumber(0);
		StartCoroutine(CountUp(planesDestroyed, bonusesPicked, partsDestroyed, delay));
	}

	IEnumerator CountUp(int planesDestroyed, int bonusesPicked, int partsDestroyed, float delay)
	{
		yield return new WaitForSeconds(delay);
		planes.number = planesDestroyed;
		bonuses.number = bonusesPicked;
		parts.number = partsDestroyed;
	}
}
