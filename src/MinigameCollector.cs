/*
 * Collects minigame objects that hit it. Each object's Value is added to the static coin total,
 * which is clamped at zero, and the label is updated. It plays the object's sound at a slightly
 * random pitch and floats the value as text at the object's horizontal screen position, then calls
 * Collect. Start resets coins, which Minigame reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinigameCollector : MonoBehaviour {
    public static int coins = 0;

    public Text label;
    public AudioSource collectionAudio;

    //UI 
    public RectTransform canvas;
    public Text pointsNotification;

	// Use this for initialization
	void Start () {
	    coins = 0;
	}
	
	void OnCollisionEnter(Collision collision) {
        MinigameObject obj = collision.gameObject.GetComponent<MinigameObject>();
        if(obj) {
            coins += obj.Value;

            if( coins < 0)
            {
                coins = 0;
            }

            UpdateLabel();


            collectionAudio.clip = obj.collectSFX;
            collectionAudio.pitch = 1f + Random.Range(-0.15f, 0.15f);
            collectionAudio.Play();
            
            
            Text point = Instantiate(pointsNotification);
            point.transform.SetParent( canvas.transform , false);
            // Positive values get a yellow "+N", negative ones a red "-N", and zero a red "0".
            point.text = string.Empty;
            
            if(obj.Value > 0) {
                point.text = "+";
                point.color = Color.yellow;
            } else {
                point.color = Color.red;
            }
            
            point.text += obj.Value.ToString();
            
            
            Vector2 ViewportPosition = Camera.main.WorldToViewportPoint(obj.transform.position);
            // Maps viewport x (0 to 1) to canvas units centred on zero, so width 800 and x 0.75
            // give 200; y stays 0.
            Vector2 WorldObject_ScreenPosition = new Vector2(
                ((ViewportPosition.x * canvas.sizeDelta.x) - (canvas.sizeDelta.x * 0.5f)),
                0 );
            
            //now you can set the position of the ui element
            point.GetComponent<RectTransform>().anchoredPosition = WorldObject_ScreenPosition;
            point.GetComponent<Animator>().Play("PointsShow");
            
            obj.Collect();
        }
    }

    private void UpdateLabel() {
        if(label) {
            label.text = coins.ToString();
        }
    }
}
