using UnityEngine;

public class ScoreReset : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Clears all four scores whenever a scene holding this object loads.
		Score.Player1 = 0;
		Score.Player2 = 0;
		Score.Player3 = 0;
		Score.Player4 = 0;
	}

}
