/*
 * Drives a distance-based day-night cycle by tinting shared materials and moving a sun flare.
 * Distance events from EventManager reach dayNightCycleUpdate, which wraps the distance into one
 * cycle and picks a phase handler. The dusk and dawn handlers blend colors every update, change
 * star shine through starController and place the flare through positionSun. The day and night
 * handlers apply fixed tints only when the phase changes. setWorldTint writes the multiply colors
 * but does nothing while madness colors are on, and setMadnessTint and overrideTint rewrite divide
 * and multiply colors unless the round is ending.
 */
using UnityEngine;
using System.Collections.Generic;

public class dayNightController : MonoBehaviour 
{
	public enum cyclesPhases
	{
		none = 0,
		day = 1,
		dawn = 2,
		night = 3,
		dusk = 4,
	}
	
	/// <summary>
	/// Assigned in Awake, so it refers to the controller that last woke; other scripts reach this
	/// controller through it.
	/// </summary>
	public static dayNightController instance;
	public Material backgroundRef;
	public Material middleGroundRef;
	public Material masterAtlasRef;
	public Material particleBirdsRef;
	public Material particleLeavesRef;
	public Material backgroundSkyRef;
	public GameObject LensFlareRef;
	
	// Size in Meters to traverse for a full day-night cycle
	private Dictionary<cyclesPhases,float> cyclePhaseArray = new Dictionary<cyclesPhases, float>(4)
	{
		{cyclesPhases.day,500f},
		{cyclesPhases.dusk,150f},
		{cyclesPhases.night,400f},
		{cyclesPhases.dawn,150f}
	};
	
	/// <summary>
	/// Sum of the four phase lengths (500+150+400+150 = 1200), set in Start. dayNightCycleUpdate
	/// uses it as the modulus, so it must be set before any distance event arrives; a float
	/// remainder by zero gives NaN, which fails every comparison and falls into dawn.
	/// </summary>
	private float cycleLength;
	
	/// <summary>
	/// Phase applied most recently. It starts as none, so the first distance update runs the entry
	/// block of whichever phase it lands in. setMadnessTint reads it to pick day or night colors.
	/// </summary>
	private cyclesPhases currentCyclePhase = cyclesPhases.none;	
	
	// day-night tints
	private Color dayColor = Color.white;
	private Color duskColor = new Color(1f, 0.69019607f, 0.39215687f);
	private Color nightColor = new Color(0.32941177f, 0.4392157f, 0.58431375f);
	private Color dawnColor = new Color(0.8862745f,0.6862745f,0.4509804f);
		
	// sky
	private Color daySkyColor = Color.white;
	private Color duskSkyColor = new Color(0.9843137f, 0.4117647f, 0.16078432f);
	private Color nightSkyColor = new Color(0.07450981f, 0.105882354f, 0.16078432f);
	private Color dawnSkyColor = new Color(0.44705883f, 0.07450981f, 0.40784314f);
	
	/// <summary>
	/// While true, setWorldTint returns at once, so cycle updates and round resets cannot overwrite
	/// the madness tint.
	/// </summary>
	private bool useMadnessColors;
	/// <summary>
	/// Set at round end and cleared on restart; while true, setMadnessTint and overrideTint return
	/// without touching any material.
	/// </summary>
	private bool endingRound;
	
	//////////////////////////////////////////////
	
	
	void Awake ()
	{
		instance = this;
	}
	
	void Start () 
	{
		cycleLength = (cyclePhaseArray[cyclesPhases.day] + cyclePhaseArray[cyclesPhases.dusk] +
		              cyclePhaseArray[cyclesPhases.night] + cyclePhaseArray[cyclesPhases.dawn]);
		// With madness off and the phase still none, setMadnessTint writes white for both divide
		// and multiply colors, which matches the day tint set just before.
		setWorldTint(dayColor, daySkyColor);
		setMadnessTint();
		LensFlareRef.SetActive(false);
		starController.instance.modifyStarShine(0f);
	}
	
	///////////////////////////////////////////
	
