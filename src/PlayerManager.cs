/*
 * Lets up to four controllers join before play starts: pressing A on a controller that is not yet
 * in spawns a fighter bound to it. The running count chooses the fighter's corner and, through
 * Player.Start, its facing. The second join switches the Timer on, and the Timer's countdown later
 * disables this component.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour 
{
    [SerializeField]
    private Player playerPrefab;
    [SerializeField]
    private Board board;
    private bool isPlayer1Playing;
    private bool isPlayer2Playing;
    private bool isPlayer3Playing;
    private bool isPlayer4Playing;
    private int playerCount;

    public int PlayerCount
    {
        get { return playerCount; }
    }

    void Update()
    {
        if (!isPlayer1Playing && Input.GetButton("A_1"))
        {
            AddPlayer(1);
            playerCount = playerCount + 1;
            isPlayer1Playing = true;
        }
        if (!isPlayer2Playing && Input.GetButton("A_2"))
        {
            AddPlayer(2);
            playerCount = playerCount + 1;
            isPlayer2Playing = true;
        }
        if (!isPlayer3Playing && Input.GetButton("A_3"))
        {
            AddPlayer(3);
            playerCount = playerCount + 1;
            isPlayer3Playing = true;
        }
        if (!isPlayer4Playing && Input.GetButton("A_4"))
        {
            AddPlayer(4);
            playerCount = playerCount + 1;
            isPlayer4Playing = true;
        }
    }

    private void AddPlayer(int number)
    {
        int x = 1, y = 1;
        // Uses the count before it is incremented: 0 gives (1, 1), 1 gives (Width - 2, Height -
        // 2), 2 gives (1, Height - 2) and 3 gives (Width - 2, 1), so the four players fill the
        // corners inset by one cell.
        switch (playerCount)
        {
            case 1:
                x = board.Width - 2;
                y = board.Height - 2;
                break;
            case 2:
                x = 1;
                y = board.Height - 2;
                break;
            case 3:
                x = board.Width - 2;
                y = 1;
                break;
        }
        GameObject player = Instantiate(playerPrefab.gameObject);
        Player playerComponent = player.GetComponent<Player>();
        playerComponent.X = x;
        playerComponent.Y = y;
        playerComponent.board = GetComponent<Board>();
        playerComponent.controllerIndex = number;
        // A count of 1 here means the second player is joining.
        if (playerCount == 1)
        {
            GetComponent<Timer>().enabled = true;
        }
    }
}
