/*
 * A two-screen start menu drawn in GUISizer's 600 by 450 space. The first screen prompts for a
 * key, and the second shows both players' key layouts. Each key press plays a sound, and 0.3 s
 * later either moves to the second screen or loads scene index 1. ExecuteInEditMode also runs it
 * in the editor.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class StartMenu : MonoBehaviour {
	
	public Texture _redChar, _blueChar, _ball, _bg, bg2;
	
	public GUIStyle _titleStyle, _buttonStyle, _smallStyle;
	
	public AudioClip _sfxSelect;
	
	Texture BG;

	int State = 0;

	float _guiX = 600f, _guiY = 450f;
	
	void Start () {
		BG = _bg;
	}
	
	void Update () {
		// Each key press starts a new coroutine, which takes the step of the screen it was pressed on.
		if(Input.anyKeyDown) {
			StartCoroutine(Next());
		}
	}
	
	void OnGUI () {
		GUISizer.BeginGUI();
		
		GUI.DrawTexture(new Rect(0, 0, _guiX, _guiY), BG);
		
		if(State == 0) {
			GUI.Label(new Rect(0, _guiY/2, _guiX, 50), "press any key to play", _buttonStyle);
		}
		else {
			GUI.Label(new Rect(20, _guiY/2+50, 400, 200), "Keyboard Player 1:\nW+A+S+D = direction\nB+N+M = skills\nG+H = specials", _smallStyle);
			GUI.Label(new Rect(_guiX-180, _guiY/2+50, 400, 200), "Keyboard Player 2:\nARROW KEYS = direction\nNUMPAD 1+2+3 = skills\nNUMPAD 4+5 = specials", _smallStyle);
		}
		
		GUISizer.EndGUI();
	}
	
	IEnumerator Next () {
		// The state is read before the delay, so a press made on the first screen only advances to
		// the second, even if another press arrives meanwhile.
		int state = State;
		AudioSource.PlayClipAtPoint(_sfxSelect, transform.position);
		yield return new WaitForSeconds(0.3f);
		if(state == 0) {
			State = 1;
			BG = bg2;
		}
		else {
			Application.LoadLevel(1);
		}
	}
}
