/*
 * Picks a chest sprite from one player's final placing: sprites[3] for a zero score, sprites[0]
 * for the top score, and otherwise the rank found by the loop.
 */
using UnityEngine;

public class WinningChest : MonoBehaviour 
{
	[SerializeField]
	private Sprite[] sprites;
	[SerializeField]
	private int playerNumber;

	// Use this for initialization
	void Start () 
	{
		var spriteRenderer = GetComponent<SpriteRenderer> ();
		int score = 0;
		if (playerNumber == 1) 
		{
			score = Score.Player1;
		} 
		else if (playerNumber == 2) 
		{
			score = Score.Player2;
		} 
		else if (playerNumber == 3) 
		{
			score = Score.Player3;
		} 
		else 
		{
			score = Score.Player4;
		}
		if (score == 0) 
		{
			spriteRenderer.sprite = sprites [3];
			return;
		} 
		else if (score == Mathf.Max (Score.Player1, Score.Player2, Score.Player3, Score.Player4)) 
		{
			spriteRenderer.sprite = sprites [0];
			return;
		}

		// Find second, third
		int s1 = Score.Player1;
		int s2 = Score.Player2;
		int s3 = Score.Player3;
		int s4 = Score.Player4;
		// Each pass takes the current highest score and sets it to -1, so index i is the rank. For
		// example, with scores 5, 3, 3, 1, player 3 matches on pass 1 and gets sprites[1]. Equal
		// scores share a rank, and a nonzero score that is not among the first three values taken
		// leaves the sprite unchanged.
		for (int i = 0; i < 3; i++) {
			bool s1Bigger = s1 > s2;
			bool s3Bigger = s3 > s4;
			int currentMax = 0;
			if ((s1Bigger ? s1 : s2) > (s3Bigger ? s3 : s4)) {
				if (s1Bigger) {
					currentMax = s1;
					s1 = -1;
				} else {
					currentMax = s2;
					s2 = -1;
				}
			} else if (s3Bigger) {
				currentMax = s3;
				s3 = -1;
			} else {
				currentMax = s4;
				s4 = -1;
			}
			if (score == currentMax) {
				spriteRenderer.sprite = sprites [i];
				return;
			}
		}

	}

}
