using UnityEngine;

/// <summary>
/// Caches SpriteRenderer references and calls UpdateOutline with true on enable and every frame,
/// and with false on disable. UpdateOutline's body is empty, so these calls change nothing.
/// </summary>
public class SpriteOutline : MonoBehaviour {

	public Color color = Color.white;      
	private SpriteRenderer spriteRenderer;     
	private GameObject objOutLine;
	private SpriteRenderer sr;
	private Texture2D curText;
	void Start()
	{
		sr = this.gameObject.GetComponent<SpriteRenderer>();
		curText = sr.sprite.texture;
	}
	void OnEnable()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();    
		UpdateOutline(true);
	}

	void OnDisable()
	{
		UpdateOutline(false);  

	}
	
	void Update()
	{
		UpdateOutline(true);
	}

	void UpdateOutline(bool outline)
	{
	}
}
