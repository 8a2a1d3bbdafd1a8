using UnityEngine;
using UnityEngine.UI;

public class FpsCount : MonoBehaviour {

    protected Text uiText;
    protected float fps;
    protected float deltaTime;

    // Use this for initialization
    void Start () {

        uiText = GetComponent<Text>();

    }
	
	// Update is called once per frame
	void Update () {

        // Smooths frame time with a 10% moving average, so the readout is steady; unscaled time
        // ignores Time.timeScale.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        fps = 1.0f / deltaTime;
        // Rounded to a whole number, e.g. 0.0167 s shows "60 fps".
        uiText.text = string.Format("{0:0.} fps", fps);

    }
}
