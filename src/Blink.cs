/*
 * Pulses the alpha of a UIWidget's colour, or else of a named colour on compTransform's Renderer
 * material, between minAlpha and maxAlpha once every 1/freq seconds. compTransform defaults to
 * this object, and the pulse restarts at minAlpha on each enable.
 */
using UnityEngine;

public class Blink : MonoBehaviour 
{
	public Transform compTransform;
	public string colourName;

	Renderer myRenderer;
	UIWidget widget;

	float blinkTimer;

	protected float freq = 1f;
	
	protected float minAlpha = 0.1f;
	protected float maxAlpha = 0.3f;

	void Awake()
	{
		if (compTransform == null)
		{
			compTransform = transform;
		}
	}

	void Start()
	{
		widget = compTransform.GetComponent<UIWidget>();
		myRenderer = compTransform.GetComponent<Renderer>();
	}

	void OnEnable()
	{
		blinkTimer = 0;
	}

	void Update()
	{
		if (widget == null && myRenderer == null)
		{
			return;
		}

		blinkTimer += Time.deltaTime;
		if (blinkTimer > 1 / freq)
		{
			blinkTimer = 0;
		}

		BlinkComponent();
	}
	
	void BlinkComponent()
	{
		Color colour = GetColour();
		// Triangle wave with freq 1: a timer of 0.25 gives 0.1 + 0.2*0.5 = 0.2, the peak at 0.5
		// gives 0.3, and 0.75 gives 0.1 + 0.2*(2 - 1.5) = 0.2 again.
		if (blinkTimer <= 1 / (2 * freq))
		{
			colour.a = minAlpha + (maxAlpha - minAlpha) * blinkTimer * freq * 2;
		}
		else
		{
			colour.a = minAlpha + (maxAlpha - minAlpha) * (2.0f - blinkTimer * freq * 2);
		}
		
		SetColour(colour);
	}

	Color GetColour()
	{
		if (widget != null)
		{
			return widget.color;
		}
		return myRenderer.material.GetColor(colourName);
	}

	void SetColour(Color colour)
	{
		if (widget != null)
		{
			widget.color = colour;
		}
		else
		{
			myRenderer.material.SetColor(colourName, colour);
		}
	}
}
