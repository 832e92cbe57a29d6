/*
 * Drives a LeEffect's procedural animation frame by frame. After a delay, it advances elapsed time
 * and, depending on the effect's flags, changes shape, UV, color and rotation. It pushes each
 * result back through the effect's shape object and setters. Start caches the effect and the
 * helical start values, then play calls init, which copies the start values from LeEffect. During
 * any delay the renderer shows a material built from the Custom/null shader; when the delay ends,
 * effect.effectMaterail is put back. Once elapsed time passes liftTime, the effect either restarts
 * with freshly reset values and the next delay from loopDelays, or stops playing.
 */
using UnityEngine;

[System.Serializable]
public class LeEffectAnimation : MonoBehaviour {
	
	/// <summary>
	/// Sibling LeEffect found once in Start; init and Update dereference it, so play needs Start to
	/// have run first.
	/// </summary>
	private LeEffect effect;
	private bool isLoop = true;
	
	//the time has elapsed
	public float deltaTime;
	
	//current value of varies
	public float topRadius;
	
	public float bottomRadius;
	
	public float height;	
	
	public float radiusRate;
	
	public float startRadius;
	
	public float angleSpeed;
	
	public float raiseSpeed;
	
	public float width;
	
	/// <summary>
	/// Current UV tiling, UV offset and color, each reset from the effect's start values in init
	/// and again on every loop restart.
	/// </summary>
	private Vector2 tiling;
	
	private Vector2 offset;
	
	private Color colorNow;
	
	/// <summary>
	/// colorNum is the index of the color key being blended toward; colorCount is the seconds spent
	/// so far in that segment.
	/// </summary>
	private int colorNum;
	
	private float colorCount;
	
	private Vector3 rotationNow;
	
	private Material _nullMaterial;
	
	/// <summary>
	/// Snapshot of the helical inspector values taken in Start, written back on each loop restart
	/// so accumulated rate changes do not carry over.
	/// </summary>
	private float _startRadiusRate;
	private float _startStartRadius;
	private float _startAngleSpeed;
	private float _startRaiseSpeed;
	private float _startWidth;

	
	/// <summary>
	/// Seconds still to wait before animating; while it is positive, deltaTime does not advance.
	/// </summary>
	private float _delay=0f;

	/// <summary>
	/// loopcheck indexes loopDelays for the next restart; loopTimes counts the extra runs left when
	/// isLoop is false.
	/// </summary>
	private int loopcheck = 0;
	private int loopTimes;
	
	public bool isPlaying = false;
	/// <summary>
	/// Ensures the caching in Start happens only once.
	/// </summary>
	private bool _bEffectInit = false;
	
	//initialize
	private void Start(){
		if(!_bEffectInit)
		{
			_bEffectInit = true;
			effect = this.gameObject.GetComponent("LeEffect") as LeEffect;
			_startRadiusRate = radiusRate;
			_startStartRadius = startRadius;
			_startAngleSpeed = angleSpeed;
			_startRaiseSpeed = raiseSpeed;
			_startWidth = width;
			play();
		}
	}
	
	public void play(){
		init();
		isPlaying = true;
	}
	
	public void stop(){
		isPlaying = false;
	}
	
