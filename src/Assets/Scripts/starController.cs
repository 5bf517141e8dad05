using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The singleton is set in Awake. Stars are built once in Start as hidden children of the main
/// camera and stay hidden until modifyStarShine gets a positive strength.
/// </summary>
public class starController : MonoBehaviour
{
	public struct starObject
	{
        public GameObject star;
		public float randomSeed;
		public float pulseRate;
		public float fadeRate;

		public starObject(GameObject obj, float seed, float rate, float fade)
		{
			star = obj;
			randomSeed = seed;
			pulseRate = rate;
			fadeRate = fade;
		}
	}

	private int numStars = 35;
	public GameObject starPrefab;

	public static starController instance;
	public bool showStars = false;

    List<starObject> activeStars = new List<starObject>(1);

	private float globalAlphaMult = 0f;

	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
        buildStars();
	}

	void Update ()
	{
		if(showStars) shineStars();
	}

    public void buildStars()
    {
		activeStars = new List<starObject>(numStars);

        //place our stars
        for (int i = 0; i < numStars; i++)
        {
            //create our star object
            GameObject newStar = (GameObject)Object.Instantiate(starPrefab);

            //set randomly positions and scale
            randomlyPositionStar(newStar);

            //if its a small scaled star, it will twinkle more often, slightly
            float starScale = i < 3 ? Random.Range(11.0f, 15) : Random.Range(2, 7f);
            // The first three stars get scale 11–15 and the rest 2–7, with x at 70% of y. Scale is
            // set after the first placement, so the large-star offset only applies when
            // modifyStarShine repositions them.
            newStar.transform.localScale = new Vector3(starScale * .7f, starScale, 1);

            //set the star name
            newStar.name = "star_" + i;

            //turn it off for now
            newStar.gameObject.SetActive(false);

            //set it as a child of the main camera
            newStar.transform.parent = Camera.main.transform;

            //randomize this star's shine speed, with its random seed and fade rate
            float fadeRate = Random.value > 0.9f ? 0 : Random.Range(0.35f, 0.8f);
            // About one star in ten gets fadeRate 0 and shows from the first bit of global shine.
            // The seed (0–100) picks a separate Perlin row, and the pulse rate (1–3) speeds up its
            // time axis.
            activeStars.Add(new starObject(newStar, Random.Range(0f, 100f), Random.Range(1, 3f), fadeRate));

            //set its alpha to zero
            newStar.renderer.material.SetColor("_Color", new Color(1, 1, 1, 0));
        }
    }

	void randomlyPositionStar(GameObject obj)
	{
		float starDistance = 94f;
        //large stars don't show up lower in the viewport, so have an offset here
        float offset = obj.transform.localScale.y > 10 ? .75f : .6f;
        // Viewport x runs 0.05–0.95 and y runs from the offset to 0.95, at 94 units in front of
        // the camera. Stars taller than 10 stay in the top 25%.
        Vector3 randomPos = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(.05f, .95f), Random.Range(offset, .95f), starDistance));
        obj.transform.position = randomPos;
	}

	void shineStars()
	{
		for(int i = 0; i < activeStars.Count; i++)
		{
			float rando = Mathf.PerlinNoise(activeStars[i].randomSeed, Time.time * activeStars[i].pulseRate);
			float val = Mathf.Lerp(0.0f, 1.0f, rando);

			//get our fade rate from
			float maxFade = 1 - activeStars[i].fadeRate;
			// This simplifies to (global - fadeRate) / (1 - fadeRate), so a star appears only once
			// global passes its fadeRate and reaches full at global 1. For example, fade 0.5 with
			// global 0.75 gives 0.5. Since fadeRate is at most 0.8, the divisor is at least 0.2.
			float vVal = 1 - ((maxFade - (globalAlphaMult - activeStars[i].fadeRate))/ maxFade);
			// When global is below fadeRate the result is negative, so it is clamped to 0.
			vVal = vVal < 0 ? 0 : vVal;

			//set the starts alpha value
			activeStars[i].star.renderer.material.SetColor("_Color", new Color(1, 1, 1, val * vVal));
		}
	}

	//method to control the alpha of all our stars
	public void modifyStarShine(float strength)
	{
		globalAlphaMult = strength;
		// Capped at 1 only. Zero or negative strength is handled below as "off".
		globalAlphaMult = globalAlphaMult > 1 ? 1 : globalAlphaMult;

		//if not zero, set our stars active
		if(strength > 0)
		{
			//if not active, set them all active
			if(!showStars)
			{
				showStars = true;
				// Stars are repositioned only on the off-to-on change, so each time they reappear
				// they take new spots.
				for(int i = 0; i < activeStars.Count; i++)
				{
					//place in a new location
					randomlyPositionStar(activeStars[i].star);

					//set them active
					activeStars[i].star.gameObject.SetActive(true);
				}
			}
		}
		else
		{
			if(showStars)
			{
				showStars = false;
				for(int i = 0; i < activeStars.Count; i++)
				{
					//turn this star off
					activeStars[i].star.gameObject.SetActive(false);
				}
			}
		}
	}
}
