using UnityEngine;

/// <summary>
/// Settings of a mesh effect: a cone or cylinder (Cylindrical), a flat spiral band (Helical) or an
/// imported mesh (Mesh) with its material, UV, colour, rotation and loop timing. On Awake it builds
/// the shape (effect) from the start values; LeEffectAnimation then changes the shape, UV, colour
/// and rotation over liftTime by a rate per second or by a curve over the normalised life.
/// </summary>
[System.Serializable]
public class LeEffect : MonoBehaviour {

	public enum types {
		Cylindrical,
		Helical,
		Mesh,
	}

	/// <summary>
	/// Rate: the *Overtime value is added per second. Curve: the *OvertimeCurve gives the value.
	/// </summary>
	public enum valueType2 {
		Rate,
		Curve,
	}

	/// <summary>
	/// Where the shape's origin sits along its height.
	/// </summary>
	public enum pos {
		start,
		center,
		end,
	}

	public enum spaces {
		local,
		world,
	}

	public types type = types.Cylindrical;
	public LeEffectCone effect;
	public GameObject effectObject;
	public Material effectMaterail;

	//shape
	public pos centerPos = pos.start;
	public int edgeNum = 16;
	public bool flipNormal = false;
	public float topRadius = 1f;
	public float bottomRadius = 1f;
	public float height = 1f;
	public bool maintainScaling = false;
	public float radiusScale = 1f;
	public float radiusRate = 0.1f;
	public float startRadius = 1f;
	public float angleSpeed = 1f;
	public float raiseSpeed = 0f;
	public float width = 1f;
	public Vector2 upDownOffset = Vector2.zero;
	public Vector2[] uvRecord;

	//shape over time
	public bool bMeshAni = false;
	public valueType2 topRadiusOvertimeType = valueType2.Rate;
	public float topRadiusOvertime;
	public AnimationCurve topRadiusOvertimeCurve;
	public valueType2 bottomRadiusOvertimeType = valueType2.Rate;
	public float bottomRadiusOvertime;
	public AnimationCurve bottomRadiusOvertimeCurve;
	public valueType2 heightOvertimeType = valueType2.Rate;
	public float heightOvertime;
	public AnimationCurve heightOvertimeCurve;
	public valueType2 radiusRateOvertimeType = valueType2.Rate;
	public float radiusRateOvertime;
	public AnimationCurve radiusRateOvertimeCurve;
	public valueType2 startRadiusOvertimeType = valueType2.Rate;
	public float startRadiusOvertime;
	public AnimationCurve startRadiusOvertimeCurve;
	public valueType2 angleSpeedOvertimeType = valueType2.Rate;
	public float angleSpeedOvertime;
	public AnimationCurve angleSpeedOvertimeCurve;
	public valueType2 raiseSpeedOvertimeType = valueType2.Rate;
	public float raiseSpeedOvertime;
	public AnimationCurve raiseSpeedOvertimeCurve;
	public valueType2 widthOvertimeType = valueType2.Rate;
	public float widthOvertime;
	public AnimationCurve widthOvertimeCurve;

	//uv
	public bool bUVAni = false;
	public Vector2 startTiling = Vector2.one;
	public Vector2 startOffset = Vector2.zero;
	public valueType2 tilingOvertimeType = valueType2.Rate;
	public Vector2 tilingOvertime;
	public AnimationCurve tilingUCurve;
	public AnimationCurve tilingVCurve;
	public valueType2 offsetOvertimeType = valueType2.Rate;
	public Vector2 offsetOvertime;
	public AnimationCurve offsetUCurve;
	public AnimationCurve offsetVCurve;

	//colour: colorsOvertime are keys at colorsDuration (fractions of liftTime), times startColor
	public bool bColorAni = false;
	public Color startColor = Color.white;
	public int colorOvertimeNum = 0;
	public Color[] colorsOvertime = new Color[0];
	public float[] colorsDuration = new float[0];

	//rotation
	public bool bRotationAni = false;
	public Vector3 rotation = Vector3.zero;
	public spaces simulationSpace = spaces.local;
	public spaces rotationSpace = spaces.local;
	public valueType2 rotationOvertimeType = valueType2.Rate;
	public Vector3 rotationOvertime;
	public AnimationCurve rotationXCurve;
	public AnimationCurve rotationYCurve;
	public AnimationCurve rotationZCurve;

	//time
	public float liftTime = 1f;
	public float startDelay = 0f;
	public float[] loopDelays = new float[] { 0f };
	public float delayBetweenLoop = 0f;
	public bool isLoop = false;
	public int loopTimes = 0;

	private void Awake() {
		switch (type) {
		case types.Helical:
			effect = new LeEffectHelical();
			break;
		case types.Mesh:
			effect = new LeEffectMesh();
			break;
		default:
			effect = new LeEffectCone();
			break;
		}

		if (type != types.Mesh) {
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter == null) {
				filter = gameObject.AddComponent<MeshFilter>();
			}
			effect._shapeMesh = new Mesh();
			filter.sharedMesh = effect._shapeMesh;
			if (effectMaterail != null) {
				renderer.sharedMaterial = effectMaterail;
			}
		} else if (effectObject == null) {
			effectObject = gameObject;
		}

		effect.buildMesh(this);
		if (EffectRenderer != null && EffectRenderer.sharedMaterial != null) {
			effect.setUVParameters(startTiling, startOffset);
		}
		setColor(startColor);
		setRotation(rotation, simulationSpace);
	}

	/// <summary>
	/// Tints the effect's material.
	/// </summary>
	public void setColor(Color c) {
		if (EffectRenderer != null && EffectRenderer.sharedMaterial != null) {
			EffectRenderer.sharedMaterial.SetColor("_Color", c);
		}
	}

	private Renderer EffectRenderer {
		get { return type == types.Mesh ? effectObject.renderer : renderer; }
	}

	/// <summary>
	/// Euler angles in degrees, in the world or relative to the parent.
	/// </summary>
	public void setRotation(Vector3 euler, spaces space) {
		if (space == spaces.world) {
			transform.rotation = Quaternion.Euler(euler);
		} else {
			transform.localRotation = Quaternion.Euler(euler);
		}
	}
}