	private void init(){
		deltaTime = 0f;
		//important
		topRadius = effect.topRadius;
		bottomRadius = effect.bottomRadius; 
		height = effect.height;
		tiling = effect.startTiling;
		offset = effect.startOffset;
		
		// With color keys present, the first key tints startColor; with none, startColor is used
		// as is.
		if(effect.colorOvertimeNum == 0)
			colorNow = effect.startColor;
		else colorNow = effect.startColor * effect.colorsOvertime[0];
		effect.setColor(colorNow);
		
		colorNum = 1;
		colorCount = 0f;
		
		rotationNow = effect.rotation;
		// The first delay adds startDelay to loopDelays[0]; for example, 0.5 and 0.2 wait 0.7
		// seconds. loopDelays needs at least one element.
		_delay =effect.startDelay +  effect.loopDelays[0];
		loopcheck = 0;
		loopTimes = effect.loopTimes;
		isLoop = effect.isLoop;

		if(_delay >0)
		{
			gameObject.renderer.sharedMaterial = new Material(Shader.Find("Custom/null"));
		}
		
	
	}
	
	
	// Update is called once per frame
	void Update () {
		if(isPlaying){
			if(_delay > 0)
			{
				// When the countdown crosses zero the effect material returns, but time starts
				// advancing only on the next frame.
				_delay -= Time.deltaTime;
				if(_delay <= 0)
				{
					gameObject.renderer.sharedMaterial = effect.effectMaterail;
				}
			}
			else{
				deltaTime += Time.deltaTime;
					//change mesh
				if(effect.bMeshAni){
					shapeAnimation();
				}

				//change uv
				if(effect.bUVAni){
					uvAnimation();
				}

				//change color
				if(effect.bColorAni)
					colorAnimation();
				
				//change rotation
				if(effect.bRotationAni){
					rotationAnimation();
				}
				if(deltaTime > effect.liftTime){
					if(_nullMaterial == null) _nullMaterial = new Material(Shader.Find("Custom/null"));
					gameObject.renderer.sharedMaterial = _nullMaterial;
					// With isLoop false and loopTimes 2, the effect runs three times: restart,
					// then loopTimes 1, restart, then loopTimes 0, then stop.
					if(isLoop || loopTimes > 0){
						radiusRate = _startRadiusRate;
						startRadius = _startStartRadius;
						angleSpeed = _startAngleSpeed;
						raiseSpeed = _startRaiseSpeed;
						width = _startWidth;
						
						//reset
						deltaTime = 0f;				
						topRadius = effect.topRadius;
						bottomRadius = effect.bottomRadius; 
						height = effect.height;
						tiling = effect.startTiling;
						offset = effect.startOffset;
						if(effect.colorOvertimeNum == 0)
							colorNow = effect.startColor;
						else colorNow = effect.startColor * effect.colorsOvertime[0];
						rotationNow = effect.rotation;
			
						colorNum = 1;
						colorCount = 0f;
						// The parameterless overload rebuilds vertices from the effect's own
						// values, which matches the fields just reset.
						effect.effect.setMeshParameters();
						effect.effect.setUVParameters(tiling, offset);
						effect.setColor(colorNow);
						effect.setRotation(rotationNow,effect.simulationSpace);
						if(loopTimes > 0) loopTimes--;
						loopcheck ++;
						// loopDelays are consumed in turn and then wrap. With three entries,
						// restarts wait [1], then [2], then delayBetweenLoop plus [0], then [1]
						// again.
						if(loopcheck < effect.loopDelays.Length)
						{
							_delay = effect.loopDelays[loopcheck];
						}
						else
						{
							_delay = effect.delayBetweenLoop+ effect.loopDelays[0];
						
							loopcheck = 0;
						}
						
						// A zero or negative delay skips the countdown branch, so the material has
						// to be restored here.
						if(_delay <= 0)
						{
							gameObject.renderer.sharedMaterial = effect.effectMaterail;
						}
						
					}
					else{
						isPlaying = false;
					}
				}
			}
			
		}
		
	}
	
	/// <summary>
	/// Curve mode samples at normalized time deltaTime/liftTime; with liftTime 2 and deltaTime 0.5
	/// it evaluates at 0.25. Otherwise the value grows by its per-second rate.
	/// </summary>
	private void shapeAnimation(){
		if(effect.type == LeEffect.types.Cylindrical){
			if(effect.topRadiusOvertimeType == LeEffect.valueType2.Curve){
				topRadius = effect.topRadiusOvertimeCurve.Evaluate(deltaTime / effect.liftTime);
			}
			else topRadius += effect.topRadiusOvertime * Time.deltaTime;
							
			if(effect.bottomRadiusOvertimeType == LeEffect.valueType2.Curve){
				bottomRadius = effect.bottomRadiusOvertimeCurve.Evaluate(deltaTime/ effect.liftTime);
			}
			else bottomRadius += effect.bottomRadiusOvertime * Time.deltaTime;
							
			if(effect.heightOvertimeType == LeEffect.valueType2.Curve){
				height = effect.heightOvertimeCurve.Evaluate(deltaTime / effect.liftTime);
							
			}
			else height += effect.heightOvertime * Time.deltaTime;
			
			effect.effect.setMeshParameters(this);
		}
		else if(effect.type == LeEffect.types.Helical) {
			if(effect.radiusRateOvertimeType == LeEffect.valueType2.Curve){
				radiusRate = effect.radiusRateOvertimeCurve.Evaluate(deltaTime / effect.liftTime);
			}
			else radiusRate += effect.radiusRateOvertime * Time.deltaTime;
			
			if(effect.startRadiusOvertimeType == LeEffect.valueType2.Curve){
				startRadius = effect.startRadiusOvertimeCurve.Evaluate(deltaTime / effect.liftTime);
			}
			else startRadius += effect.startRadiusOvertime * Time.deltaTime;
			
			if(effect.angleSpeedOvertimeType == LeEffect.valueType2.Curve){
				angleSpeed = effect.angleSpeedOvertimeCurve.Evaluate(deltaTime / effect.liftTime);
			}
			else angleSpeed += effect.angleSpeedOvertime * Time.deltaTime;
			
			if(effect.raiseSpeedOvertimeType == LeEffect.valueType2.Curve){
				raiseSpeed = effect.raiseSpeedOvertimeCurve.Evaluate(deltaTime / effect.liftTime);
			}
			else raiseSpeed += effect.raiseSpeedOvertime * Time.deltaTime;
			
			if(effect.widthOvertimeType == LeEffect.valueType2.Curve){
				width = effect.widthOvertimeCurve.Evaluate(deltaTime / effect.liftTime);
			}
			else width += effect.widthOvertime * Time.deltaTime;
			
			effect.effect.setMeshParameters(this);
		}
	}
	
