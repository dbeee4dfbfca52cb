/// <summary>
/// Shared constants: the weapons and their ammo packs.
/// </summary>
public static class Constants
{
	/// <summary>
	/// The level (map) reported with match events; there is one for now.
	/// </summary>
	public const int CURRENT_LEVEL_TMP = 1;

	/// <summary>
	/// The value is the index of the weapon's icon in GameScreenController.weaponIcons.
	/// </summary>
	public enum WeaponType
	{
		MachineGun = 0,
		AutoRocketGun = 1
	}

	public class WeaponInfo
	{
		public WeaponType type;
		public int inPack;

		public static WeaponInfo OfType(WeaponType type)
		{
			return new WeaponInfo { type = type, inPack = type == WeaponType.MachineGun ? 100 : 10 };
		}
	}
}
