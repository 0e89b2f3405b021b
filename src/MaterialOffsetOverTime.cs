/*
 * Scrolls the renderer's main texture vertically at m_speed offset units per second, so a speed of
 * 0.5 advances the offset by 0.5 each second.
 */
using UnityEngine;

public class MaterialOffsetOverTime : MonoBehaviour 
{
	public float m_speed;
	private Material m_material;

	void Start()
	{
		// Renderer.material gives this renderer its own material instance, so the scroll does not
		// move other objects that share the material asset.
		m_material = GetComponent<Renderer>().material;
	}

	void Update()
	{
		m_material.mainTextureOffset +=	new Vector2 (0, m_speed * Time.deltaTime);
	}

	public void SetSpeed(float speed)
	{
		m_speed = speed;
	}
}
