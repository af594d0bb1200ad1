/*
 * Drives a character across a hex grid, heading for an exit hex while the player locks hexes. Each
 * frame Update finds the character's hex through the HereDog flag and checks the end states: all
 * exit hexes locked, standing on an exit, or every neighbour locked. FindPath is started from
 * outside. It builds straight-line candidate paths with CreateNewPath into the shared Paths list,
 * and after 0.3 s TryTurn picks the shortest one ending on an exit and sets TurnPos, which
 * FixedUpdate eases toward. LockAll and GridController.LockSteps gate all of this, and
 * TimerToReload shows the end panel one second after a result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class SimplePathFindingAI : MonoBehaviour {

    //making list
    List<List<Hex>> Paths = new List<List<Hex>>();
    /// <summary>
    /// Path chosen by TryTurn; it refers to a list held in Paths, so clearing it also empties that
    /// entry.
    /// </summary>
    List<Hex> tempList;

    //ссылки на другие скрипты
    public GridController gridController;
    public GridGenerator gridGenerator;
    public GameController gameContr;

    //текущий и пройденный объекты
    public Hex CurHex;
    public Hex lastHex;

    //позиции не пройденного объекта
    Vector3 TurnPos = Vector3.zero;

    //блокировки

    public bool LockAll = false;

    //соревнования
    bool isTurn;
    /// <summary>
    /// Set in TimerToReload when the current hex has a MoveOutObj; from then on FixedUpdate calls
    /// TurnOut every fixed step.
    /// </summary>
    bool isWin;
    /// <summary>
    /// Makes the facing, sound and animation in TurnOut happen only on its first call.
    /// </summary>
    bool isWinAndStartedTurnOut;
    public GameObject lookAtObj;
    bool isLose;

    public AudioSource asource;
    AudioClip stepClip;
    AudioClip winClip;
    AudioClip loseClip;

    /// <summary>
    /// FindPath does nothing while this is true.
    /// </summary>
    public bool DoubleStep = false;

    /// <summary>
    /// Needs active objects named GlobalScripts and LevelDataStatic; GameObject.Find returns null
    /// otherwise and the component lookups then throw. Clips are loaded by name from a Resources
    /// Audio folder.
    /// </summary>
    void Awake()
    {
        gridController = GameObject.Find("GlobalScripts").gameObject.GetComponent<GridController>();
        gridGenerator = GameObject.Find("GlobalScripts").gameObject.GetComponent<GridGenerator>();
        gameContr = GameObject.Find("GlobalScripts").gameObject.GetComponent<GameController>();
        stepClip = Resources.Load<AudioClip>("Audio/StepClip");
        winClip = Resources.Load<AudioClip>("Audio/WinSound");
        loseClip = Resources.Load<AudioClip>("Audio/LoseSound");
        asource = GameObject.Find("LevelDataStatic").GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        if (isTurn)
        {
            // Lerp covers a fixed fraction of the remaining gap each step: at a 0.02 s fixed step
            // the factor is 0.1, so a 1 unit gap shrinks to 0.9, then 0.81, and the step ends once
            // it is within 0.1.
            if (Vector3.Distance(transform.position, TurnPos) > 0.1f)
            {
                TurnTo(TurnPos);
            }
            else
            {
                isTurn = false;
            }
        }

        if (isWin)
        {
            TurnOut(lookAtObj);
        }
    }

    void Start()
    {
        StartCoroutine(TimerToStart());
    }

    IEnumerator TimerToStart()
    {
        // Blocks both the character and player steps for one second after the scene starts.
        LockAll = true;
        gridController.LockSteps = true;
        yield return new WaitForSeconds(1f);
        gridController.LockSteps = false;
        LockAll = false;
    }

    void Update()
    {
        // The first hex flagged HereDog becomes CurHex; if none is flagged, CurHex keeps its
        // previous value.
        for (int i = 0; i < gridController.AllHexes.Count; i++)
        {
            if(gridController.AllHexes[i].HereDog)
            {
                CurHex = gridController.AllHexes[i];
                break;
            }
        }

        int exitHexLockedCounter = 0;

        foreach(Hex h in gridController.Hexes)
        {
            if(h.isExit && h.isLocked)
            {
                exitHexLockedCounter++;
            }
        }

        // The player wins when the count of locked exit hexes equals GridWidthHeight*4-2, for
        // example 18 when it is 5. The count walks Hexes while the search above walks AllHexes.
        if(exitHexLockedCounter == (gridGenerator.GridWidthHeight * 4)-2 && !LockAll)
        {
            Debug.Log("u win");
            asource.PlayOneShot(winClip);
            // Animator takes precedence over the legacy Animation component; with neither, no
            // animation plays.
            if(GetComponent<Animator>() != null)
            {
                GetComponent<Animator>().Play("Death");
            }
            else if(GetComponent<Animation>() != null)
            {
                GetComponent<Animation>().Play("Death");
            }

            LockAll = true;
            StartCoroutine(TimerToReload());
            return;
        }


        if (CurHex)
        {
            // Standing on an exit is a loss for the player; isLose selects the failed text in
            // TimerToReload.
            if(CurHex.isExit && !LockAll)
            {
                Debug.Log("u lose");
                isLose = true;
                LockAll = true;
                StartCoroutine(TimerToReload());
                return;
            }

            int lockedCounter = 0;
            for (int i = 0; i < CurHex.MyFriendsHexes.Count; i++)
            {
                if (CurHex.MyFriendsHexes[i].isLocked)
                {
                    lockedCounter++;
                }
            }

            // With no neighbours at all the counter is 0 and 0 >= 0, so this also counts as a win.
            if (lockedCounter >= CurHex.MyFriendsHexes.Count && !LockAll)
            {
                Debug.Log("u win");
                asource.PlayOneShot(winClip);
                if(GetComponent<Animator>() != null)
                {
                    GetComponent<Animator>().Play("Death");
                } 
                else if (GetComponent<Animation>() != null)
                {
                    GetComponent<Animation>().Play("Death");
                }

                LockAll = true;               
                StartCoroutine(TimerToReload());
                return;
            }
        }
    }

    //функция возвращения нового хекса
    Hex GetNewHex(Hex _curHex, int dir)
    {
        // Returns null when _curHex is null instead of calling GetNextHex.
        Hex a = null;
        if (_curHex)
        {
            a = _curHex.GetNextHex(dir);
        }
        return a;
    }

    /// <summary>
    /// Rebuilds Paths around CurHex and, if any exist, schedules TryTurn; if none exist the player
    /// wins. Each neighbour whose MatrixID differs from CurHex's by one of the listed offsets
    /// starts straight walks in fixed directions.
    /// </summary>
    public void FindPath()
    {
        if (DoubleStep == false)
        {

            // Falls back to scanning Hexes when Update has not set CurHex yet.
            if(CurHex == null && gridController.Hexes.Count > 0)
            {
                for (int i = 0; i < gridController.Hexes.Count; i++)
                {
                    if (gridController.Hexes[i].HereDog)
                    {
                        CurHex = gridController.Hexes[i];
                        break;
                    }
                }
            }

            //если не заблокирован
            if (!LockAll && CurHex && !gridController.LockSteps)
            {
                // Clearing tempList empties whichever old path it still refers to before all old
                // paths are dropped.
                Paths.Clear();
                if (tempList != null)
                {
                    tempList.Clear();
                }

                //ищем пути
                for (int i = 0; i < CurHex.MyFriendsHexes.Count; i++)
                {
                    // One neighbour can start more than one walk. A neighbour at MatrixID-11
                    // starts directions 1 and 4 here and direction 1 again below, so Paths can
                    // hold the same walk twice; TryTurn keeps the first of equal length.
                    if (CurHex.MyFriendsHexes[i].MatrixID == CurHex.MatrixID - 10 || CurHex.MyFriendsHexes[i].MatrixID == CurHex.MatrixID - 11)
                    {
                        CreateNewPath(1, CurHex);
                        CreateNewPath(4, CurHex);
                    }
                }

                for (int i = 0; i < CurHex.MyFriendsHexes.Count; i++)
                {
                    if (CurHex.MyFriendsHexes[i].MatrixID == CurHex.MatrixID + 1)
                    {
                        CreateNewPath(6, CurHex);
                    }
                }

                for (int i = 0; i < CurHex.MyFriendsHexes.Count; i++)
                {
                    if (CurHex.MyFriendsHexes[i].MatrixID == CurHex.MatrixID + 10 || CurHex.MyFriendsHexes[i].MatrixID == CurHex.MatrixID + 11)
                    {
                        CreateNewPath(2, CurHex);
                        CreateNewPath(5, CurHex);
                    }
                }

                for (int i = 0; i < CurHex.MyFriendsHexes.Count; i++)
                {
                    if (CurHex.MyFriendsHexes[i].MatrixID == CurHex.MatrixID - 1)
                    {
                        CreateNewPath(3, CurHex);
                    }
                }

                for (int i = 0; i < CurHex.MyFriendsHexes.Count; i++)
                {
                    if (CurHex.MyFriendsHexes[i].MatrixID == CurHex.MatrixID - 9)
                    {
                        CreateNewPath(4, CurHex);
                    }
                }
                for (int i = 0; i < CurHex.MyFriendsHexes.Count; i++)
                {
                    if (CurHex.MyFriendsHexes[i].MatrixID == CurHex.MatrixID + 9)
                    {
                        CreateNewPath(5, CurHex);
                    }
                }

                for (int i = 0; i < CurHex.MyFriendsHexes.Count; i++)
                {
                    if (CurHex.MyFriendsHexes[i].MatrixID == CurHex.MatrixID - 11)
                    {
                        CreateNewPath(1, CurHex);
                    }
                }
                for (int i = 0; i < CurHex.MyFriendsHexes.Count; i++)
                {
                    if (CurHex.MyFriendsHexes[i].MatrixID == CurHex.MatrixID + 11)
                    {
                        CreateNewPath(2, CurHex);
                    }
                }

                //если путь есть, то запускаем поворот
                if (Paths.Count > 0)
                {
                    // The choice of path is delayed 0.3 s by TimerToStartTurn.
                    StartCoroutine(TimerToStartTurn());
                }
                //иначе - выигрыш
                else if(!LockAll)
                {
                    Debug.Log("u win");
                    asource.PlayOneShot(winClip);

                    if(GetComponent<Animator>() != null)
                    {
                        GetComponent<Animator>().Play("Death");
                    }
                    else if(GetComponent<Animation>() != null)
                    {
                        GetComponent<Animation>().Play("Death");
                    }

                    LockAll = true;
                    StartCoroutine(TimerToReload());
                }
            }
        }
    } //поиск путей

    //генератор путей
    void CreateNewPath(int direction, Hex startFindPos)
    {
        // Walks from startFindPos in one direction through GetNewHex, adding each next hex. The
        // walk stops when the next hex is null, already in the walk, or an exit, and only a walk
        // ending on an exit goes into Paths. The outer loop caps the walk at Hexes.Count hexes.
        List<Hex> tempPathList = new List<Hex>();
        Hex curTestHex = startFindPos;

        for (int i = 0; i < gridController.Hexes.Count; i++)
        {
            Hex tempHex = null;
            for (int j = 0; j < curTestHex.MyFriendsHexes.Count; j++)
            {
                tempHex = GetNewHex(curTestHex, direction);
                if (tempHex == null)
                {
                    break;
                }
                else if (!tempPathList.Contains(tempHex))
                {
                    break;
                }
            }

            if (tempHex == null)
            {
                break;
            }
            else if (tempPathList.Contains(tempHex))
            {
                break;
            }
            else
            {
                tempPathList.Add(tempHex);
                curTestHex = tempHex;
                if (tempHex.isExit)
                {
                    // The list is added by reference; TryTurn later clears it through tempList.
                    Paths.Add(tempPathList);
                    return;
                }
            }

        }

        if (Paths.Contains(tempPathList))
        {
            Paths.Remove(tempPathList);
        }
        tempPathList.Clear();
        tempPathList = null;
    }

    //начало движения
    void TurnTo(Vector3 position)
    {
        Vector3 newPos = new Vector3(position.x, position.y, position.z);
        // Called from FixedUpdate, where Time.deltaTime gives the fixed step, so the easing rate
        // follows the physics step.
        transform.position = Vector3.Lerp(transform.position, newPos, Time.deltaTime * 5);
    } 

    /// <summary>
    /// Picks the shortest path ending on an exit and steps to its first hex, or rebuilds the paths
    /// when that step cannot be taken.
    /// </summary>
    void TryTurn()
    {
        // Strict less-than keeps the first path of the shortest length: with lengths 3, 2, 2 the
        // one at index 1 wins. Paths of 1000 hexes or more are never chosen.
        int minPahtCount = 1000;
        for (int i = 0; i < Paths.Count; i++)
        {
            if (Paths[i].Count < minPahtCount)
            {
                for (int j = 0; j < Paths[i].Count; j++)
                {
                    if (Paths[i][j] != null)
                    {
                        if (Paths[i][Paths[i].Count - 1].isExit)
                        {
                            tempList = Paths[i];
                            minPahtCount = tempList.Count;
                        }
                    }
                }
            }
        }

        if (tempList != null)
        {
            if (tempList.Count > 0)
            {
                //если отсутствует новый, то перестраем пути
                if (CurHex == tempList[0])
                {
                    if (Paths.Count > 0)
                    {
                        Paths.Clear();
                    }                  
                    LockAll = false;
                    FindPath();
                    LockAll = true;
                    return;
                } 
                //если новый хекс не заблокирован
                else if (!tempList[0].isLocked)
                {
                    lastHex = CurHex;
                    TurnPos = tempList[0].transform.position;
                    MoveEffects(tempList[0].gameObject);
                    isTurn = true;
                    // This also empties the chosen list inside Paths.
                    tempList.Clear();
                    tempList = null;
                }
                else
                {
                    // The first hex is locked, so paths are rebuilt from scratch, which can
                    // schedule another TryTurn.
                    tempList.Clear();
                    tempList = null;
                    LockAll = false;
                    FindPath();
                }
            }
            else
            {
                tempList.Clear();
                tempList = null;
                LockAll = false;
                FindPath();
                LockAll = true;
            }          
        }
        else
        {
            // No path ending on an exit was chosen, so paths are rebuilt; if that finds none,
            // FindPath declares the win.
            if(Paths.Count>0)
            {
                Paths.Clear();
            }           
            LockAll = false;
            FindPath();

            if (tempList != null)
            {
                tempList.Clear();
                tempList = null;
            }
        }
    }

    IEnumerator TimerToStartTurn()
    {
        // Records the hex occupied before the 0.3 s pause.
        lastHex = CurHex;
        yield return new WaitForSeconds(0.3f);
        TryTurn();

    }

    IEnumerator TimerToReload()
    {
        // After one second, reports the result to GameController and shows either the failed text
        // with the next-level button hidden or the complete text with it shown.
        yield return new WaitForSeconds(1f);

        // isWin is passed to Init and also starts TurnOut through FixedUpdate.
        if(CurHex && CurHex.MoveOutObj)
        {
            isWin = true;
        }

        GameController.Instance.Init(isWin);


        Transform endText = GameController.Instance.LevelEndPanel.transform.Find("BG");

        if(isLose)
        {
            endText.transform.Find("LevelFailedText").GetComponent<Image>().enabled = true;
            GameController.Instance._nextLvlBtn.gameObject.SetActive(false);
        }
        else
        {
            endText.transform.Find("LevelCompleteText").GetComponent<Image>().enabled = true;
            GameController.Instance._nextLvlBtn.gameObject.SetActive(true);
        }

        GameController.Instance.LevelEnd = true;
    }

    void TurnOut(GameObject go)
    {
        // The first call faces lookAtObj, plays loseClip and starts Walk; every call then eases
        // toward the current hex's MoveOutObj.
        if(!isWinAndStartedTurnOut)
        {
            if (go != null)
            {
                Vector3 lookAt = new Vector3(go.transform.position.x, transform.position.y, go.transform.position.z);
                transform.LookAt(lookAt);
            }

            asource.PlayOneShot(loseClip);

            if(GetComponent<Animator>() != null)
            {
                GetComponent<Animator>().Play("Walk");
            }
            else if(GetComponent<Animation>() != null)
            {
                GetComponent<Animation>().Play("Walk");
            }

            isWinAndStartedTurnOut = true;
        }

        if(CurHex.MoveOutObj != null)
        {
            transform.position = Vector3.Lerp(transform.position, CurHex.MoveOutObj.transform.position, Time.deltaTime * 5);
        }
    } //positions

    void MoveEffects(GameObject go)
    {
        // Counts the step and faces the target hex at the character's own height so it turns
        // without tilting, then starts Walk and plays the step sound.
        GameController.Instance.HeroStepCount++;
        Vector3 lookAt = new Vector3(go.transform.position.x, transform.position.y, go.transform.position.z);
        transform.LookAt(lookAt);

        if(GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().Play("Walk");
        }
        else if(GetComponent<Animation>() != null)
        {
            GetComponent<Animation>().Play("Walk");
        }
        asource.PlayOneShot(stepClip);
    }

    void StopAnim(string s)
    {
    }

    void OnDisable()
    {
        // Locks steps and empties the shared grid lists, so anything reading GridController
        // afterwards sees no hexes from this level.
        gridController.LockSteps = true;
        gridController.Hexes.Clear();
        gridController.AllHexes.Clear();
        LockAll = true;
        CurHex = null;
        Paths.Clear();
        lastHex = null;
    }
}
