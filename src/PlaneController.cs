/*
 * Drives one plane on screen. It holds identity (ID, team, nickname, control flags), the part
 * builder and current health. Position and velocity are either taken from PlaneData snapshots or
 * advanced locally between them. Init must run before any refresh: it resets health from the
 * builder, smoke, sprites and the name label, sets up camera and sound for the local player, and
 * registers with MatchStat. SetHealth is where smoke is toggled at the 50% and 20% thresholds and
 * where death and resurrection are handled. Health losses from snapshots go through Hit to a
 * random part that still has health, and that part calls back into SetHealth.
 */
using System;
using UnityEngine;
using System.Linq;

public class PlaneController : MonoBehaviour
{
    public GameObject smokeBack;
    public GameObject smokeEngine;
    private GameObject m_Effect;

    public ParticleSystem smokeNitro1;
    public ParticleSystem smokeNitro2;
    public ParticleSystem smokeSlower;

    public PlanePartController body;
    public PlanePartController tail;
    public PlanePartController engine;
    public PlanePartController engineCover;
    public PlanePartController wings;
    public PlanePartController cabin;
    public GameObject playerFlag;
    public TextMesh NameField;

    public bool IsInitied { get; private set; }
    public bool IsBot { get; private set; }


    public PlaneBuilder planeBuilder { get; private set; }
    public int TeamId { get; private set; }
    public string ID { get; private set; }
    public string Nickname { get; private set; }
    public bool PlayerControl { get; private set; }
    /// <summary>
    /// Current health. Its maximum is planeBuilder.health, which Init also uses for the smoke
    /// thresholds.
    /// </summary>
    public float health;
    public bool isDead;

    private Vector2 _velocity;
    private float _speed;
    /// <summary>
    /// The name label is placed this far above Position, in world units, by RefreshPosition.
    /// </summary>
    private Vector2 _nameOffset = new Vector2 (0, 0.63f);

    public Vector2 Velocity
    {
        get { return _velocity; }
        private set { _velocity = value; }
    }

    private Vector2 _position;

    public Vector2 Position
    {
        get { return _position; }
        private set { _position = value; }
    }

    /// <summary>
    /// True while RefreshAngle has flipped the Y scale negative. Hide and resurrection reset both
    /// the flag and the scale together.
    /// </summary>
    private bool _rotated;

    /// <summary>
    /// Six parts including the cabin, which matches the divide-by-6 health share used in
    /// PlanePartController.
    /// </summary>
    private PlanePartController[] _partControllers;

    /**
     * позиция для помещения пуль
     */
    public Transform gunPosition;

    /// <summary>
    /// Smoke thresholds fixed in Init. A builder health of 100 gives 50 and 20.
    /// </summary>
    private float m_50OfHealth;
    private float m_20OfHealth;

    private PlaneVisual m_PlaneVisual;

	/// <summary>
	/// Fetched or added on first use, so it works before and after Awake.
	/// </summary>
	public PlaneVisual planeVisual
	{
		get
		{
			if (m_PlaneVisual == null)
			{
				m_PlaneVisual = this.transform.GetOrAddComponent<PlaneVisual>();
			}

			return m_PlaneVisual;
		}
	}

	private PlaneWeapon m_PlaneWeapon;

	public PlaneWeapon planeWeapon
	{
		get
		{
			if (m_PlaneWeapon == null)
			{
				m_PlaneWeapon = this.transform.GetOrAddComponent<PlaneWeapon>();
			}

			return m_PlaneWeapon;
		}
	}

    private void Awake()
    {
        IsInitied = false;
        smokeBack.SetActive(false);
        smokeEngine.SetActive(false);
        _partControllers = new PlanePartController[] { body, tail, engine, engineCover, wings, cabin };
    }


    /// <summary>
    /// The builder is always Default here, so the plane's real parts must be applied later through
    /// RefreshParams.
    /// </summary>
    public void Init(PlaneData data)
    {
        Init(data.ID, data.TeamID, PlaneBuilder.Default(), data.Name, data.PlayerControl, data.IsBot);
    }

