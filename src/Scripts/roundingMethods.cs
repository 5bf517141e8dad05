using UnityEngine;

public class roundingMethods : MonoBehaviour{
	private float resultRef;
	public int TestVal = 10;
	
	
	public static float ceilXLC(float val)
	{//used instead of ceil, which is better for rounding predictions.
		float roundXLC = 10.0f;// default order of magnatude to use for rounding
		// Strict thresholds: 250 still uses 50s and stays 250, while 251 becomes 300.
		if (val > 250.0f){//rounds by hundreds
			roundXLC = 100.0f;
		}
		else if (val > 100.0f){//rounds by 50's
			roundXLC = 50.0f;
		}
		return roundXLC * Mathf.Ceil(val/roundXLC);
	}
	public static float prevCeilXLC(float val)
	{
		float roundXLC = 10.0f;// default order of magnatude to use for rounding
		if (val > 250.0f){//rounds by hundreds
			roundXLC = 100.0f;
		}
		else if (val > 50.0f){//rounds by 50's
			roundXLC = 50.0f;
		}
		return roundXLC * Mathf.Ceil(val/roundXLC);
	}
	public static float roundIVXLC(float val)
	{
		float rndCase = 1.0f;
		if (val > 250.0f){//rounds by hundreds
			rndCase = 100.0f;
		}
		else if (val > 100.0f) {
			rndCase = 50.0f;
		}
		else if (val > 25.0f){
			rndCase = 10.0f;
		}
		else if (val > 10.0f){
			rndCase = 5.0f;
		}
   
		// Mathf.Round sends halves to the even integer, so 125 gives 50*2 = 100.
		return rndCase * Mathf.Round(val/rndCase);
	}
	public static float dashSpacer(float val)
	{
		float inRoundVal = 1.0f;// for values above 5000
		
		// Returns the step as a fraction of val, e.g. 40 gives 5/40 = 0.125; val of 0 gives
		// infinity.
		if (val <= 10.0f){//below 10 return 1
			inRoundVal = 1.0f/val;
		}
		else if (val <= 20.0f){//between 10-20 return 2
			inRoundVal = 2.0f/val;
		}
		else if (val <= 50.0f){//between 20-50 return 5
			inRoundVal = 5.0f/val;
		}
		else if (val <= 100.0f){//between 50-100 return 10
			inRoundVal = 10.0f/val;
		}
		else if (val <= 250.0f){//between 100-250 return 25
			inRoundVal = 25.0f/val;
		}
		else if (val <= 500.0f){//between 250-500 return 50
			inRoundVal = 50.0f/val;
		}
		else if (val <= 1000.0f){//between 500-1000 return 100
			inRoundVal = 100.0f/val;
		}
		else if (val <= 2000.0f){//between 1000-2000 return 200
			inRoundVal = 200.0f/val;
		}
		else if (val <= 5000.0f){//between 2000-5000 return 500
			inRoundVal = 500.0f/val;
		}
		return inRoundVal;
	}
}
