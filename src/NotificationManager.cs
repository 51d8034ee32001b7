/*
 * Shows a news object and up to five stacked message objects in every level except the one named
 * Multiplayer. In Multiplayer, Notify sends the text to MPController's AddLine. Notify puts each
 * new message in message1 and moves older messages down one slot. Every frame, UpdateNews places
 * each slot relative to the screen's vertical centre and destroys a message whose material alpha
 * is zero.
 */
using UnityEngine;

[System.Serializable]

public class NotificationManager : MonoBehaviour {
	/// <summary>
	/// Slots run from newest in message1 to oldest in message5.
	/// </summary>
	private GameObject message1;
	private GameObject message2;
	private GameObject message3;
	private GameObject message4;
	private GameObject message5;
	public GameObject messageObj;
	public GameObject newsObj;

	private GameObject news;

	public virtual void Start() {
		if (Application.loadedLevelName != "Multiplayer"){
			news = (GameObject) Instantiate(newsObj, Vector3.zero, Quaternion.Euler(0, 0, 0));
		}
	}

	public virtual void Update () {
		if (Application.loadedLevelName != "Multiplayer"){
			UpdateNews();
		}
	}

	public virtual void UpdateNews() {
		// With a screen height of 600, news sits at y 315, message1 at 305, and each later slot 15
		// pixels lower, down to 245 for message5.
		int newsY = Screen.height/2 + 15;
		Vector2 newsOffset = news.guiText.pixelOffset;
		newsOffset.y = newsY;
		news.guiText.pixelOffset = newsOffset;

		if (message1 != null) {
			int y = Screen.height/2 + 5;
			Vector2 offset = message1.guiText.pixelOffset;
			offset.y = y;
			message1.guiText.pixelOffset = offset;

			// Exact comparison: the message is destroyed only once its alpha reaches exactly 0.
			if (message1.guiText.material.color.a == 0){
				Destroy(message1);
			}
		}

		if (message2 != null) {
			int y = Screen.height/2 - 10;
			Vector2 offset = message2.guiText.pixelOffset;
			offset.y = y;
			message2.guiText.pixelOffset = offset;

			if (message2.guiText.material.color.a == 0){
				Destroy(message2);
			}
		}

		if (message3 != null) {
			int y = Screen.height/2 - 25;
			Vector2 offset = message3.guiText.pixelOffset;
			offset.y = y;
			message3.guiText.pixelOffset = offset;

			if (message3.guiText.material.color.a == 0){
				Destroy(message3);
			}
		}

		if (message4 != null) {
			int y = Screen.height/2 - 40;
			Vector2 offset = message4.guiText.pixelOffset;
			offset.y = y;
			message4.guiText.pixelOffset = offset;

			if (message4.guiText.material.color.a == 0){
				Destroy(message4);
			}
		}

		if (message5 != null) {
			int y = Screen.height/2 - 55;
			Vector2 offset = message5.guiText.pixelOffset;
			offset.y = y;
			message5.guiText.pixelOffset = offset;

			if (message5.guiText.material.color.a == 0){
				Destroy(message5);
			}
		}
	}

	public virtual void Notify(string note) {
		if (Application.loadedLevelName != "Multiplayer"){
			if (message1 != null) {
				
				if (message4 != null) {
					// The oldest message is destroyed before message4 takes its slot, which keeps
					// at most five messages.
					Destroy(message5);
					message5 = message4;
				}
				
				if (message3 != null) {
					message4 = message3;
				}
				
				if (message2 != null) {
					message3 = message2;
				} else {
					// With no message in slot 2, the older slots are cleared before message1 moves
					// into slot 2.
					Destroy(message5);
					Destroy(message4);
					Destroy(message3);
					Destroy(message2);
				}
				
				message2 = message1;
				
				// The new note always lands in slot 1 and is placed on the next UpdateNews.
				message1 = (GameObject) Instantiate(messageObj, Vector3.zero, Quaternion.Euler(0, 0, 0));
				message1.guiText.text = note;
				
			} else {
				message1 = (GameObject) Instantiate(messageObj, Vector3.zero, Quaternion.Euler(0, 0, 0));
				message1.guiText.text = note;
			}
		
		} else {
			// Finds MPController by name on every call.
			GameObject.Find("MPController").SendMessage("AddLine", note);
		}
	}
}
