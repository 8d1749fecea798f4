/*
 * Runs the match clock. FixedUpdate alternates a gap of turnGap seconds with a turn of turnTimer
 * seconds, and tells the board when each turn ends, when half a gap passes and when a gap ends. An
 * eight-turn countdown comes first, during which only countdown turn ends reach the board. Update
 * layers in music tracks as deaths pile up, and fades every track once GameOver is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    [SerializeField]
    private Board board;
    [SerializeField]
    private float turnTimer;
    [SerializeField]
    private float turnGap;
    [SerializeField]
    private AudioSource music;
    [SerializeField]
    private AudioSource music2;
    [SerializeField]
    private AudioSource music3;
    [SerializeField]
    private ScreenShake screenShake;
    [SerializeField]
    private Text countdownLabel;
    [SerializeField]
    private FadeOutAndDestroy blackFade;
    private bool isTurnGapHalf;
    private bool isFadingOut;
    /// <summary>
    /// Starting slightly below zero makes the first gap 0.05 s longer.
    /// </summary>
    private float progress = -0.05f;
    private bool isTurnGap = true;
    private int countdown = 8;

	void Start () 
    {
        music2.volume = 0;
        music3.volume = 0;
        music.Play();
        music2.Play();
        music3.Play();
        countdownLabel.text = countdown.ToString();
        blackFade.enabled = true;
        MainMenuMusic.FadeOut();
	}

    public void GameOver()
    {
        isFadingOut = true;
    }
	
	void Update () 
    {
        if (isFadingOut)
        {
            // GameOver fades each track to silence within half a second.
            music.volume = Mathf.Max(0, music.volume - Time.deltaTime * 2.0f);
            music2.volume = Mathf.Max(0, music2.volume - Time.deltaTime * 2.0f);
            music3.volume = Mathf.Max(0, music3.volume - Time.deltaTime * 2.0f);
            return;
        }
        if (board.Deaths > 0)
        {
            // Each extra track fades in over four seconds, the second after the first death and
            // the third after the second.
            music2.volume = Mathf.Min(1, music2.volume + (Time.deltaTime / 4.0f));
        }
        if (board.Deaths > 1)
        {
            music3.volume = Mathf.Min(1, music3.volume + (Time.deltaTime / 4.0f));
        }
    }

    void FixedUpdate()
    {
         progress += Time.deltaTime;
         if (isTurnGap)
         {
             // Gap time
             if (progress > turnGap / 2)
             {
                // The flag limits GapHalf to once per gap; it is cleared when the next turn ends.
                if (!isTurnGapHalf)
                {
                    isTurnGapHalf = true;
                    if (countdown <= 1)
                    {
                        GapHalf();
                    }
                }
             }
             if (progress > turnGap)
             {
                 isTurnGap = false;
                 // Subtracting rather than zeroing carries any overshoot into the next phase.
                 progress -= turnGap;
                 if (countdown <= 1)
                 {
                     GapEnded();
                 }
             }
         }
         else
         {
             if (progress > turnTimer)
             {
                 isTurnGap = true;
                 isTurnGapHalf = false;
                 progress -= turnTimer;
                 if (countdown <= 1)
                 {
                    TurnEnded();
                 }
                 else
                 {
                     CountdownTurnEnded();
                 }
                 // Trace: the turn ends at countdown 8 down to 2 are countdown turns and leave
                 // labels 7 to 1. The turn end at 1 is the first real TurnEnded and shows GO!, and
                 // later ones hide the label. Gap events begin with the gap right after the label
                 // reads 1.
                 countdown--;
                 if (countdown > 0)
                 {
                    countdownLabel.text = countdown.ToString();
                 }
                 else if (countdown == 0)
                 {
                     countdownLabel.text = "GO!";
                     screenShake.Shake(0.50f);
                     var playerManager = GetComponent<PlayerManager>();
                     // Disabling PlayerManager stops further joins once play begins.
                     playerManager.enabled = false;
                     board.PlayerCount = playerManager.PlayerCount;
                 }
                 else
                 {
                    countdownLabel.gameObject.SetActive(false);
                 }
             }
         }
    }

    private void CountdownTurnEnded()
    {
        board.CountdownTurnEnded();
    }

    private void TurnEnded()
    {
        board.TurnEnded();
    }

    private void GapHalf()
    {
        board.GapHalf();
    }
    private void GapEnded()
    {
        board.GapEnded();
    }
}
