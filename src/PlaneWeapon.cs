/*
 * Tracks a plane's current weapon and ammo and, for the auto-rocket weapon, which enemy to aim at.
 * Update reruns the target search every half second. ShotExtra and ShotSomething spend one unit of
 * ammo per special shot and fall back to the machine gun when ammo runs out. SetWeapon either tops
 * up the current weapon or switches to another, and it reports changes through MessageBus only for
 * the human player's plane.
 */
using UnityEngine;
using System.Collections;

public class PlaneWeapon : MonoBehaviour {

    private PlaneController m_PlaneController;
    /// <summary>
    /// Starting at 0 means the first search happens once game time passes 0.5 seconds.
    /// </summary>
    private float lastFind = 0f;
    private Coroutine nitroDisabler = null;
    public Transform target {
        get;
        private set;
    }

    public int ammoCount {
        get;
        private set;
    }

    public Constants.WeaponInfo currentWeapon {
        get;
        private set;
    }

    void Awake() {
        // Searched in parents as well, so the weapon can sit on a child object of the plane.
        m_PlaneController = GetComponentInParent<PlaneController>();
    }

    void Start () {
        SetWeapon(Constants.WeaponType.MachineGun);
    }

    void Update() {
        if (Time.time > lastFind + 0.5f) {
            lastFind = Time.time;
            FindTarget();
        }
    }

    void FindTarget() {
        // Cleared first, so with any other weapon or with no candidates the target stays null.
        target = null;
        if (currentWeapon == null) return;
        if (currentWeapon.type == Constants.WeaponType.AutoRocketGun) {
            float smallestAngle = float.MaxValue;
            foreach (PlaneController plane in FindObjectsOfType<PlaneController>()) {
                if (plane == m_PlaneController) continue;
                if (plane == null) continue;
                if (plane.TeamId == m_PlaneController.TeamId) continue;
                if (plane.isDead) continue;

                float distX;
                float distY;
                float angle;

                distX = plane.transform.position.x - transform.position.x;
                distY = plane.transform.position.y - transform.position.y;
                var direction = transform.right;
                // The angle is measured from the plane's right axis to the direction of each
                // candidate; smallestAngle keeps the smallest seen, and target that candidate.
                angle = Vector2.Angle(new Vector2(direction.x, direction.y), new Vector2(distX, distY));
                // A plane straight ahead scores 0 and one directly behind scores 180.
                if (Mathf.Abs(angle) < smallestAngle) {
                    smallestAngle = Mathf.Abs(angle);
                    target = plane.transform;
                }
            }
        }
    }

    public bool Shot(Constants.WeaponType type, Vector3 position, Vector3 direction, int teamId, string owner) {
        switch(type) {
            case Constants.WeaponType.MachineGun:
                return true;
        }
        return true;
    }

    private IEnumerator DisableNitro(float time) {
        yield return new WaitForSeconds(time);
    }

    public void ShotExtra(Vector3 position, Vector3 direction, int teamId, string owner) {
        if (currentWeapon == null) return;
        // ShotExtra fires only special weapons; while the machine gun is held it does nothing.
        if (currentWeapon.type == Constants.WeaponType.MachineGun) return;
        if (ammoCount <= 0) return;
        if (Shot(currentWeapon.type, position, direction, teamId, owner)) {
            ammoCount -= 1;
            if (ammoCount <= 0) {
                SetWeapon(Constants.WeaponType.MachineGun);
            }
            if (!m_PlaneController.IsBot && m_PlaneController.PlayerControl) {
                MessageBus.Send(MessageBus.Params.ammoChanged, ammoCount.ToString());
            }
        }
    }

    public void ShotSomething(Vector3 position, Vector3 direction, int teamId, string owner) {
        // Unlike ShotExtra, this falls back to a machine-gun shot when there is no special weapon
        // or no ammo.
        if (currentWeapon != null && currentWeapon.type != Constants.WeaponType.MachineGun && ammoCount > 0) {
            if (Shot(currentWeapon.type, position, direction, teamId, owner)) {
                ammoCount -= 1;
                if (ammoCount <= 0) {
                    SetWeapon(Constants.WeaponType.MachineGun);
                }
                if (!m_PlaneController.IsBot && m_PlaneController.PlayerControl) {
                    MessageBus.Send(MessageBus.Params.ammoChanged, ammoCount.ToString());
                }
            }
        } else {
            Shot(Constants.WeaponType.MachineGun, position, direction, teamId, owner);
        }
    }

    public void SetWeapon(Constants.WeaponType weapon, int ammo = -1) {
        // Choosing the weapon already held counts as a refill: ammo is added to the current count
        // and no weaponChanged message is sent.
        bool updateOnly = currentWeapon != null && weapon == currentWeapon.type;
        currentWeapon = Constants.WeaponInfo.OfType(weapon);
        if (updateOnly) {
            if (ammo >= 0) {
                ammoCount = ammo;
            } else if (m_PlaneController == null) {
                ammoCount += currentWeapon.inPack;
            } else {
                // Pack size is scaled by the plane's ammo coefficient and truncated: inPack 10
                // adds 15 with a coefficient of 1.5 and 2 with 0.25.
                ammoCount += (int)(currentWeapon.inPack * m_PlaneController.planeBuilder.ammoCoeff);
            }
        } else {
            if (ammo >= 0) {
                ammoCount = ammo;
            } else {
                ammoCount = (int)(currentWeapon.inPack * m_PlaneController.planeBuilder.ammoCoeff);
            }
            if (!m_PlaneController.IsBot && m_PlaneController.PlayerControl) {
                MessageBus.Send(MessageBus.Params.weaponChanged, (int)currentWeapon.type);
            }
        }
        // Ammo is reported on every call, including refills.
        if (m_PlaneController != null && !m_PlaneController.IsBot && m_PlaneController.PlayerControl) {
            MessageBus.Send(MessageBus.Params.ammoChanged, ammoCount.ToString());
        }
    }

    public void Reset() {
        SetWeapon(Constants.WeaponType.MachineGun, -1);
    }
}
