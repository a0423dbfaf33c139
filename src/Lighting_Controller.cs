/*
 * Collects the Lighting_Object components under this node at start and records each light's
 * original attenuation distance, colour temperature, intensity and world position. It also sets
 * each current intensity to zero and derives a per-light variance from blue noise at that
 * position. The environment module, the master controller and the controller's camera are looked
 * up once.
 */
using Unigine;

[Component(PropertyGuid = "1c385dbd685f1c890eed6c3306c10ddbbcc16022")]
public class Lighting_Controller : Component
{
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
	private dvec3 jitterOffset = vec3.ZERO;

	private float daylightFac = 1.0f;
	
	private Lighting_Object[] lightObjects;

	private float[] lightOriginDistance;
	private float[] lightOriginColorTemp;
	private dvec3[] lightOriginPos;
	private float[] lightOrigIntensity;
	
	private float[] positionVariance;
	
	private float[] lightIntensity;
	
	private float flickFac;
	private float vertFac;
	private float flickerOffset;
	private float dimOffset;
	
	private EnvironmentModule environment;
	private Controller_Master controller;
	
	private Node camera;
	
	private double range;
	
	private void Init()
	{
		environment = ComponentSystem.FindComponentInWorld<EnvironmentModule>();
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>();
		
		// Init needs a Controller_Master in the world, since its camera is read straight away.
		camera = controller.useCamera;
		
		lightObjects = GetComponentsInChildren<Lighting_Object>(node);
		
		if(lightObjects != null)
		{
			// Every array shares the index of lightObjects, so slot i in each belongs to the same
			// light.
			lightOriginDistance = new float[lightObjects.Length];
			lightOriginColorTemp = new float[lightObjects.Length];
			lightOriginPos = new dvec3[lightObjects.Length];
			lightOrigIntensity = new float[lightObjects.Length];
			lightIntensity = new float[lightObjects.Length];
			positionVariance = new float[lightObjects.Length];
			
			for(int i = 0; i < lightObjects.Length; i++)
			{
				// A light without a lightNode keeps zeros in every slot, so its noise is sampled
				// at the origin.
				if(lightObjects[i].lightNode != null)
				{
					lightOriginDistance[i] = lightObjects[i].lightNode.AttenuationDistance;
					lightOriginColorTemp[i] = (lightObjects[i].lightNode as Light).ColorTemperature;
					lightOrigIntensity[i] = (lightObjects[i].lightNode as Light).Intensity;
					
					lightIntensity[i] = 0.0f;
					
					lightOriginPos[i] = lightObjects[i].lightNode.WorldPosition;
				}
				// The position is scaled into two integer noise coordinates. For example, (1.5,
				// 2.0, 3.0) gives 15 + 200 = 215 and 20 + 300 = 320. The x of BlueNoise(215, 320)
				// is then clamped to the range 0.1 to 1.
				positionVariance[i] = (MathLib.BlueNoise((int)(lightOriginPos[i].x * 10) + (int)(lightOriginPos[i].y * 100.0), (int)(lightOriginPos[i].y * 10) + (int)(lightOriginPos[i].z * 100.0)).x).Clamp(0.1f, 1.0f);
			}
		}
	}
}
