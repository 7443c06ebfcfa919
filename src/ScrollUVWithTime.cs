using UnityEngine;

/// <summary>
/// Animates the texture offset of a shared material over time. Every renderer using that material
/// scrolls together.
/// </summary>
public class ScrollUVWithTime : MonoBehaviour {
	public string propertyName = "_Reflection";
	
	public bool realTime = false;	// when using reflection e.g. in mainmenu need to use realtime which works on timescales better	
	
	public Renderer targetRenderer;
	public float xTimeScale = 1.0f;
	public float xWrapTime = 1.0f;
	public float xMin = 0.0f;
	public float xMax = 1.0f;
	
	public float yTimeScale = 1.0f;
	public float yWrapTime = 1.0f;
	public float yMin = 0.0f;
	public float yMax = 1.0f;
	
	private Vector2 uvs = Vector2.zero;
	private Material defaultProperties;
	
	void Awake()
	{
		if(targetRenderer == null) {
			targetRenderer = renderer;
		}
		// A copy of the shared material is made so that OnDisable can restore the original offsets
		// on the asset. Otherwise, edits to the shared material persist, including in editor play
		// sessions.
		defaultProperties = new Material( targetRenderer.sharedMaterial );
	}
	
	void OnDisable()
	{
		if( targetRenderer != null && targetRenderer.sharedMaterial != null && defaultProperties != null ) {
			targetRenderer.sharedMaterial.CopyPropertiesFromMaterial( defaultProperties );
		}
	}
	
	void OnDestroy()
	{
		Destroy( defaultProperties );
	}
	
	// Update is called once per frame
	void Update ()
	{
		// quick check that everything won't result in crashes or bad iterations :)
		if( targetRenderer == null || propertyName == string.Empty ) {
			enabled = false;
			return;
		}
		
		float time = Time.time;
		if( realTime == true ) {
			time = Time.realtimeSinceStartup;
		}
		
		float x = time * xTimeScale;
		// A wrap time of 0 makes the modulo NaN. With a time scale of 1 and a wrap time of 1, the
		// value ramps from 0 to 1 each second. Lerp clamps any value above 1, so with a wrap time
		// greater than 1 the value holds at the max for part of each cycle.
		x = x % xWrapTime;
		
		float y = time * yTimeScale;
		y = y % yWrapTime;
		
		uvs.x = Mathf.Lerp( xMin, xMax, x );
		uvs.y = Mathf.Lerp( yMin, yMax, y );
		
		targetRenderer.sharedMaterial.SetTextureOffset( propertyName, uvs );
	}
}