	void OnEnable()
	{
		EventManager.OnEnterMadnessMode += HandleOnEnterMadnessMode;
		EventManager.OnExitMadnessMode += HandleOnExitMadnessMode;
		EventManager.OnDistanceTravel += HandleOnDistanceTravel;
		EventManager.OnEndRound += HandleOnEndRound;
		EventManager.OnRestartRound += HandleOnRestartRound;
	}
	
	void OnDisable()
	{
		EventManager.OnEnterMadnessMode -= HandleOnEnterMadnessMode;
		EventManager.OnExitMadnessMode -= HandleOnExitMadnessMode;
		EventManager.OnDistanceTravel -= HandleOnDistanceTravel;
		EventManager.OnEndRound -= HandleOnEndRound;
		EventManager.OnRestartRound -= HandleOnRestartRound;
	}	
	
	void HandleOnDistanceTravel(float val)
	{
		// In tutorial rounds distance is ignored, so the tint stays at whatever phase was last
		// applied.
		if(!roundController.isTutorial) dayNightCycleUpdate(val);
	}
	
	void HandleOnRestartRound()
	{
		LensFlareRef.SetActive(false);
		// The madness flag is cleared first so that setMadnessTint and setWorldTint both write
		// their normal colors. currentCyclePhase is left unchanged, so the next distance update
		// may skip the entry block of the current phase.
		useMadnessColors = false;
		setMadnessTint();
		setWorldTint(dayColor, daySkyColor);
		starController.instance.modifyStarShine(0f);
		endingRound = false;
	}
	
	void HandleOnEndRound()
	{
		LensFlareRef.SetActive(false);
		useMadnessColors = false;
		setMadnessTint();
		setWorldTint(dayColor, daySkyColor);
		// Set only after the reset writes, because setMadnessTint would return early once this is
		// true.
		endingRound = true;
		starController.instance.modifyStarShine(0f);
	}
	
	void HandleOnExitMadnessMode()	
	{
		useMadnessColors = false;
		// Outside madness, setMadnessTint restores day or night multiply colors from
		// currentCyclePhase. In dusk or dawn it writes white until the next distance update
		// reapplies the blended tint.
		setMadnessTint();
	}	
	
	void HandleOnEnterMadnessMode()
	{
		useMadnessColors = true;
		setMadnessTint();
	}	
	
	
	
	///////////////////////////////////////////
	
	
	void dayNightCycleUpdate(float yards)
	{
		// Wraps the distance into one cycle and compares it with running totals of the phase
		// lengths: day [0,500), dusk [500,650), night [650,1050), dawn [1050,1200). Example: 1900
		// % 1200 = 700, which is night. A negative distance keeps its sign under % and lands in
		// day.
		float distInCycles = yards % cycleLength;
		
		if(distInCycles < cyclePhaseArray[cyclesPhases.day] )
		{
			processCycleDay();
		}		
		else if(distInCycles < cyclePhaseArray[cyclesPhases.day]+cyclePhaseArray[cyclesPhases.dusk])
		{
			processCycleDusk(distInCycles);
		}
		else if(distInCycles < cyclePhaseArray[cyclesPhases.day]+cyclePhaseArray[cyclesPhases.dusk]+cyclePhaseArray[cyclesPhases.night])
		{
			processCycleNight();
		}
		else
		{
			processCycleDawn(distInCycles);
		}
	}
	
	
	
	
	
