using UnityEngine;

/// <summary>
/// One map under MapController; bounds is the world rect it covers (the camera stays inside it).
/// </summary>
public class MapInfo : MonoBehaviour
{
	public Rect bounds;
}
