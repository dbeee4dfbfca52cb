/*
 * Drives one sprite part of a plane. Its share of health is one sixth of the plane's. The sprite
 * switches by damage level, and the part detaches as a falling piece when its share reaches zero.
 * InitPart reattaches and resets the part, finds its PlaneController and sets its share and
 * sprite. Hit and Repair change both the part and the plane, and Update refreshes the sprite
 * whenever plane health changes.
 */
using UnityEngine;

public class PlanePartController : MonoBehaviour
{
    private ShopItemDescription m_PartInfo;
    private Transform m_ParentTransform;
	private PlaneController m_PlaneController;
    private SpriteRenderer m_SpriteRenderer;
    private float m_PlaneHealth;
    private Vector3 _startPosition;

	public float partHealth { get; private set; }

    /// <summary>
    /// The original parent and local position are kept so InitPart can put a detached part back.
    /// </summary>
    void Awake()
    {
        m_ParentTransform = transform.parent;
        _startPosition = transform.localPosition;
    }
    
	public PlaneController GetPlane()
	{
		return m_PlaneController;
	}

    public bool canDetach = true;
    public void InitPart(ShopItemDescription partInfo)
    {
        gameObject.SetActive(true);

        transform.SetParent(m_ParentTransform);
        transform.localPosition = _startPosition;
        // X scale -1 mirrors the sprite horizontally on every init.
        transform.localScale = new Vector3(-1,1,1);
        transform.localEulerAngles = Vector3.zero;

        m_PartInfo = partInfo;

		m_PlaneController = GetComponentInParent<PlaneController>();

        m_SpriteRenderer = GetComponent<SpriteRenderer>();

        if (m_PlaneController != null)
        {
            m_SpriteRenderer.sortingLayerName = m_PlaneController.PlayerControl ? "PlayerPlane" : "EnemyPlane";
        }

        gameObject.transform.GetOrAddComponent<PlanePartFalling>();
        GetComponent<PlanePartFalling>().Reset();
        if (m_PlaneController == null) m_PlaneController = transform.parent.GetComponentInParent<PlaneController>();

        m_PlaneHealth = m_PlaneController.health;

        // Each of the six parts gets one sixth of the plane's current health, e.g. 120 gives 20.
        SetPartHealth(m_PlaneController.health / 6);

        SetDamage();
    }

    public void Repair(float health)
    {
        if (m_PlaneController != null)
        {
            // The part regains one sixth of the amount while the plane regains all of it.
            SetPartHealth(partHealth + health / 6);

			m_PlaneController.SetHealth(m_PlaneController.health + health);
        }
    }

    public bool Hit(float damage)
    {
        if (m_PlaneController != null)
        {
            if (m_PlaneController.isDead == false)
            {
				// The plane loses the full damage and the part loses the same amount, clamped at
				// zero. A part at 20 hit for 30 reaches 0 and detaches. The result is true
				// whenever an owner exists, even if nothing was applied because the plane is dead.
				m_PlaneController.SetHealth(m_PlaneController.health - damage);

				var detached = SetPartHealth(partHealth - damage);
                if (detached)
                {
                    SoundManager.Play("explosion1", false, true);
                }
                else
                {
                    SoundManager.Play("enemy_plane_hit", false, true);
                }
            
                ExplosionManager.instance.Explode(transform.position, ExplosionController.ExplosionType.Hit);
            }

            return true;
        }

        return false;
    }

    public bool SetPartHealth(float val)
    {
        return SetPartHealth(val, transform.position);
    }
    public bool SetPartHealth(float val, Vector3 point)
    {
		// Capped at one sixth of the builder's maximum health. Whenever the result is zero and the
		// part can detach, a falling piece is started and an explosion shown.
		partHealth = Mathf.Clamp(val, 0, m_PlaneController.planeBuilder.health / 6f);

        if (partHealth <= 0 && canDetach)
        {
            var fallingPart = gameObject.transform.GetOrAddComponent<PlanePartFalling>();
            fallingPart.Init(m_PlaneController.Velocity);

            ExplosionManager.instance.Explode(point, ExplosionController.ExplosionType.Part);
            
            return true;
        }

        return false;
    }

    private void Update()
    {
        if (PauseScreenController.isPaused) return;

		if (m_PlaneController != null && m_PlaneHealth != m_PlaneController.health)
        {
            m_PlaneHealth = m_PlaneController.health;
            SetDamage();
        }
    }

	private void SetDamage()
    {
		// The health ratio is clamped to 0..1 and picks the sprite: 1 gives index 0 and 0 gives
		// the last. With 4 sprites, ratio 0.5 gives RoundToInt(1.5) = 2.
		float healthRatio = (m_PlaneController.health / m_PlaneController.planeBuilder.health);

        if (healthRatio < 0)
        {
            healthRatio = 0;
        }
        else if (healthRatio > 1) 
        {
            healthRatio = 1;
        }
            
        if (m_PartInfo != null && m_PartInfo.sprites.Length > 0)
        {
            m_SpriteRenderer.sprite = m_PartInfo.sprites[Mathf.RoundToInt((1-healthRatio) * (m_PartInfo.sprites.Length -1))];
        }
    }

	/// <summary>
	/// Forwards to the owning plane's weapon with -1 as the second argument.
	/// </summary>
	public void SetWeapon(Constants.WeaponType type)
	{
		m_PlaneController.planeWeapon.SetWeapon(type, -1);
	}

	public bool IsDead()
	{
		return m_PlaneController.isDead;
    }

	/// <summary>
	/// True only for the locally controlled, non-bot plane.
	/// </summary>
	public bool IsMine()
	{
		return m_PlaneController.PlayerControl && !m_PlaneController.IsBot;
	}
}
