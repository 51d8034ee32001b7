/*
 * Builds a block of TextMesh lines, one per string, as children of this object and scrolls them
 * upward. A separate prompt object is spawned alongside. Any key press, or destroyDelay seconds,
 * tells the parent "EndCredits" and destroys both. OnGUI pins the prompt near the bottom centre
 * and pulses its transparency.
 */
using UnityEngine;

[System.Serializable]
public class SWarsText : MonoBehaviour {

    public TextMesh textObj;
    public string[] strings;
    public Vector3 initPos;
    public Vector3 offset;
    public float scrollSpeed = 5;
    public GUISkin newSkin;
    public GameObject actionGUI;
    public float alpha = .1f;
    GameObject actionText;
    public float destroyDelay =  42.5f;
    private float startTime;

    // Use this for initialization
    public void Start () 
    {
        for (int i = 0; i < strings.Length; i++)
        {
            // Line i sits at initPos + offset*i, so the offset sets the spacing.
            TextMesh line = Instantiate(textObj,initPos + (offset * i), Quaternion.Euler(0,0,0)) as TextMesh;
            line.text = strings[i];
            line.transform.parent = transform;
        }
        actionText = Instantiate(actionGUI,new Vector3(0,0,0),Quaternion.Euler(0,0,0)) as GameObject;
        startTime = Time.time;
    }
	
	// Update is called once per frame
	public void Update () {
        // The block rises scrollSpeed units per second, independent of frame rate.
        transform.position += new Vector3(0,scrollSpeed * Time.deltaTime,0);

        if (Input.anyKeyDown || (Time.time >= startTime + destroyDelay))
        {
            transform.parent.SendMessage("EndCredits");
            Destroy(actionText);
            Destroy(gameObject);
        }
	}

    public void OnGUI()
    {
        GUI.skin = newSkin;
        // pixelOffset is a struct, so each change is made on a copy and written back.
        Vector2 pixelOffset = actionText.guiText.pixelOffset;
        pixelOffset.y = 5;
        actionText.guiText.pixelOffset = pixelOffset;
        pixelOffset = actionText.guiText.pixelOffset;
        pixelOffset.x = Screen.width / 2;
        actionText.guiText.pixelOffset = pixelOffset;
        actionText.guiText.text = "Press Any Key";
        Color alphaSwitch = actionText.guiText.material.GetColor("_Color");
        // PingPong of time/3 between 0 and alpha: with alpha 0.1 it rises to 0.1 over 0.3 seconds
        // and falls back over 0.3.
        alphaSwitch.a = Mathf.PingPong(Time.time / 3, alpha);
        actionText.guiText.material.SetColor("_Color",alphaSwitch);
    }
}
