using System;
using Unigine;

/// <summary>
/// Picks footstep sounds and footprint decals for this character from the surface under each foot,
/// using the scene-wide StepFX settings.
/// </summary>
[Component(PropertyGuid = "02703317a1814b69cbb2047184dfe7713424105f")]
public class StepFX_Character : Component
{
	public Node[] footPositions;
	StepFX stepFX = null;
	Animator_Character chAnimator = null; 
	Character_Settings characterSettings = null;
	PhysicsIntersection hitA;
	WorldIntersection hitWorldA;
	vec3 lookFwd;
	dvec3 lookPosition;
	bool[] feetGrounded;
	public float footstepDirt = 0.0f;
	public float footstepWet = 0.0f;
	public float footstepMud = 0.0f;
	public float footstepBlood = 0.0f;

	public vec3 rotationOffset = vec3.ZERO;

	public float minStepDelay = 0.1f;
	float stepTimer = 0.0f;
	int lastStep = -1;

	SoundSource[] stepSounds;
	int stepSoundIdx = 0;
	int stepSoundLastIdx = 0;
	DecalOrtho[] stepDecals;
	int stepDecalIdx = 0;
	
	/// <summary>
	/// Init assumes a StepFX component exists in the world and footPositions is assigned; the decal
	/// pool size comes from stepFX.maxDecals.
	/// </summary>
	void Init() {
		stepFX = ComponentSystem.FindComponentInWorld <StepFX>(false);
		chAnimator = node.GetComponent <Animator_Character>();
		characterSettings = node.GetComponent <Character_Settings>();
		hitA = new PhysicsIntersection();
		hitWorldA = new WorldIntersection();

		feetGrounded = new bool[footPositions.Length];
		// Step sounds are pooled: up to 25 sources are reused in turn, so the 26th step restarts
		// the first source.
		stepSounds = new SoundSource[25];
		stepDecals = new DecalOrtho[stepFX.maxDecals];
	}
	
