using UnityEngine;

/// <summary>
/// One pooled bullet: placed and turned as the server reports it and moved on between reports.
/// </summary>
public class BulletController : MonoBehaviour
{
	private Vector2 m_Velocity;
	private float m_Speed;

	public void Refresh(BulletData data)
	{
		m_Velocity = data.Velocity;
		m_Speed = data.Speed;
		transform.position = data.Position;
		transform.right = data.Velocity;
		gameObject.SetActive(true);
	}

	public void Move(float seconds)
	{
		transform.position += (Vector3)(m_Velocity * m_Speed * seconds);
	}

	public void OnAnimationEnds()
	{
		gameObject.SetActive(false);
	}
}