	private void uvAnimation(){
		if(effect.tilingOvertimeType == LeEffect.valueType2.Curve){
			tiling.x =  effect.tilingUCurve.Evaluate(deltaTime / effect.liftTime);
			tiling.y =  effect.tilingVCurve.Evaluate(deltaTime / effect.liftTime);
							
		}
		else tiling += effect.tilingOvertime * Time.deltaTime;
		
		if(effect.offsetOvertimeType == LeEffect.valueType2.Curve){
			offset.x = effect.offsetUCurve.Evaluate(deltaTime / effect.liftTime);
			offset.y = effect.offsetVCurve.Evaluate(deltaTime / effect.liftTime);
		}
		else offset += effect.offsetOvertime * Time.deltaTime;

		// The offset is divided by liftTime when applied; with liftTime 2, an accumulated offset
		// of (1,0) is sent as (0.5,0).
		effect.effect.setUVParameters(tiling, offset / effect.liftTime);
	}
	
	/// <summary>
	/// colorsDuration holds normalized key times, and a segment lasts (d[k]-d[k-1])*liftTime
	/// seconds. For keys 0 and 0.5 with liftTime 2, the segment lasts 1 second, and at 0.25 seconds
	/// the blend weight w is 0.25. When a segment runs out, colorNum advances and colorNow keeps
	/// its last value for that frame. Blending stops at the final key.
	/// </summary>
	private void colorAnimation(){
		if(effect.colorOvertimeNum > 0 && colorNum < effect.colorOvertimeNum){
			colorCount += Time.deltaTime;
			
			if( colorCount <=(effect.colorsDuration[colorNum] - effect.colorsDuration[colorNum-1])* effect.liftTime){
				float w = colorCount/ ((effect.colorsDuration[colorNum] - effect.colorsDuration[colorNum-1]) * effect.liftTime);
				colorNow = (effect.colorsOvertime[colorNum-1]*(1f-w) + effect.colorsOvertime[colorNum] * w) * effect.startColor;
			}
			else {
				colorNum += 1;
				colorCount = 0;
			}
			effect.setColor(colorNow);
		}
	}
	
	/// <summary>
	/// Curve mode evaluates each axis at normalized time. Otherwise rotationOvertime is assigned
	/// directly rather than accumulated.
	/// </summary>
	private void rotationAnimation(){
		if(effect.rotationOvertimeType == LeEffect.valueType2.Curve){
			rotationNow.x = effect.rotationXCurve.Evaluate(deltaTime / effect.liftTime);
			rotationNow.y = effect.rotationYCurve.Evaluate(deltaTime / effect.liftTime);
			rotationNow.z = effect.rotationZCurve.Evaluate(deltaTime / effect.liftTime);
		}
		else {
			rotationNow.x = effect.rotationOvertime.x;
			rotationNow.y = effect.rotationOvertime.y;
			rotationNow.z = effect.rotationOvertime.z;
		}
		effect.setRotation(rotationNow,effect.rotationSpace);
	}
	
}