    public void Init(string id,int teamId, PlaneBuilder builder, string nick, bool playerControl, bool isBot)
    {
        ID = id;
        TeamId = teamId;
        planeBuilder = builder;
        Nickname = nick;
        PlayerControl = playerControl;

        playerFlag.SetActive(PlayerControl);

        if ((PlayerControl == false) && GameController.instance.isOnline)
        {
            // if not my, and online game - show nickname over plane
            NameField.text = Nickname;
            // The label copies the body's sorting so it draws on the same layer. It is then moved
            // to the plane's parent so it does not rotate or flip with the plane, and
            // RefreshPosition moves it instead.
            NameField.GetComponent<Renderer>().sortingLayerID = body.GetComponent<Renderer>().sortingLayerID;
            NameField.GetComponent<Renderer>().sortingOrder = body.GetComponent<Renderer>().sortingOrder;
            NameField.transform.parent = transform.parent;
            NameField.gameObject.SetActive(true);
        }
        else
        {
            NameField.gameObject.SetActive(false);
        }

        IsBot = isBot;

        this.gameObject.SetActive(true);
        this.isDead = false;
        this.m_50OfHealth = builder.health * 0.5f;
        this.m_20OfHealth = builder.health * 0.2f;
        // Health is set to the new value before SetHealth, so no threshold is crossed and smoke
        // stays off. Builder health is always positive and isDead was just cleared, so neither the
        // death nor the resurrection branch runs.
        this.health = builder.health;
        SetHealth(this.health);

        // PlaneFalling unparents the smoke objects when the plane crashes, so Init reattaches them
        // and centres them on the plane again.
        smokeBack.GetComponentInChildren<ParticleSystem>().loop = true;
        smokeEngine.GetComponentInChildren<ParticleSystem>().loop = true;

        smokeBack.transform.SetParent(transform);
        smokeEngine.transform.SetParent(transform);

        smokeBack.transform.localPosition = Vector3.zero;
        smokeEngine.transform.localPosition = Vector3.zero;

        smokeBack.SetActive(false);
        smokeEngine.SetActive(false);
        
        planeVisual.SwapDirection(true);
        RefreshPlaneSprites();

        IsInitied = true;

        if (PlayerControl && !IsBot)
        {
            CameraController.instance.SetTarget(this);
            CameraController.instance.MoveCamera(false);
        }

        if (!IsBot && PlayerControl)
        {
            SoundManager.Play("airplane", true, false);
        }

        // Bots with no name get a generated one, which also replaces the label text.
        if (IsBot && Nickname == String.Empty)
        {
            Nickname = PlayerInfo.GenerateNickname();
            NameField.text = Nickname;
        }

        StartEffect();
        MatchStat.instance.Register(this);
    }

    /// <summary>
    /// Each part is built from the shop item of its builder id; the cabin uses the body-derived
    /// cabinId and the propeller uses the engine item. InitPart reads the controller's health, so
    /// this must follow any health change.
    /// </summary>
    private void RefreshPlaneSprites()
    {
        body.InitPart(ShopItemsController.instance.GetItemById(planeBuilder.bodyId));
        tail.InitPart(ShopItemsController.instance.GetItemById(planeBuilder.tailId));
        engine.InitPart(ShopItemsController.instance.GetItemById(planeBuilder.engineId));
        engineCover.InitPart(ShopItemsController.instance.GetItemById(planeBuilder.engineCoverId));
        wings.InitPart(ShopItemsController.instance.GetItemById(planeBuilder.wingsId));
        cabin.InitPart(ShopItemsController.instance.GetItemById(planeBuilder.cabinId));
        planeVisual.propeller.Init(ShopItemsController.instance.GetItemById(planeBuilder.engineId));
    }
	
	public void SetVisible()
	{
		planeVisual.SetVisible(true);
	}

    /// <summary>
    /// One spawn effect per plane is created on first use and then reused.
    /// </summary>
    private void StartEffect()
    {
        if (m_Effect == null)
        {
            m_Effect = Instantiate<GameObject>(Resources.Load<GameObject>("SpawnEffect"));
        }

        m_Effect.SetActive(true);
        m_Effect.transform.position = transform.position;
        m_Effect.GetComponent<ParticleSystem>().Play();

        // The single spawn effect is reused: shown again here, HideEffect deactivates it after two
        // seconds.
        Invoke("HideEffect", 2f);
    }