	private void processCycleDay()
	{
		// The work runs once per phase change, so staying in day costs nothing per update.
		if(currentCyclePhase != cyclesPhases.day)
		{
		currentCyclePhase = cyclesPhases.day;
		setWorldTint(dayColor, daySkyColor);
		LensFlareRef.SetActive(false);
		}
	}
	
	
	private void processCycleDusk(float distInCycles)
	{
		if(currentCyclePhase != cyclesPhases.dusk)
		{
		currentCyclePhase = cyclesPhases.dusk;
		LensFlareRef.SetActive(true);
		}
		
		// percent between 0 and 1
		float pctInPhase = (distInCycles-cyclePhaseArray[cyclesPhases.day])
							/cyclePhaseArray[cyclesPhases.dusk] ;
							
		Color finalCol;
		Color finalSky;
		
		// The first half blends day to dusk and the second half blends dusk to night, each
		// remapped to 0..1. Example: 575 in the cycle gives pct (575-500)/150 = 0.5, so the second
		// branch runs with t = 0; at 612.5, pct is 0.75, t is 0.5 and the stars shine at half.
		if(pctInPhase < 0.5f) 
		{	
			finalCol = Color.Lerp(dayColor, duskColor, pctInPhase*2);
			finalSky = Color.Lerp(daySkyColor, duskSkyColor, pctInPhase*2);
		}
		else
		{
			//turn on star effects here
			cameraController.instance.stopParticles(true);
			finalCol = Color.Lerp(duskColor, nightColor, pctInPhase*2-1);
			finalSky = Color.Lerp (duskSkyColor, nightSkyColor, pctInPhase*2-1);
			starController.instance.modifyStarShine(pctInPhase*2-1);			
		}
			
		// The sun sweeps a quarter arc as pct goes from 0 to 1. At 0 the viewport point is (0.5,
		// 1.05); at 1 it is (-0.05, 0.45), just past the left edge.
		float newAngleRad = Mathf.Deg2Rad * (90f*pctInPhase);
		Vector2 SunPos = new Vector2(0.5f-Mathf.Sin(newAngleRad)*0.55f, 0.45f+Mathf.Cos(newAngleRad)*0.6f);				
		
		setWorldTint(finalCol, finalSky); 
		positionSun(SunPos);
		
	}
	
	
	
	private void processCycleNight()
	{
		if(currentCyclePhase != cyclesPhases.night)
		{
		currentCyclePhase = cyclesPhases.night;
		// Stars are not changed here, so they keep the value dusk last set.
		LensFlareRef.SetActive(false);
		setWorldTint(nightColor, nightSkyColor);			
		}
	
	}
	
	
	
	private void processCycleDawn(float distInCycles)
	{
		if(currentCyclePhase != cyclesPhases.dawn)
		{
		currentCyclePhase = cyclesPhases.dawn;
		LensFlareRef.SetActive(true);
		}
		
		// percent between 0 and 1
		float pctInPhase = (distInCycles-cyclePhaseArray[cyclesPhases.day]-cyclePhaseArray[cyclesPhases.dusk]
                  -cyclePhaseArray[cyclesPhases.night])
					/cyclePhaseArray[cyclesPhases.dawn] ;

		Color finalCol;
		Color finalSky;
		// The first quarter blends night to dawn and fades stars from 1 to 0 with t = pct*4. The
		// rest uses t = pct*4-1, which reaches 1 at pct 0.5; because Color.Lerp clamps t, the tint
		// holds day colors from there on.
		if(pctInPhase < 0.25f)
		{
			finalCol = Color.Lerp(nightColor, dawnColor, pctInPhase*4);
			finalSky = Color.Lerp(nightSkyColor, dawnSkyColor, pctInPhase*4);
			starController.instance.modifyStarShine(1f-(pctInPhase*4));	
		}
		else
		{
			cameraController.instance.stopParticles(false);
			finalCol = Color.Lerp(dawnColor, dayColor, pctInPhase*4-1);
			finalSky = Color.Lerp(dawnSkyColor, daySkyColor, pctInPhase*4-1);
			starController.instance.modifyStarShine(0f);		
		}		
		
		// The angle runs from -90° at pct 0 to 0° at pct 1, moving the viewport point from (1.0,
		// 0.4) to (0.5, 1.05).
		float newAngleRad = Mathf.Deg2Rad * (-90f*(1f-pctInPhase));
		Vector2 SunPos = new Vector2(0.5f-Mathf.Sin(newAngleRad)*0.5f, 0.4f+Mathf.Cos(newAngleRad)*0.65f);				
		
		setWorldTint(finalCol, finalSky);
		positionSun(SunPos);
	}
	
	
	
	
	
	
	/// <summary>
	/// Maps a viewport point to a world point 100 units in front of the main camera. Values outside
	/// 0..1 place the flare beyond the screen edges.
	/// </summary>
	private void positionSun(Vector2 screenPos)
	{
		// camera
		Vector3 worldPos = Camera.main.ViewportToWorldPoint(new Vector3(screenPos.x, screenPos.y, 100f));
		
		LensFlareRef.transform.position = worldPos;
	}
	
	
	
	
	void setupMadnessModeTint()
	{
		Color c = new Color(7f, 0.5f, 0.78431374f);
		setWorldTint(c, c);
	}
	
	
	///////////////////////////////
	void setWorldTint(Color tint, Color skyTint)
	{
		// Only multiply colors are written here; the divide colors keep whatever setMadnessTint or
		// overrideTint last set.
		if(useMadnessColors) return;
		
		masterAtlasRef.SetColor("_MultColor", tint);
		backgroundRef.SetColor("_MultColor", tint);
		middleGroundRef.SetColor("_MultColor", tint);
		particleBirdsRef.SetColor("_MultColor", tint);
		particleLeavesRef.SetColor("_MultColor", tint);
		backgroundSkyRef.SetColor("_MultColor", skyTint);	
	}
	
