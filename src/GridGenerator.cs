using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the level's hex grid when enabled by ChooseLevelDataManager's Play: GridWidthHeight rows
/// of GridWidthHeight + 1 hexes in the x/z plane, the hero on the middle hex, the level's
/// obstacles and one bonus.
/// </summary>
public class GridGenerator : MonoBehaviour
{
    public GameObject HexagonPrefab;
    public List<GameObject> ObstaclePrefabs = new List<GameObject>();
    /// <summary>Rows; columns are one more. MatrixID keeps two digits, so at most 9.</summary>
    public int GridWidthHeight = 9;

    /// <summary>Distance between neighbouring hex centres.</summary>
    const float Spacing = 2f;

    private Hex[,] _grid;

    void Start()
    {
        GridController gridController = GetComponent<GridController>();
        int rows = GridWidthHeight;
        int columns = GridWidthHeight + 1;
        float rowStep = Spacing * 0.866f;

        GameObject gridObj = new GameObject("Grid");
        _grid = new Hex[rows, columns];

        for (int row = 0; row < rows; row++)
        {
            for (int column = 0; column < columns; column++)
            {
                // Odd rows sit half a hex to the right; row 0 is the top (largest z).
                Vector3 pos = new Vector3((column - (columns - 1) / 2f) * Spacing + (row % 2) * Spacing / 2f,
                    0f, ((rows - 1) / 2f - row) * rowStep);

                GameObject obj = Instantiate(HexagonPrefab);
                obj.transform.SetParent(gridObj.transform, false);
                obj.transform.position = pos;

                Hex hex = obj.GetComponent<Hex>();
                if (hex == null)
                {
                    hex = obj.AddComponent<Hex>();
                }
                hex.MatrixID = row * 10 + column;
                hex.MyFriendsHexes = new List<Hex>();
                obj.name = "Hex" + hex.MatrixID;

                bool top = row == 0, bottom = row == rows - 1, left = column == 0, right = column == columns - 1;
                hex.isExit = top || bottom || left || right;
                if (hex.isExit)
                {
                    Vector3 outward = new Vector3(left ? -1f : (right ? 1f : 0f), 0f, top ? 1f : (bottom ? -1f : 0f));
                    hex.MoveOutObj = new GameObject("MoveOut");
                    hex.MoveOutObj.transform.SetParent(obj.transform, false);
                    hex.MoveOutObj.transform.position = pos + outward * (Spacing / Vector3.Distance(Vector3.zero, outward));
                }

                _grid[row, column] = hex;
                gridController.AllHexes.Add(hex);
                gridController.Hexes.Add(hex);
            }
        }

        for (int row = 0; row < rows; row++)
        {
            for (int column = 0; column < columns; column++)
            {
                Hex hex = _grid[row, column];
                int shift = row % 2;
                Link(hex, row - 1, column - 1 + shift); // up-left
                Link(hex, row - 1, column + shift);     // up-right
                Link(hex, row, column - 1);             // left
                Link(hex, row, column + 1);             // right
                Link(hex, row + 1, column - 1 + shift); // down-left
                Link(hex, row + 1, column + shift);     // down-right
            }
        }

        // The hero starts on the middle hex.
        Hex heroHex = _grid[GridWidthHeight / 2, (GridWidthHeight + 1) / 2];
        heroHex.HereDog = true;
        if (gridController.player != null)
        {
            gridController.player.transform.position = heroHex.transform.position;
        }

        List<Hex> free = new List<Hex>(gridController.AllHexes);
        free.Remove(heroHex);

        Level level = GameController.Instance.CurrentLevel;
        int obstacles = level != null ? level.obstaclesCount : 0;
        for (int i = 0; i < obstacles && free.Count > 0; i++)
        {
            Hex hex = free[Random.Range(0, free.Count)];
            free.Remove(hex);
            hex.SetObstacle(RandomObstacle());
        }

        if (free.Count > 0)
        {
            free[Random.Range(0, free.Count)].Bonus = new Bonus((Enums.BonusType)Random.Range(1, 5));
        }
    }

    /// <summary>
    /// A random element of ObstaclePrefabs, or null when there is none.
    /// </summary>
    public GameObject RandomObstacle()
    {
        if (ObstaclePrefabs == null || ObstaclePrefabs.Count == 0)
        {
            return null;
        }
        return ObstaclePrefabs[Random.Range(0, ObstaclePrefabs.Count)];
    }

    void Link(Hex hex, int row, int column)
    {
        if (row >= 0 && row < _grid.GetLength(0) && column >= 0 && column < _grid.GetLength(1))
        {
            hex.MyFriendsHexes.Add(_grid[row, column]);
        }
    }
}
