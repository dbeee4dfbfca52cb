/*
 * Fills stat labels from a plane build: health as a plain number, and the speed, turn, ammo and
 * fire-rate values as multipliers with one decimal, e.g. 2 becomes x2.0.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaneInfoController : MonoBehaviour
{
    public Text hp;
    public Text speed;
    public Text rotation;
    public Text ammo;
    public Text shootSpeed;


    public void UpdateInfo(PlaneBuilder pb)
    {
        hp.text = pb.health.ToString();
        speed.text = "x" + pb.speedCoeff.ToString("0.0");
        rotation.text = "x" + pb.angSpeedCoeff.ToString("0.0");
        ammo.text = "x" + pb.ammoCoeff.ToString("0.0");
        shootSpeed.text = "x" + pb.shootSpeed.ToString("0.0");
    }
}
