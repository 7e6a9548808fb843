using UnityEngine;
using UnityEngine.UI;

public class OutlineAnimation : MonoBehaviour {

    public float speed;
    public Color color1;
    public Color color2;

    Outline outline;
	// Use this for initialization
	void Start () {
        outline = GetComponent<Outline>();
	}
	
	// Update is called once per frame
	void Update () {
        // PingPong runs t from 0 to speed and back, so a larger value gives a slower cycle. Lerp
        // clamps t at 1, so with a speed above 1 color2 is held for part of each cycle.
        outline.effectColor = Color.Lerp(color1, color2, Mathf.PingPong(Time.time, speed));
	}
}
