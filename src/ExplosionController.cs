using UnityEngine;

/// <summary>
/// One pooled explosion: shown at a point, it hides itself after duration seconds.
/// </summary>
public class ExplosionController : MonoBehaviour
{
	public enum ExplosionType
	{
		Plane,
		Hit,
		Part
	}

	public ExplosionType type;
	public float duration = 1f;

	public void Explode(Vector3 position)
	{
		transform.position = position;
		gameObject.SetActive(true);
		Invoke("Hide", duration);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
