using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One cell of the grid. MatrixID is row * 10 + column; odd rows sit half a hex to the right.
/// </summary>
public class Hex : MonoBehaviour
{
    public int MatrixID;
    /// <summary>Border hex: the hero walks off the grid from here.</summary>
    public bool isExit;
    public bool isLocked;
    /// <summary>The hero stands here; GridController moves the flag every frame.</summary>
    public bool HereDog;
    /// <summary>The up to six neighbours.</summary>
    public List<Hex> MyFriendsHexes = new List<Hex>();
    /// <summary>Exits only: a point one step outside the grid, where the hero walks off.</summary>
    public GameObject MoveOutObj;
    /// <summary>Null on most hexes.</summary>
    public Bonus Bonus;

    /// <summary>
    /// The free (not locked) neighbour in direction dir, else null: 1 up-left, 4 up-right, 3 left,
    /// 6 right, 5 down-left, 2 down-right.
    /// </summary>
    public Hex GetNextHex(int dir)
    {
        // Even row: -11 up-left, -10 up-right, +9 down-left, +10 down-right; odd rows one more.
        int shift = (MatrixID / 10) % 2;
        int id;
        switch (dir)
        {
            case 1: id = MatrixID - 11 + shift; break;
            case 4: id = MatrixID - 10 + shift; break;
            case 3: id = MatrixID - 1; break;
            case 6: id = MatrixID + 1; break;
            case 5: id = MatrixID + 9 + shift; break;
            case 2: id = MatrixID + 10 + shift; break;
            default: return null;
        }

        foreach (Hex friend in MyFriendsHexes)
        {
            if (friend.MatrixID == id)
            {
                return friend.isLocked ? null : friend;
            }
        }
        return null;
    }

    /// <summary>
    /// Locks the hex and puts a copy of the obstacle prefab on it.
    /// </summary>
    public void SetObstacle(GameObject obstaclePrefab)
    {
        isLocked = true;
        if (obstaclePrefab != null)
        {
            GameObject obstacle = Instantiate(obstaclePrefab);
            obstacle.transform.SetParent(transform, false);
            obstacle.transform.position = transform.position;
        }
    }

    void OnMouseDown()
    {
        GridController.Instance.HexClicked(this);
    }
}
