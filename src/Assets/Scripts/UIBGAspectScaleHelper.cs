using UnityEngine;

public class UIBGAspectScaleHelper : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        float aspectRatio = (float)Screen.width / (float)Screen.height;
        UIButton control = transform.GetComponent<UIButton>();
        // Width follows the screen aspect. Height 320 on a 1920x1080 screen gives a width of about
        // 569.
        control.SetSize(control.height * aspectRatio, control.height);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
