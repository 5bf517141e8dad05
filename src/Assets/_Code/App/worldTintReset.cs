/*
 * On start, sets the _MultColor and _DivideColor properties of the three assigned materials to
 * white (1, 1, 1).
 */
using UnityEngine;

public class worldTintReset : MonoBehaviour
{

	public Material backgroundRef;
	public Material middleGroundRef;
	public Material masterAtlasRef;

	void Start ()
	{
		setWorldTint(new Color(1, 1, 1));

		Color _color = new Color(1, 1, 1);
		masterAtlasRef.SetColor("_DivideColor", _color);
		backgroundRef.SetColor("_DivideColor", _color);
		middleGroundRef.SetColor("_DivideColor", _color);
	}

	/// <summary>
	/// The same multiply colour goes to all three materials, so they stay in step with each other.
	/// </summary>
	private void setWorldTint(Color tint)
	{
		masterAtlasRef.SetColor("_MultColor", tint);
		backgroundRef.SetColor("_MultColor", tint);
		middleGroundRef.SetColor("_MultColor", tint);
	}

}