    private void HideEffect()
    {
        m_Effect.SetActive(false);
    }

    /// <summary>
    /// Compares the old health with the new value, so smoke changes only when a threshold is
    /// crossed. With thresholds 50 and 20, going from 60 to 15 turns both smokes on. Going from 15
    /// to 30 turns the engine smoke off and leaves the back smoke on. The new health is returned.
    /// </summary>
    public float SetHealth(float value, int bulletTeam = -1, string bulletOwner = null)
    {
        if (this.health >= m_50OfHealth && value < m_50OfHealth)
        {
            this.smokeBack.SetActive(true);
        }

        if (this.health >= m_20OfHealth && value < m_20OfHealth)
        {
            this.smokeEngine.SetActive(true);
        }

        if (this.health < m_50OfHealth && value >= m_50OfHealth)
        {
            this.smokeBack.SetActive(false);
        }

        if (this.health < m_20OfHealth && value >= m_20OfHealth)
        {
            this.smokeEngine.SetActive(false);
        }

        this.health = value;

        if (PlayerControl && !IsBot) MessageBus.Send(MessageBus.Params.playerHealth, health);

		// The isDead guard makes the death effects run once, on the first drop to zero or below.
		// Turning smoke looping off lets the particles already emitted finish.
		if (this.health <= 0 && !isDead)
        {
            isDead = true;

            SoundManager.Play("falling", false, true);
            CameraController.instance.Shake();

            if (this.health <= 0 && PlayerControl && !IsBot) ScreenText.Show (Localizator.s ("you_dead"), Color.red, transform.position);

            this.planeVisual.propeller.Stop();

			this.smokeBack.GetComponentInChildren<ParticleSystem>().loop = false;
			this.smokeEngine.GetComponentInChildren<ParticleSystem>().loop = false;
        }
        else if (this.health > 0 && isDead)
        {
            if (PlayerControl) GameController.instance.PlayerRessurect();
            
            isDead = false;

            this.smokeBack.GetComponentInChildren<ParticleSystem>().loop = true;
            this.smokeEngine.GetComponentInChildren<ParticleSystem>().loop = true;
            this.smokeBack.SetActive(false);
            this.smokeEngine.SetActive(false);
            this._rotated = false;
            this.transform.localScale = new Vector3(this.transform.localScale.x, Mathf.Abs(this.transform.localScale.y), this.transform.localScale.z);
            this.gameObject.SetActive(true);

            RefreshPlaneSprites();
        }

        return health;
    }

    /// <summary>
    /// Damage goes to one random part that still has health. If every part is at zero, the damage
    /// is dropped and the plane's health does not change.
    /// </summary>
    private void Hit(float damage)
    {
        var partControllersList = _partControllers.Where(x => x.partHealth > 0).ToList();
        if (partControllersList.Count == 0) return;

        var idx = UnityEngine.Random.Range(0, partControllersList.Count);
        partControllersList[idx].Hit(damage);
    }

    /// <summary>
    /// The name label was moved out of the plane's hierarchy in Init, so it has to be destroyed
    /// here.
    /// </summary>
    void OnDestroy()
    {
        SoundManager.Stop("airplane");
        Destroy(NameField.gameObject);
    }

    /// <summary>
    /// Clearing IsInitied is what lets PlaneFactory reuse this plane for another ID.
    /// </summary>
    public void Hide()
    {
        IsInitied = false;
        this.gameObject.SetActive(false);
        this._rotated = false;
        this.transform.localScale = new Vector3(this.transform.localScale.x, Mathf.Abs(this.transform.localScale.y), this.transform.localScale.z);

        NameField.gameObject.SetActive(false);
    }

    public void RefreshPlane(PlaneData data)
    {
        RefreshPlane(data.Position, data.Velocity, data.Speed, data.Health);
    }

