using UnityEngine;

public class FlickeringLight : MonoBehaviour
{
	public Light light;
	public float lightMin;
	public float lightMax;
	private float lightIntensity = 10.0f;

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// A fresh random intensity on every frame gives the flicker; lightMin and lightMax must be
		// set in the inspector, or both stay at zero.
		lightIntensity = UnityEngine.Random.Range(lightMin, lightMax);
		light.intensity = lightIntensity;
	}
}
