using UnityEngine;
using System.Collections;

[System.Serializable]
public class Screenshot : MonoBehaviour {

	public string screenShotURL;
	
	public Screenshot() {
		screenShotURL = "http://screenshots.example/cgi-bin/screenshot.pl";
	}

	public void Update () {
		
		if (Input.GetButtonDown("Screenshot")){
			StartCoroutine(UploadPNG());
		}
	
	}
	
	public IEnumerator UploadPNG() {
		// We should only read the screen after all rendering is complete
		yield return new WaitForEndOfFrame();
		
		// Create a texture the size of the screen, RGB24 format
		var width = Screen.width;
		// The capture covers the whole screen, so the upload size grows with resolution; at
		// 1920x1080 that is about 2,073,600 pixels at 3 bytes each before PNG encoding.
		var height = Screen.height;
		var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		
		// Encode texture into PNG
		var bytes = tex.EncodeToPNG();
		// The texture is only needed to produce the PNG bytes, so it is destroyed here rather than
		// left to pile up with each screenshot.
		Destroy(tex);
		
		// Create a Web Form
		var form = new WWWForm();
	
		// Portal players get their username in the file name and everyone else gets "Guest"; the
		// frame count keeps the names apart within one session.
		if((GameObject.FindWithTag("KongStats").GetComponent(typeof(KongStats)) as KongStats).isKongregate){
			form.AddBinaryData("fileUpload", bytes, (GameObject.FindWithTag("KongStats").GetComponent(typeof(KongStats)) as KongStats).username + "_screenshot" + Time.frameCount.ToString() + ".png", "image/png");
		}
		else
			form.AddBinaryData("fileUpload", bytes, "Guest" + "_screenshot" + Time.frameCount.ToString() + ".png", "image/png");
		
		// Upload to a cgi script 
		var www = new WWW(screenShotURL, form);
		// The coroutine waits here until the upload finishes, and only then reports an error or
		// success.
		yield return www;
		if (www.error != null)
			print(www.error);
		else
			print("Finished Uploading Screenshot");
	}

}
