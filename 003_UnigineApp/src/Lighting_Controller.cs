using Unigine;

[Component(PropertyGuid = "1c385dbd685f1c890eed6c3306c10ddbbcc16022")]
public class Lighting_Controller : Component
{
	private Lighting_Object[] lightObjects = null;
	private float[] lightOriginDistance;
	private float[] lightOriginColorTemp;
	private dvec3[] lightOriginPos;
	private float[] lightOrigIntensity;
	private float[] positionVariance;
	private float[] lightIntensity;
	
	public bool dimLightOverTime = false;
	public float lightActiveDistance = 25.0f;
	
	public float outdoorActivation = 8.0f;
	public float indoorActivation = 12.0f;
	public float globalLightTint = 1.0f;
	public float globalLightIntensity = 1.0f;
	public float globalLightFlicker = 1.0f;
	public float globalLightFlickerSpeed = 1.0f;
	public float globalLightJitter = 1.0f;
	public float globalLightJitterSpeed = 1.0f;
	private float adjIntensity = 1.0f;
	private float adjFlicker = 1.0f;
	private float adjJitter = 1.0f;

	float flickFac = 0.0f;
	float flickerOffset = 0.0f;
	
	float vertFac = 0.0f;
	
	dvec3 jitterOffset = dvec3.ZERO;

	EnvironmentModule environment = null;
	Controller_Master controller = null;
	Node camera = null;
	
	float dimOffset = 0.0f;
	double range = 0.0;
	float daylightFac = 1.0f;

	void Init()
	{
		environment = ComponentSystem.FindComponentInWorld<EnvironmentModule>(false);
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>(false);
		
		// Throws if there is no Controller_Master in the world, because the result is used without
		// a null check.
		camera = controller.useCamera;
		
		lightObjects = GetComponentsInChildren<Lighting_Object>(node);
		if(lightObjects != null)
		{
			lightOriginDistance = new float[lightObjects.Length];
			lightOriginColorTemp = new float[lightObjects.Length];
			lightOriginPos = new dvec3[lightObjects.Length];
			lightOrigIntensity = new float[lightObjects.Length];
			
			lightIntensity = new float[lightObjects.Length];
			positionVariance = new float[lightObjects.Length];
			// All arrays are parallel and indexed by light; a light with no lightNode leaves
			// default zeros in them.
			for(int n = 0; n < lightObjects.Length; n ++)
			{
				if(lightObjects[n].lightNode != null)
				{
					lightOriginDistance[n] = lightObjects[n].lightNode.AttenuationDistance;
					lightOriginColorTemp[n] = lightObjects[n].lightNode.ColorTemperature;
					lightOrigIntensity[n] = lightObjects[n].lightNode.Intensity;
					
					lightIntensity[n] = 0.0f;
					
					lightOriginPos[n] = lightObjects[n].lightNode.WorldPosition;
				}
				
				// Hashes the rest position into a per-light noise seed. For example, position
				// (1.2, 0.5, 2.0) gives x 12+50=62 and y 5+200=205.
				positionVariance[n] = MathLib.BlueNoise((int)(lightOriginPos[n].x * 10) + (int)(lightOriginPos[n].y * 100), (int)(lightOriginPos[n].y * 10) + (int)(lightOriginPos[n].z * 100)).x;
				
				// The floor of 0.1 keeps every light varying by at least a little.
				positionVariance[n] = MathLib.Clamp(positionVariance[n], 0.1f, 1.0f);
			}
		}
	}
}
