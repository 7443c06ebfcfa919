/*
 * Draws a predicted ball path as a LineRenderer, with an optional shadow line flattened to the
 * ground height. Once SetParameters has been called, each Update grows the line over
 * animateLineOnDuration by sampling more of the flight time. After StartFade, it fades the alpha
 * out and hides both lines when the fade completes. ResetParameters stops drawing and rewinds the
 * grow-in and the fade. Between calls the renderers keep their last positions.
 */
using UnityEngine;

public class TrajectoryLine : MonoBehaviour
	{

    bool fading = false;
    float fadeTime = 0.0f;
    /// <summary>
    /// Grows each frame while parameters are set. Only ResetParameters and Start rewind it.
    /// </summary>
    float animateOnTime = 0.0f;
    float groundHeight = 0;


    LineRenderer lineRenderer;
    public LineRenderer lineRendererShadow;

    Vector3[] points;
    Vector3 launchVelocity;
    float flightTime;

    public Color c1 = Color.yellow;
    public Color c2 = Color.red;

    public float lineWidthStart = 0.5f;
    public float lineWidthEnd = 0.5f;

    public int lengthOfLineRenderer = 20;
    public float animateLineOnDuration = 0.3f;
    public float fadeLineOffDuration = 0.5f;

    Vector3 shadowBias = Vector3.zero;
    public Color shadowC1 = Color.black;
    public Color shadowC2 = Color.black;

    Vector3 bias = Vector3.zero;

    /// <summary>
    /// This is only a default. SetParameters replaces it with the gravity passed in.
    /// </summary>
    Vector3 gravity = Physics.gravity;

    /// <summary>
    /// Drawing is skipped until SetParameters runs, and again after ResetParameters.
    /// </summary>
    bool parametersSet = false;

    // ----------------------------------------------------------------
    void OnDisable()
    {
        StopFade();
    }
    
    // ----------------------------------------------------------------
    void Awake()
    {
        // The point buffer is sized once here. It must match the vertex count set on the
        // renderers.
        points = new Vector3[lengthOfLineRenderer];

        lineRenderer = gameObject.GetComponent<LineRenderer>();
        // A fallback additive material is used when none is assigned. The shadow falls back to an
        // alpha-blended one.
        if ( lineRenderer.material == null)
        {
            lineRenderer.material = new Material(Shader.Find("Mobile/Particles/Additive"));
        }
        lineRenderer.SetColors(c1, c2);
        lineRenderer.SetWidth(lineWidthStart, lineWidthEnd);
        lineRenderer.SetVertexCount(lengthOfLineRenderer);
        // World space is needed because DrawTrajectory writes absolute positions, built from this
        // transform's position.
        lineRenderer.useWorldSpace = true;

        if ( lineRendererShadow != null )
        {
            if ( lineRendererShadow.material == null )
            {
                lineRendererShadow.material = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
            }
            lineRendererShadow.SetColors(shadowC1, shadowC2);
            lineRendererShadow.SetWidth(lineWidthStart, lineWidthEnd);
            lineRendererShadow.SetVertexCount(lengthOfLineRenderer);
            lineRendererShadow.useWorldSpace = true;
        }
    }


    // ----------------------------------------------------------------
    void Start()
    {
        animateOnTime = 0;
        fading = false;
        fadeTime = 0;

        for ( int i = 0; i < points.Length; i++ )
        {
            points[i] = Vector3.zero;
        }
        lineRenderer.SetColors(c1, c2);
        if ( lineRendererShadow != null )
        {
            lineRendererShadow.SetColors(shadowC1, shadowC2);
        }
		// This draws only if parameters were set before the first frame.
		DrawTrajectory();
    }

    // ----------------------------------------------------------------
    public void SetParameters( Vector3 launchVelocity, float flightTime, float groundHeight, Vector3 bias, Vector3 shadowBias, Vector3 gravity )
    {
        this.launchVelocity = launchVelocity;
        this.flightTime = flightTime;
        this.groundHeight = groundHeight;
        this.shadowBias = shadowBias;
        this.bias = bias;
        this.gravity = gravity;
        parametersSet = true;
    }

    // ----------------------------------------------------------------
    public void ResetParameters()
    {
        parametersSet = false;

        // Rewinding here makes the next trajectory grow in again from its start.
        animateOnTime = 0.0f;
        lineRenderer.SetColors(c1, c2);
        lineRenderer.SetWidth(lineWidthStart, lineWidthEnd);
        lineRenderer.SetVertexCount(lengthOfLineRenderer);
        if ( lineRendererShadow != null )
        {
            lineRendererShadow.SetColors(shadowC1, shadowC2);
            lineRendererShadow.SetWidth(lineWidthStart, lineWidthEnd);
            lineRendererShadow.SetVertexCount(lengthOfLineRenderer);
        }
        StopFade();
    }

    // ----------------------------------------------------------------
    public void StartFade()
    {
        fading = true;
    }

    // ----------------------------------------------------------------
    public void StopFade()
    {
        fading = false;
        fadeTime = 0;
    }

    // ----------------------------------------------------------------
    void DrawTrajectory()
    {
        if ( !parametersSet )
            return;

        animateOnTime += Time.deltaTime;
        // For example, with a duration of 0.3 s, after 0.15 s the fraction is 0.5, and the line
        // shows the first half of the flight time. The clamp holds it at 1 afterwards.
        float elapsedTimeFraction = animateOnTime / this.animateLineOnDuration;
        elapsedTimeFraction = Mathf.Clamp( elapsedTimeFraction, 0, 1);

        // Scaling the flight time keeps the same number of vertices. The points just bunch closer
        // together along the shorter early path.
        TrajectoryCalculator.GetPointsOnTrajectory(launchVelocity, flightTime*elapsedTimeFraction, ref points, gravity );
        
        for ( int i = 0; i < points.Length ; i++)
        {
            Vector3 pos = points[i] + transform.position;
            lineRenderer.SetPosition(i, pos + bias );
            if ( lineRendererShadow != null )
            {
                // The shadow keeps the same x and z as the path but is pinned to groundHeight,
                // then offset by shadowBias.
                pos.y = groundHeight;
                lineRendererShadow.SetPosition(i, pos + shadowBias);
            }
        }

        if ( fading )
        {
            fadeTime += Time.deltaTime;
            // A quarter sine wave eases the fade. For example, with fadeTime 0.25 of 0.5, the
            // fraction is sin(π/4) ≈ 0.71. Lerp clamps the fraction, so values past the end leave
            // the alpha at 0.
            float fadeFraction = Mathf.Sin( fadeTime / fadeLineOffDuration * Mathf.PI * 0.5f );

            // These locals hide the fields, so the inspector colours stay untouched as the source
            // for every fade step.
            Color c1 = this.c1;
            c1.a = Mathf.Lerp( c1.a, 0, fadeFraction );
            Color c2 = this.c2;
            c2.a = Mathf.Lerp( c2.a, 0, fadeFraction );

            lineRenderer.SetColors(c1, c2);

            if ( lineRendererShadow != null )
            {
                c1 = shadowC1;
                c1.a = Mathf.Lerp(c1.a, 0, fadeFraction);
                c2 = shadowC2;
                c2.a = Mathf.Lerp(c2.a, 0, fadeFraction);
                lineRendererShadow.SetColors( c1, c2);
            }
        }

        // fadeTime only grows while fading, and StopFade zeroes it. The else branch therefore
        // shows the lines again after a reset.
        if ( fadeTime >= fadeLineOffDuration )
        {
            lineRenderer.enabled = false;
            if ( lineRendererShadow != null )
            {
                lineRendererShadow.enabled = false;
            }
        }
        else 
        {
            lineRenderer.enabled = true;
            if ( lineRendererShadow != null )
            {
                lineRendererShadow.enabled = true;
            }
        }
    }

    // ----------------------------------------------------------------
    void Update()
	{
        DrawTrajectory();
	}

}