	/// <summary>
	/// position indexes footPositions and the terrain FX table; steps closer together than
	/// minStepDelay are dropped.
	/// </summary>
	public void PlayFootstep(int position, Node hitObject) {
		// stepTimer is only reset here, so this component never raises it itself; steps play only
		// if it has reached minStepDelay.
		if (stepTimer >= minStepDelay) {
			
			lastStep = position;
			stepTimer = 0.0f;
			
			if (footPositions[position] != null) {
				dvec3 hPos = footPositions[position].WorldPosition;
				vec3 hNorm = footPositions[position].GetDirection(MathLib.AXIS.NZ);
				vec3 hFwd = footPositions[position].GetDirection(MathLib.AXIS.Y);
				
				StepFX.StepOption STEPFX = StepFX.StepOption.Default;
				
				// Non-terrain objects take their surface from a StepFX_Object component and fall
				// back to Default when there is none.
				if (hitObject != stepFX.landscapeTerrain) {
					if (hitObject.GetComponent<StepFX_Object>() != null) {
						STEPFX = hitObject.GetComponent<StepFX_Object>().stepFX;
					}
					Log.Message("Step: {0} : {1} : {2} \n",footPositions[position].Name,hitObject.Name, STEPFX.ToString());
				}
				else {
					// Terrain surface comes from the detail mask under the foot's XY position; a
					// null mask keeps Default.
					TerrainDetailMask MASK = stepFX.CalculateDetailMask(hPos.xy);
					if (MASK != null) {
						if (stepFX.terrainFX[position] != null) {
							STEPFX = stepFX.terrainFX[MASK.Index].stepFX;
						}
					}
					Log.Message("Step: {0} : Terrain ( {1} ) : {2} \n", footPositions[position].Name, MASK != null ? MASK.Name : "", STEPFX.ToString());
				}
				
				int fx = -1;
				// First registered step object whose surface matches wins; fx stays -1 when none
				// matches, and then no sound plays.
				for (int i = 0; i < stepFX.stepObjects.Length; i++) {
					if (stepFX.stepObjects[i] != null) {
						if (stepFX.stepObjects[i].stepFX == STEPFX) {
							fx = i;
							break;
						}
					}
				}
				if (fx >= 0) {
					
					if (stepFX.stepObjects[fx].audioclips != null) {
						// Picks a random clip. If it equals the last clip, the next index is used,
						// wrapping to 0, so the same clip rarely plays twice in a row.
						int randomClipIdx = (int)MathLib.RandInt(0, stepFX.stepObjects[fx].audioclips.Length - 1);
						if (randomClipIdx == stepSoundLastIdx) {
							randomClipIdx++;
							if (randomClipIdx >= stepFX.stepObjects[fx].audioclips.Length) randomClipIdx = 0;
						}
						else {
							stepSoundLastIdx = randomClipIdx;
						}
						if (stepSounds[stepSoundIdx] == null) {
							stepSounds[stepSoundIdx] = new SoundSource(stepFX.stepObjects[fx].audioclips[randomClipIdx]);
						} else {
							stepSounds[stepSoundIdx].SampleName = stepFX.stepObjects[fx].audioclips[randomClipIdx];
						}
						// Loudness and range grow with gait; running overrides jogging. At a run
						// the hearing range is 2 to 10 instead of 1 to 5.
						float gainFac = 1.0f;
						if (chAnimator.jogging) gainFac = 1.25f;
						if (chAnimator.running) gainFac = 2.0f;
						stepSounds[stepSoundIdx].WorldPosition = hPos;
						stepSounds[stepSoundIdx].Occlusion = 0;
						stepSounds[stepSoundIdx].MinDistance = 1.0f * gainFac;
						stepSounds[stepSoundIdx].MaxDistance = 5.0f * gainFac;
						if (chAnimator.walking) stepSounds[stepSoundIdx].Gain = MathLib.RandFloat(0.5f, 0.6f) * gainFac;
						if (chAnimator.jogging) stepSounds[stepSoundIdx].Gain = MathLib.RandFloat(0.6f, 0.9f) * gainFac;
						if (chAnimator.running) stepSounds[stepSoundIdx].Gain = MathLib.RandFloat(0.8f, 1.2f) * gainFac;
						stepSounds[stepSoundIdx].Pitch = MathLib.RandFloat(0.8f,1.1f);
						stepSounds[stepSoundIdx].Loop = 0;
						stepSounds[stepSoundIdx].Play();
						stepSoundIdx++;
						if (stepSoundIdx >= stepSounds.Length) {
							stepSoundIdx = 0;
						}
						Log.Message("clip index: {0}\n", stepSoundIdx);
					}
					
				}
				
				//DECAL
				if (stepFX.footstepDecalMaterial != null) {
					// Decals are created lazily, each with its own inherited material, so setting
					// Hardness on one does not touch the shared source material.
					if (stepDecals[stepDecalIdx] == null) {
						stepDecals[stepDecalIdx] = new DecalOrtho();
						Material mat = stepFX.footstepDecalMaterial.Inherit();
						stepDecals[stepDecalIdx].Material = mat;
					}
					stepDecals[stepDecalIdx].WorldPosition = hPos;
					stepDecals[stepDecalIdx].Radius = 0.5f;
					stepDecals[stepDecalIdx].Width = 0.5f;
					stepDecals[stepDecalIdx].Height = 0.5f;
					stepDecals[stepDecalIdx].ZNear = 0.001f;
					stepDecals[stepDecalIdx].WorldLookAt(lookPosition, vec3.UP);
					
					float hardness = 0.0f;
					if (fx >= 0 && stepFX.stepObjects[fx] != null) {
						hardness = stepFX.stepObjects[fx].hardness;
					}
					stepDecals[stepDecalIdx].Material.SetParameterFloat("Hardness", hardness);
					
					// The decal ring wraps at maxDecals, so the oldest footprint is moved rather
					// than a new one created.
					stepDecalIdx++;
					if (stepDecalIdx >= stepDecals.Length) {
						stepDecalIdx = 0;
					}
				}
				
				PlayEffect(hPos,hNorm,hFwd,true,true,true);
			}
		}
	}
	
	public void PlayEffect(dvec3 hitPosition, vec3 hitNormal, vec3 hitForward, bool playFootprint, bool playParticle, bool playSound) {
	}
}
