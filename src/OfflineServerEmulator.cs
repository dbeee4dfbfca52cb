/*
 * Simulates a timed plane-combat round on the client in place of a network server. CreateGame
 * fills per-player dictionaries keyed by player ID and starts the round. Each physics step,
 * FixedUpdate then moves the planes, bounces them off the world edges, respawns downed ones, moves
 * bullets and resolves hits, and pushes a snapshot through OnUpdate. SetVelocity and ShootBullet
 * are the input side, and the Get methods hand out the world settings, player settings and scores.
 * CreateGame must run before any other public method, since it creates every collection they use.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class OfflineServerEmulator : MonoBehaviour {
	/// <summary>
	/// Receives fresh arrays of planes and bullets, plus the seconds left in the round, after each
	/// physics step.
	/// </summary>
	public Action<PlaneData[], BulletData[], float> OnUpdate;


	private const float rotateSpeed = 2.0933f;
	private const float lineSpeed = 3.5f;
	/// <summary>
	/// Units per second; MoveBullet moves every bullet at this rate along its Velocity.
	/// </summary>
	private const float bulletSpeed = 15;
	private const float bulletBaseDamage = 1;
	private const float baseShootDelay = 0.4f;
	private const float deathDelay = 3f;
	/// <summary>
	/// Round length in seconds; _time counts down from it.
	/// </summary>
	private const float roundTime = 120;

	private Dictionary<string, PlaneData> _players;
	private Dictionary<string, float> _playerDeadDelay;
	private Dictionary<string, Statistic> _statistics;
	private Dictionary<string, PlayerParams> _playerParamses;
	private WorldParams _worldParams;
	private List<BulletData> _bullets;
	private float _time;
	/// <summary>
	/// Bullet removal box: Key is the lower-left corner and Value the upper-right, one unit outside
	/// the world bounds, so (-13.7, -5) to (13.7, 8).
	/// </summary>
	private KeyValuePair<Vector2, Vector2> _bulletBorder;
	private int _bulletID;
	/// <summary>
	/// Squared length of the plane's half-size diagonal, 0.3² + 0.7² = 0.58, used as a cheap radius
	/// test before the exact box test.
	/// </summary>
	private float _planeKvadDist;
	private bool _gameOn;

	/// <summary>
	/// Spawn points as position/heading pairs: the two left points face right and the two right
	/// points face left. Planes pick one at random, so two planes can share a point.
	/// </summary>
	KeyValuePair<Vector2, Vector2>[] respawnPositions = new KeyValuePair<Vector2, Vector2>[] {
		new KeyValuePair<Vector2, Vector2>(new Vector2(-9.0f, -1.0f), new Vector2(1.0f, 0.0f)),
		new KeyValuePair<Vector2, Vector2>(new Vector2(-8.0f, 2.0f), new Vector2(1.0f, 0.0f)),

		new KeyValuePair<Vector2, Vector2>(new Vector2(9.0f, -1.0f), new Vector2(-1.0f, 0.0f)),
		new KeyValuePair<Vector2, Vector2>(new Vector2(8.0f, 2.0f), new Vector2(-1.0f, 0.0f))
	};

	/// <summary>
	/// Half-extents of a plane's hit box: 0.3 along its heading and 0.7 across it.
	/// </summary>
	Vector2 planeSize = new Vector2(0.3f, 0.7f);


	/// <summary>
	/// The human player keeps playerID and bots get the IDs "0" to "playersCount - 2".
	/// Dictionary.Add throws if playerID equals one of those. A playersCount of 1 or less yields a
	/// lone human plane.
	/// </summary>
	public void CreateGame(int playersCount, string playerNick, string playerID) {
		_players = new Dictionary<string, PlaneData>();
		_players.Add(playerID, new PlaneData() { ID = playerID, Name = playerNick });
		for (int i = 0; i < playersCount - 1; i++) {
			_players.Add(i.ToString(), new PlaneData() { ID = i.ToString(), Name = PlayerInfo.GenerateNickname() });
		}

		// Each plane gets its own team number, so every plane is an enemy of every other and a
		// bullet only skips its shooter.
		int teamID = 0;
		_statistics = new Dictionary<string, Statistic>();
		_playerParamses = new Dictionary<string, PlayerParams>();
		_playerDeadDelay = new Dictionary<string, float>();
		foreach (PlaneData planeData in _players.Values) {
			PlaneBuilder plane = planeData.ID == playerID ? PlayerInfo.GetPlane() : PlaneBuilder.Random();
			_playerParamses.Add(planeData.ID, new PlayerParams() {
				ID = planeData.ID, Name = planeData.Name,
				Plane = plane.GetShortStringData(),
				MaxHP = plane.health, TeamID = teamID++
			});
			planeData.Dead = false;
			planeData.Health = _playerParamses[planeData.ID].MaxHP;
			planeData.IsBot = planeData.ID != playerID;
			planeData.PlayerControl = planeData.ID == playerID;

			int respawnIndex = UnityEngine.Random.Range(0, respawnPositions.Length);
			planeData.Position = respawnPositions[respawnIndex].Key;
			planeData.Velocity = respawnPositions[respawnIndex].Value;
			// The base speed is scaled by the plane's own coefficient, while Velocity supplies the
			// direction.
			planeData.Speed = lineSpeed * plane.speedCoeff;
			planeData.TeamID = _playerParamses[planeData.ID].TeamID;
			_statistics.Add(planeData.ID, new Statistic() { ID = planeData.ID, Death = 0, Hit = 0, Kill = 0 });

			// Starts at zero; it only counts down once the plane's health has dropped to zero.
			_playerDeadDelay.Add(planeData.ID, 0f);
		}

		_bullets = new List<BulletData>();
		_time = roundTime;

		_worldParams = new WorldParams() {
			MinX = -12.7f,
			MaxX = 12.7f,
			MinY = -4f,
			MaxY = 7f,
			RotateSpeed = rotateSpeed,
			LineSpeed = lineSpeed,
			BulletSpeed = bulletSpeed,
			BulletBaseDamage = bulletBaseDamage,
			BulletBaseShootDelay = baseShootDelay
		};
		_bulletBorder = new KeyValuePair<Vector2, Vector2>(
			new Vector2(_worldParams.MinX - 1, _worldParams.MinY - 1),
			new Vector2(_worldParams.MaxX + 1, _worldParams.MaxY + 1));
		_bulletID = 0;
		_planeKvadDist = planeSize.x * planeSize.x + planeSize.y * planeSize.y;

		_gameOn = true;
	}

	public void Stop() {
		_players.Clear();
		_playerDeadDelay.Clear();
		_statistics.Clear();
		_playerParamses.Clear();
		_bullets.Clear();
		_gameOn = false;
		// Also drops the Stop calls that FixedUpdate keeps scheduling once the clock has run out.
		CancelInvoke();
	}

	void FixedUpdate() {
		if (!_gameOn) return;

		foreach (PlaneData planeData in _players.Values) {
			// Position advances before the health check, so downed planes keep drifting along
			// their last heading without bouncing.
			planeData.Position += planeData.Velocity * planeData.Speed * Time.fixedDeltaTime;
			if (planeData.Health > 0) {
				if (planeData.Position.x > _worldParams.MaxX) {
					// Mirrors the overshoot back inside and reverses horizontal motion: with MaxX
					// 12.7, a position of 12.9 becomes 12.5.
					planeData.Position.x = _worldParams.MaxX - (planeData.Position.x - _worldParams.MaxX);
					planeData.Velocity.x = -planeData.Velocity.x;
				}
				else if (planeData.Position.x < _worldParams.MinX) {
					planeData.Position.x = _worldParams.MinX - (planeData.Position.x - _worldParams.MinX);
					planeData.Velocity.x = -planeData.Velocity.x;
				}

				if (planeData.Position.y > _worldParams.MaxY) {
					// The top and bottom edges clamp instead of bouncing and force level flight at
					// unit speed. An x component of 0 becomes 1, which means rightward.
					planeData.Position.y = _worldParams.MaxY;
					planeData.Velocity.y = 0;
					planeData.Velocity.x = planeData.Velocity.x < 0 ? -1 : 1;
				}
				else if (planeData.Position.y < _worldParams.MinY) {
					planeData.Position.y = _worldParams.MinY;
					planeData.Velocity.y = 0;
					planeData.Velocity.x = planeData.Velocity.x < 0 ? -1 : 1;
				}
			} else {
				// Counts down the delay that MoveBullet sets on a kill. When it expires, the plane
				// returns at full health at a random spawn point.
				_playerDeadDelay[planeData.ID] -= Time.fixedDeltaTime;
				if (_playerDeadDelay[planeData.ID] <= 0) {
					planeData.Dead = false;
					planeData.Health = _playerParamses[planeData.ID].MaxHP;

					int respawnIndex = UnityEngine.Random.Range(0, respawnPositions.Length);
					planeData.Position = respawnPositions[respawnIndex].Key;
					planeData.Velocity = respawnPositions[respawnIndex].Value;
				}
			}
		}

		for (int i = 0; i < _bullets.Count; i++) {
			if (!MoveBullet(_bullets[i])) {
				// Stepping i back keeps the element that shifted into slot i from being skipped.
				_bullets.RemoveAt(i);
				i--;
			}
		}

		_time -= Time.fixedDeltaTime;
		if (_time <= 0) {
			// Stop runs one second later, and its CancelInvoke drops the further calls scheduled
			// in the steps in between.
			Invoke("Stop", 1);
		}

		if (OnUpdate != null) {
			OnUpdate(_players.Values.ToArray(), _bullets.ToArray(), _time);
		}
	}

	/// <summary>
	/// Returns false when the bullet should be removed: it has left _bulletBorder or has hit a
	/// plane of another team.
	/// </summary>
	bool MoveBullet(BulletData bullet) {
		bullet.Position += bullet.Velocity * bulletSpeed * Time.fixedDeltaTime;
		if (bullet.Position.x > _bulletBorder.Value.x || bullet.Position.x < _bulletBorder.Key.x) {
			return false;
		}

		if (bullet.Position.y > _bulletBorder.Value.y || bullet.Position.y < _bulletBorder.Key.y) {
			return false;
		}

		foreach (PlaneData plane in _players.Values) {
			if (plane.TeamID == bullet.TeamID) continue;
			Vector2 dist = bullet.Position - plane.Position;
			if ((dist.x * dist.x + dist.y * dist.y) < _planeKvadDist) {
				// Offsets of the bullet along and across the plane's heading, as the dot and cross
				// of dist with Velocity; this is exact when Velocity has unit length. Example: a
				// plane at the origin heading (1,0) and a bullet at (0.2, 0.5) give a squared
				// distance of 0.29 < 0.58 and normDist = (0.2, -0.5). That is inside ±0.3 and
				// ±0.7, so it is a hit.
				Vector2 normDist = new Vector2(dist.x * plane.Velocity.x + dist.y * plane.Velocity.y,
											   dist.x * plane.Velocity.y - dist.y * plane.Velocity.x);
				if (normDist.x > -planeSize.x && normDist.x < planeSize.x &&
					normDist.y > -planeSize.y && normDist.y < planeSize.y) {

					plane.Health -= bullet.Damage;
					_statistics[bullet.Owner].Hit++;
					// Health is clamped at zero and Dead guards the kill count. Hits on a plane
					// that is already down still add to Hit, but add no second kill or death.
					if (plane.Health <= 0) {
						plane.Health = 0;
						if (!plane.Dead) {
							plane.Dead = true;
							_playerDeadDelay[plane.ID] = deathDelay;
							_statistics[bullet.Owner].Kill++;
							_statistics[plane.ID].Death++;
						}
					}

					// A bullet stops at the first plane it hits.
					return false;
				}
			}
		}

		return true;
	}

	public void SetVelocity(string playerID, Vector2 velocity) {
		// Throws KeyNotFoundException for an unknown player ID, and so does ShootBullet.
		_players[playerID].Velocity = velocity;
	}

	public void ShootBullet(string playerID, Vector2 position, Vector2 velocity, float damage, float speed) {
		// The bullet takes the shooter's team, so MoveBullet never lets it hit the shooter.
		_bullets.Add(new BulletData() {
			ID = _bulletID++,
			Position = position,
			Velocity = velocity,
			Speed = speed,
			TeamID = _players[playerID].TeamID,
			Damage = damage,
			Owner = playerID
		});
	}

	public WorldParams GetWorldParams() {
		return _worldParams;
	}

	public Statistic[] GetStatistics() {
		return _statistics.Values.ToArray();
	}

	public PlayerParams[] GetPlayerParamses() {
		return _playerParamses.Values.ToArray();
	}
}
