using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the player's turns on the grid: a click on a hex blocks it, hands over its bonus and then
/// gives the hero its move. Also keeps HereDog on the hex the hero stands on.
/// </summary>
public class GridController : MonoBehaviour
{
    public static GridController Instance;

    public List<Hex> AllHexes = new List<Hex>();
    public List<Hex> Hexes = new List<Hex>();

    /// <summary>Set while the hero moves; clicks are ignored then.</summary>
    public bool LockSteps;
    /// <summary>Chosen from the epic obstacle bar: the next blocked hex gets this instead of a random obstacle.</summary>
    public GameObject EpicObstacle;
    /// <summary>Set by a bonus: the next epic obstacle costs nothing.</summary>
    public bool NextFreeEpicObstacle;
    /// <summary>The pause panel.</summary>
    public GameObject UI;
    public SimplePathFindingAI player;

    /// <summary>How long a hero's move may hold the lock at most, in seconds.</summary>
    const float MaxMoveTime = 3f;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (player == null)
        {
            return;
        }

        Hex nearest = NearestHex(player.transform.position);
        foreach (Hex hex in AllHexes)
        {
            hex.HereDog = hex == nearest;
        }
    }

    /// <summary>
    /// A click on a hex (Hex.OnMouseDown). Ignored while steps are locked or the hero is locked,
    /// and on a locked hex or the hero's hex.
    /// </summary>
    public void HexClicked(Hex hex)
    {
        if (LockSteps || player == null || player.LockAll || hex.isLocked || hex.HereDog)
        {
            return;
        }

        if (EpicObstacle != null)
        {
            hex.SetObstacle(EpicObstacle);
            EpicObstacle = null;
        }
        else
        {
            hex.SetObstacle(GetComponent<GridGenerator>().RandomObstacle());
        }

        if (hex.Bonus != null)
        {
            Bonus bonus = hex.Bonus;
            hex.Bonus = null;
            GameManager.Instance.GetOneBonus(bonus);
        }

        // A double-step bonus skips the hero's turn: the player moves again.
        if (player.DoubleStep)
        {
            player.DoubleStep = false;
            return;
        }

        Hex heroHex = NearestHex(player.transform.position);
        // FindPath does nothing while LockSteps is set, so the lock comes after it.
        player.FindPath();
        LockSteps = true;
        StartCoroutine(WaitForHeroMove(heroHex));
    }

    /// <summary>
    /// Keeps LockSteps until the hero's move is over: it has stopped on another hex, or the level
    /// has ended (LockAll), or MaxMoveTime has passed.
    /// </summary>
    IEnumerator WaitForHeroMove(Hex startHex)
    {
        // The hero starts its step 0.3 s after FindPath.
        yield return new WaitForSeconds(0.3f);

        float waited = 0f;
        while (player != null && !player.LockAll && waited < MaxMoveTime)
        {
            Hex nearest = NearestHex(player.transform.position);
            if (nearest != null && nearest != startHex &&
                Vector3.Distance(player.transform.position, nearest.transform.position) <= 0.1f)
            {
                break;
            }
            waited += Time.deltaTime;
            yield return null;
        }

        LockSteps = false;
    }

    Hex NearestHex(Vector3 position)
    {
        Hex nearest = null;
        float best = float.MaxValue;
        foreach (Hex hex in AllHexes)
        {
            float distance = Vector3.Distance(position, hex.transform.position);
            if (distance < best)
            {
                best = distance;
                nearest = hex;
            }
        }
        return nearest;
    }
}
