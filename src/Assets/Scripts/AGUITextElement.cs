using UnityEngine;

public class AGUITextElement {
	public GUIStyle style;
	private float x;
	private float y;
	private float width;
	private float height;

	// x, y, width and height are fractions of the screen; size divides the screen width into the font size
	public AGUITextElement (float x, float y, int size, TextAnchor anchor) : this(x, y, 0f, 0f, size, anchor) {
	}

	public AGUITextElement (float x, float y, float width, float height, int size, TextAnchor anchor) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		style = new GUIStyle();
		style.fontSize = Screen.width / size;
		style.alignment = anchor;
		style.normal.textColor = Color.black;
	}

	public Rect Position () {
		return new Rect(x * Screen.width, y * Screen.height, width * Screen.width, height * Screen.height);
	}
}
