// Stand-in for Standard Assets' Blur image effect, written for this project from how
// itemEffectDrunkenMode uses it on the main camera: a component that is switched on and off
// (enabled) and given a blurSize. Nothing is drawn here; it only keeps what the game sets.
using UnityEngine;

public class Blur : MonoBehaviour
{
	public float blurSize = 1.0f;
}
