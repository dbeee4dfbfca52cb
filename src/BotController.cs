using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Flies the emulator's bots: each living bot turns toward the nearest living plane of another team and fires when
/// it is ahead; a dead bot turns down, as the player's plane does.
/// </summary>
public class BotController : MonoBehaviour
{
	public OfflineServerEmulator ServerEmulator;

	private const float aimAngle = 10f;

	private WorldParams m_WorldParams;
	private Dictionary<string, float> m_NextShot = new Dictionary<string, float>();
	private bool m_GameOn;

	public void GameStart(PlaneData[] planes, WorldParams worldParams)
	{
		m_WorldParams = worldParams;
		m_NextShot.Clear();
		m_GameOn = true;
		RefreshData(planes);
	}

	public void RefreshData(PlaneData[] planes)
	{
		if (!m_GameOn) return;

		foreach (var bot in planes.Where(x => x.IsBot))
		{
			var target = planes.Where(x => x.TeamID != bot.TeamID && !x.Dead).OrderBy(x => (x.Position - bot.Position).magnitude).FirstOrDefault();
			if (!bot.Dead && target == null) continue;

			Vector2 toTarget = bot.Dead ? Vector2.down : target.Position - bot.Position;
			ServerEmulator.SetVelocity(bot.ID, Turn(bot.Velocity, toTarget, m_WorldParams.RotateSpeed * Time.fixedDeltaTime));

			float nextShot;
			if (!bot.Dead && Vector2.Angle(bot.Velocity, toTarget) < aimAngle && (!m_NextShot.TryGetValue(bot.ID, out nextShot) || Time.time >= nextShot))
			{
				ServerEmulator.ShootBullet(bot.ID, bot.Position, bot.Velocity, m_WorldParams.BulletBaseDamage, m_WorldParams.BulletSpeed);
				m_NextShot[bot.ID] = Time.time + m_WorldParams.BulletBaseShootDelay;
			}
		}
	}

	public void GameStop()
	{
		m_GameOn = false;
	}

	/// <summary>
	/// The direction after turning from velocity toward direction by at most maxRadians.
	/// </summary>
	public static Vector2 Turn(Vector2 velocity, Vector2 direction, float maxRadians)
	{
		return ((Vector2)Vector3.RotateTowards(velocity, direction, maxRadians, 0)).normalized;
	}
}