    public void RefreshPlane(Vector2 position, Vector2 velocity, float speed, float hp)
    {
        _position = position;

        // The snapshot velocity is not applied only when all of these hold: the plane is
        // player-controlled, the game is on and online, and it is not a dead plane coming back. In
        // that case the local velocity is kept. Because && binds tighter than ||, the last group
        // reads as (resurrecting) or (offline).
        if (!PlayerControl || !GameController.instance.GameOn || (hp > 0 && isDead || !GameController.instance.isOnline))
        {
            _velocity = velocity;
        }

        _speed = speed;

        // A rise in health is applied directly. A drop goes through Hit, so a part takes the
        // damage, e.g. 100 to 70 calls Hit(30).
        if (hp != health)
        {
            if (PlayerControl) MessageBus.Send(MessageBus.Params.playerHealth, hp);

            if (hp > health)
            {
                SetHealth(hp);
            }
            else
            {
                Hit(health - hp);
            }
        }

        RefreshPosition();

        RefreshAngle();
    }

    /// <summary>
    /// Moves the plane between snapshots: position += velocity * speed * seconds. Bounds are
    /// applied only while alive, so a dead plane can fall below the map.
    /// </summary>
    public void RefreshPlane(float seconds)
    {
        _position += _velocity * _speed * seconds;

        if (health > 0)
        {
            // Horizontal edges reflect the plane. With xMax 10, x 10.4 becomes 9.6 and the x
            // velocity reverses.
            if (_position.x > MapController.MapRect.xMax)
            {
                _position.x = MapController.MapRect.xMax - (_position.x - MapController.MapRect.xMax);

                _velocity.x = -_velocity.x;
            }
            else if (_position.x < MapController.MapRect.xMin)
            {
                _position.x = MapController.MapRect.xMin - (_position.x - MapController.MapRect.xMin);

                _velocity.x = -_velocity.x;
            }

            // Vertical edges clamp instead of reflecting: the vertical velocity is zeroed and the
            // horizontal velocity becomes exactly -1 or 1.
            if (_position.y > MapController.MapRect.yMax)
            {
                _position.y = MapController.MapRect.yMax;
                _velocity.y = 0;
                _velocity.x = _velocity.x < 0 ? -1 : 1;
            }
            else if (_position.y < MapController.MapRect.yMin)
            {
                _position.y = MapController.MapRect.yMin;
                _velocity.y = 0;
                _velocity.x = _velocity.x < 0 ? -1 : 1;
            }
        }

        RefreshPosition();

        RefreshAngle();
    }

    public void RefreshPosition()
    {
        transform.position = Position;

        // A dead plane half a unit below the map bottom explodes. The activeSelf check makes this
        // happen once, since the object is deactivated here.
        if (isDead && _position.y < MapController.MapRect.yMin - 0.5f && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
            ExplosionManager.instance.Explode(transform.position, ExplosionController.ExplosionType.Plane);

            SoundManager.Stop("falling");
            SoundManager.Play("explosion2", false, true);
        }

        if (NameField.gameObject.activeSelf) {
            NameField.transform.position = Position + _nameOffset;
        }

        if (PlayerControl)
        {
            CameraController.instance.MoveCamera(false);
        }
    }

    public void SetVelocity(Vector2 velocity)
    {
        _velocity = velocity;
    }

    /// <summary>
    /// Points the plane along Velocity, then flips its Y scale whenever its up vector turns
    /// downward, so the sprite is not shown upside down. The _rotated flag flips it back once up
    /// points upward again.
    /// </summary>
    public void RefreshAngle()
    {
        transform.right = Velocity;

        if (!_rotated)
        {
            var up = transform.up;
            if (up.y < 0)
            {
                transform.localScale = new Vector3(this.transform.localScale.x, -this.transform.localScale.y, this.transform.localScale.z);
                _rotated = true;
            }
        }
        else if (_rotated)
        {
            var up = transform.up;

            if (up.y > 0)
            {
                this.transform.localScale = new Vector3(this.transform.localScale.x, -this.transform.localScale.y, this.transform.localScale.z);
                _rotated = false;
            }
        }
    }

    /// <summary>
    /// Plane data arrives in the short form, e.g. "01~02~03~04~05", so the sprites are rebuilt from
    /// the updated builder.
    /// </summary>
    public void RefreshParams(PlayerParams data)
    {
        Nickname = data.Name;
        planeBuilder.SetShortStringData(data.Plane);
        TeamId = data.TeamID;
        RefreshPlaneSprites();
        NameField.text = Nickname;
    }
}
