/*
 * Runs a two-side match. Awake finds the ball and every Character-tagged object, and Start calls
 * Reset. Reset places the ball at its spawn point, respawns and disables every character, and
 * starts a 3 s countdown that re-enables them in Update. Goal calls Score, which starts either a 3
 * s pause ending in another Reset or, once a side passes 7, a 6 s win display before loading the
 * start menu.
 */
using UnityEngine;

public class Manager : MonoBehaviour {
	
	int[] _scores;
	public Character[] _characters;
	
	float _scoreTimer, _winTimer;
	public float _countdownTimer;
	
	public GUIStyle _scoreStyle, _countStyle;
	
	Ball _ball;
	
	float _guiX = 600f, _guiY = 450f;
	
	public Texture _scoreRed, _scoreBlue;
	
	void Awake () {	
		_ball = GameObject.Find("Ball").GetComponent<Ball>();
		
		GameObject[] characters = GameObject.FindGameObjectsWithTag("Character");
		_characters = new Character[characters.Length];
		for(int i=0;i<characters.Length;i++) {
			_characters[i] = characters[i].GetComponent<Character>();
		}
		
		_scores = new int[2];
	}

	void Start () {
		Reset();
	}
	
	void Update () {
		if(_scoreTimer > 0) {
			_scoreTimer -= Time.deltaTime;
			if(_scoreTimer <= 0) {
				Reset();
			}
		}
		if(_countdownTimer > 0) {
			_countdownTimer -= Time.deltaTime;
			if(_countdownTimer <= 0) {
				foreach(Character character in _characters) {
					character._disabled = false;
				}
			}
		}
		
		if(_winTimer > 0) {
			_winTimer -= Time.deltaTime;
			if(_winTimer <= 0) {
				Application.LoadLevel("StartMenu");
			}
		}
	}
	
	public void Score (int team) {
		// A goal during the score pause or the win countdown counts for nothing.
		if(_scoreTimer > 0 || _winTimer > 0) {
			return;
		}
		// A ball entering team 0's goal scores for side 1, and the reverse; side 0 is drawn red
		// and side 1 blue.
		if(team == 0) {
			_scores[1]++;
		}
		else {
			_scores[0]++;
		}
		// Example: a side's eighth goal makes 8 > 7, so the win timer starts instead of another
		// round.
		if(_scores[0] > 7 || _scores[1] > 7) {
			_winTimer = 6;
		}
		else {
			_scoreTimer = 3;
		}
	}
	
	void Reset () {
		_ball.rigidbody.velocity = Vector2.zero;
		_ball.transform.position = GameObject.Find("SpawnPointBall").transform.position;
		foreach(Character character in _characters) {
			// The 0.1 s respawn returns each character to its spawn, and _disabled holds it still
			// until the countdown ends.
			character.Respawn(0.1f);
			character._disabled = true;
		}
	
		_countdownTimer = 3;
	}
	
	public void OnGUI () {
		// score
		GUISizer.BeginGUI();
		
		GUISizer.DrawOutline(new Rect(0, 0, 50, 50), _scores[0].ToString(), _countStyle, new Color(1, 0, 0, 1), new Color(1, 1, 1, 1));
		GUISizer.DrawOutline(new Rect(_guiX-50, 0, 50, 50), _scores[1].ToString(), _countStyle, new Color(0, 0, 1, 1), new Color(1, 1, 1, 1));
		
		// popup
		if(_scoreTimer > 0) {
			GUISizer.DrawOutline(new Rect(_guiX/2-100, _guiY/2-100, 200, 200), "SCORE!!!", _scoreStyle, new Color(0, 0, 0, 1), new Color(1, 1, 1, 1));
		}
		if(_countdownTimer > 0) {
			// Rounding up shows 3, 2, 1 through the countdown.
			GUISizer.DrawOutline(new Rect(_guiX/2-200, _guiY/2-100, 400, 200), "GET READY - "+Mathf.CeilToInt(_countdownTimer).ToString(), _scoreStyle, new Color(0, 0, 0, 1), new Color(1, 1, 1, 1));
		}
		if(_winTimer > 0) {
			string winner = "BLUE";
			// Red is shown only with a strictly higher score.
			if(_scores[0] > _scores[1]) {
				winner = "RED";
			}
			GUISizer.DrawOutline(new Rect(_guiX/2-200, _guiY/2-100, 400, 200), winner+" WINS!!!", _countStyle, new Color(0, 0, 0, 1), new Color(1, 1, 1, 1));
		}
		
		GUISizer.EndGUI();
	}
}
