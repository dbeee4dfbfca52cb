/*
 * Keeps one pooled object per bullet id in step with each reported bullet list, and moves the
 * objects between reports. m_Bullets holds every object made so far and m_BusyBullets the ones in
 * use, by id. An object freed because its id is no longer reported, or freed by Clear, goes to the
 * next new id before another object is made.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shows the reported bullets, one pooled copy of the prefab "Bullet" (an object with a BulletController) per bullet id.
/// </summary>
public class WeaponFactory : MonoBehaviour
{
	private static WeaponFactory m_Instance;
	public static WeaponFactory instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType<WeaponFactory>();
			}
			return m_Instance;
		}
	}

	private List<BulletController> m_Bullets = new List<BulletController>();
	private Dictionary<int, BulletController> m_BusyBullets = new Dictionary<int, BulletController>();

	public void RefreshBullets(BulletData[] bullets)
	{
		// The ids are copied with ToList first, because removing entries from the dictionary while
		// enumerating its keys would throw.
		foreach (var id in m_BusyBullets.Keys.Where(x => bullets.All(b => b.ID != x)).ToList())
		{
			m_BusyBullets[id].gameObject.SetActive(false);
			m_BusyBullets.Remove(id);
		}

		foreach (var data in bullets)
		{
			if (!m_BusyBullets.ContainsKey(data.ID))
			{
				m_BusyBullets.Add(data.ID, m_Bullets.Except(m_BusyBullets.Values).FirstOrDefault() ?? CreateBullet());
			}
			m_BusyBullets[data.ID].Refresh(data);
		}
	}

	public void RefreshBullets(float seconds)
	{
		foreach (var bullet in m_BusyBullets.Values)
		{
			bullet.Move(seconds);
		}
	}

	public void Clear()
	{
		m_Bullets.ForEach(x => x.gameObject.SetActive(false));
		m_BusyBullets.Clear();
	}

	BulletController CreateBullet()
	{
		var bullet = Instantiate<GameObject>(Resources.Load<GameObject>("Bullet")).GetComponent<BulletController>();
		bullet.transform.SetParent(transform);
		m_Bullets.Add(bullet);
		return bullet;
	}
}
