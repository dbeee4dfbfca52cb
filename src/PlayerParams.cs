/// <summary>
/// Plain data holder with public fields and no checks; unset strings stay null and numbers zero.
/// </summary>
public class PlayerParams
{
    public string ID;
    public string Name;
    public string Plane;
    public float MaxHP;
    public int TeamID;
}
