/*
 * Reuses explosions per type. Explode takes the first inactive one of that type from the list. If
 * none is free, it loads the matching prefab, copies it under this object and keeps it in the
 * list. Each explosion hides itself after its duration and so becomes free again. The list grows
 * only to the most explosions of a type shown at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Pools explosions, copies of the prefabs "ExplosionPlane", "ExplosionHit" and "ExplosionPart" (objects with an ExplosionController).
/// </summary>
public class ExplosionManager : MonoBehaviour
{
	private static ExplosionManager m_Instance;
	public static ExplosionManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType<ExplosionManager>();
			}
			return m_Instance;
		}
	}

	private List<ExplosionController> m_Explosions = new List<ExplosionController>();

	public void Explode(Vector3 position, ExplosionController.ExplosionType type)
	{
		var explosion = m_Explosions.FirstOrDefault(x => x.type == type && !x.gameObject.activeSelf);
		if (explosion == null)
		{
			// The enum name is appended, so ExplosionType.Hit loads the prefab "ExplosionHit".
			explosion = Instantiate<GameObject>(Resources.Load<GameObject>("Explosion" + type)).GetComponent<ExplosionController>();
			// The pool lookup matches on this field, so it is set from the requested type.
			explosion.type = type;
			explosion.transform.SetParent(transform);
			m_Explosions.Add(explosion);
		}
		explosion.Explode(position);
	}
}