	/// <summary>
	/// Writes the caller's colors even while madness colors are on. Unlike setMadnessTint, the
	/// particle materials get no divide color, and the sky uses the same divide and multiply colors
	/// as the world.
	/// </summary>
	public void overrideTint(Color tintDivideOverride, Color tintMultOverride)
	{
		if(endingRound) return;
			
		Color divideColToggle = tintDivideOverride;
		Color multCol = tintMultOverride;
		
		masterAtlasRef.SetColor("_DivideColor", divideColToggle);
		middleGroundRef.SetColor("_DivideColor", divideColToggle);
		backgroundRef.SetColor("_DivideColor", divideColToggle);	
		backgroundSkyRef.SetColor("_DivideColor", divideColToggle);
		backgroundSkyRef.SetColor("_MultColor", multCol);
		
		masterAtlasRef.SetColor("_MultColor", multCol);
		backgroundRef.SetColor("_MultColor", multCol);
		middleGroundRef.SetColor("_MultColor", multCol);
		particleBirdsRef.SetColor("_MultColor", multCol);
		particleLeavesRef.SetColor("_MultColor", multCol);	
	}
	
	public void setMadnessTint()
	{
		if(endingRound) return;
		
		Color tintDivideCol = new Color(1f,1f,1f);
		Color tintMultCol = new Color(1f,1f,1f);
		Color skyTintDivCol = new Color(1f,1f,1f);
		Color skyTintMultCol = new Color(1f,1f,1f);
		
		
		// In madness mode, fixed divide and multiply colors are used for the world and the sky.
		// Otherwise the divide colors stay white and the multiply colors follow currentCyclePhase,
		// with dusk, dawn and none falling back to white.
		if(useMadnessColors)
		{
			tintDivideCol = new Color(0.3372549f, 0.5529412f, 0.1254902f);
			skyTintMultCol = new Color(0.42745098f, 0f, 0.27058825f);
			skyTintDivCol = new Color(0.9019608f, 0.67058825f, 0.88235295f);
			tintMultCol = new Color(0.6745098f,0.49411765f,0.78039217f);
			
		}
		else
		{
			
		switch(currentCyclePhase)
		{
		case(cyclesPhases.day):
			tintMultCol = dayColor;
			skyTintMultCol = daySkyColor;
			break;
		case(cyclesPhases.night):
			tintMultCol = nightColor;
			skyTintMultCol = nightSkyColor;
			break;
		}			
		}
		
		masterAtlasRef.SetColor("_DivideColor", tintDivideCol);
		middleGroundRef.SetColor("_DivideColor", tintDivideCol);
		backgroundRef.SetColor("_DivideColor", tintDivideCol);	
		backgroundSkyRef.SetColor("_DivideColor", skyTintDivCol);
		
		backgroundSkyRef.SetColor("_MultColor", skyTintMultCol);
		masterAtlasRef.SetColor("_MultColor", tintMultCol);
		backgroundRef.SetColor("_MultColor", tintMultCol);
		middleGroundRef.SetColor("_MultColor", tintMultCol);
		particleBirdsRef.SetColor("_MultColor", tintMultCol);
		particleLeavesRef.SetColor("_MultColor", tintMultCol);		
		
	}
}
