/*
 * Scrolls a sprite layer for parallax and repeats it endlessly with a single copy. Awake turns
 * farDistance into a speed factor and a sorting order and measures the child sprites. Start makes
 * one clone of each original. Update offsets both instances from the camera, or from the map's
 * preparation offset, and wraps them around the camera. A layer at distance 10 or more gets factor
 * 0 and stays fixed.
 */
using UnityEngine;

public class LevelLayerController : MonoBehaviour {
	private float m_Coeff;
	private Vector3 m_StartPosition = Vector3.zero;
	private SpriteRenderer[] m_Sprites;
	public float farDistance = 10;
	public bool useInPrepairingMode = true;
	private int maxTileId;
	private float widthOfTiles;
	private float halfWidthOfMap;
	private GameObject cloneObject;
	private bool m_IsClone = false;

	void Awake()
	{
		m_StartPosition = this.transform.position;
		// farDistance is capped at 10 and 0 becomes 0.01, so the division below never divides by
		// zero; distance 4 gives factor 0.25.
		if (farDistance >= 10)
		{
			farDistance = 10;
		}
		if (farDistance == 0)
		{
			farDistance = 0.01f;
		}
		if (farDistance < 10)
		{
			m_Coeff = 1 / farDistance;
		}
		else
		{
			m_Coeff = 0f;
		}
		m_Sprites = this.GetComponentsInChildren<SpriteRenderer>();

		int i;
		for (i = 0; i < m_Sprites.Length; i++)
		{
			// Nearer layers sort higher: order is 11 minus the whole distance, so 2.5 gives 9 and
			// 10 gives 1.
			m_Sprites [i].sortingOrder = 10 - (int)farDistance + 1;
		}
		this.GetComponent<SpriteRenderer> ().sortingOrder = 10 - (int)farDistance + 1;

		float maxX = 0f;
		float minX = 0f;
		int minTileId = 0;
		// Both extremes start at 0, so a sprite only becomes the max or min tile if its edge lies
		// past world x 0.
		for (int j = 0; j < m_Sprites.Length; j++)
		{
			if (m_Sprites [j].bounds.max.x > maxX)
			{
				maxTileId = j;
				maxX = m_Sprites [j].bounds.max.x;
			}
			if (m_Sprites [j].bounds.min.x < minX) 
			{
				minTileId = j;
				minX = m_Sprites [j].bounds.min.x;
			}
		}
		widthOfTiles = m_Sprites [maxTileId].bounds.max.x - m_Sprites [minTileId].bounds.min.x;

	}

	void Start()
	{
		if (useInPrepairingMode && !m_IsClone)
		{
			// Instantiate runs the copy's Awake immediately, but its Start runs later, after
			// SetThisClone, so the copy never clones itself.
			cloneObject = Instantiate(this.gameObject, this.transform.position, new Quaternion(), this.transform.parent);
			cloneObject.GetComponent<LevelLayerController>().SetThisClone();
		}
	}

	public void SetThisClone()
	{
		m_IsClone = true;
	}

	void Update () 
	{
		if (m_Coeff > 0)
		{
			if (MapController.instance.isPrepairing && !useInPrepairingMode)
			{
				this.transform.position = m_StartPosition;
				return;
			}

			// The tile period is the full width of the first child sprite.
			halfWidthOfMap = m_Sprites [0].bounds.extents.x;
			Vector3 camPos = CameraController.instance.transform.position;

			float mapSize = this.halfWidthOfMap * 2;
			Vector3 newPos = Vector3.zero;
			if (MapController.instance.isPrepairing)
			{
				newPos.x = -MapController.instance.prepairingOffset * m_Coeff;
			}
			else
			{
				newPos.x = -camPos.x * m_Coeff;
			}
			// C# % keeps the dividend's sign. With factor 0.5, width 20 and camera at 50, -25
			// becomes -5, and the clone sits one width to the right at 15.
			newPos.x = newPos.x % mapSize;
			if (m_IsClone)
			{
				newPos.x = newPos.x + mapSize;
			}
			Vector3 pos = m_StartPosition + newPos;

			// An instance farther than one width from the camera jumps two widths, past its twin.
			// In the example, the original moves from -5 to 35 and the clone from 15 to 55.
			if (camPos.x - pos.x > mapSize)
			{
				pos.x = pos.x + mapSize * 2;
			}
			else if (camPos.x - pos.x < -mapSize)
			{
				pos.x = pos.x - mapSize * 2;
			}

			this.transform.position = pos;

		}
	}
}
