/*
 * Static scores outlive scene loads. Start copies each score to its label only once, so later
 * changes are not shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {

	[SerializeField]
	private Text score1Label, score2Label, score3Label, score4Label;

	public static int Player1 = 0;
	public static int Player2;
	public static int Player3;
	public static int Player4;

	// Use this for initialization
	void Start () {
		score1Label.text = Player1.ToString ();
		score2Label.text = Player2.ToString ();
		score3Label.text = Player3.ToString ();
		score4Label.text = Player4.ToString ();
	}

}
