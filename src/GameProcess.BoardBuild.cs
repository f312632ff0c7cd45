/*
 * Lays out the game board and its starting candies, and animates the rows and columns that shift.
 * SetBoardPosition places the board camera from its orthographic size for each orientation, and
 * CalculatedFirstPoint stores the local point where GenerateCandy puts new candies. Pooled candies
 * are built inactive under _GarbaseRoot and listed in ccms. RandomCandyCheck then fills
 * RandomCandySeed with one type per flat cell index, moving each pooled candy it uses to _Temp and
 * destroying those at the end. GetAdjacentJellys links each block to up to eight neighbours, and
 * StickManager records a stick between two blocks that GenerateStick then positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GameProcess : MonoBehaviour
{

    /// <summary>
    /// Orientations other than Portrait and LandscapeLeft change nothing, so the last placement
    /// stays in effect.
    /// </summary>
    void SetBoardPosition()
    {
        if (OrientationDetector.instance.currentOrientation == ScreenOrientation.Portrait)
        {
            // compute board width in world unit
            var boardWidth = ccms.ObjectBaseScale * ccms.TotalRowCount * this.gameBoard.transform.localScale.x;
            // compute camera frustum height in world unit
            var camFrustumHeight = boardCam.orthographicSize * 2f;

            // In portrait the camera shifts by half the spare frustum height minus 1.5. With
            // orthographic size 5 (height 10) and a board width of 8, boardCamDiffY is (10 - 8) /
            // 2 - 1.5 = -0.5. The width is computed from TotalRowCount, not the column count.
            this.boardCamDiffX = 0;
            this.boardCamDiffY =
                (camFrustumHeight - boardWidth) / 2
                - 1.5f;

            boardCam.transform.localPosition = new Vector3(0f, this.boardCamDiffY, -10f);
        }
        else if (OrientationDetector.instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            // In landscape the board returns to its parent's origin with its z kept, and the
            // camera moves half a unit left instead of down.
            this.boardCamDiffX = -0.5f;
            this.boardCamDiffY = 0;
            this.gameBoard.transform.localPosition = new Vector3(0f, 0f, this.gameBoard.transform.localPosition.z);
            boardCam.transform.localPosition = new Vector3(boardCamDiffX, 0f, -10f);
        }
    }

    /// <summary>
    /// The argument is not used; SetBoardPosition reads the orientation again from
    /// OrientationDetector.
    /// </summary>
    void OnOrientationChanged(ScreenOrientation currentOrientation)
    {
        this.SetBoardPosition();
    }

    private void resetZ(GameObject candy)
    {
        candy.transform.localPosition = new Vector3(candy.transform.localPosition.x,
                                                    candy.transform.localPosition.y, 0);
    }

    /// <summary>
    /// Places a stick halfway between its two blocks at z -6. When the x gap is larger, the stick
    /// stays unrotated, gets direction 1 and sits at the first block's y. Otherwise it is turned 90
    /// degrees, gets direction 0 and sits at the first block's x. Equal gaps, including two blocks
    /// at the same spot, count as vertical.
    /// </summary>
    private void GenerateStick(StickManager sm)
    {
        GameObject Stick = sm._Stick;

        float deltaX = sm._FirstBlock._Block.position.x - sm._SecondBlock._Block.position.x;
        float deltaY = sm._FirstBlock._Block.position.y - sm._SecondBlock._Block.position.y;

        if (Mathf.Abs(deltaX) > Mathf.Abs(deltaY))
        {

            //Horizental
            sm.setDirection(1);

            float Left = 0;
            // Both branches reach the midpoint. First at x 1 and second at x 2 gives deltaX -1, so
            // Left = 1 + 0.5 = 1.5; with the blocks the other way round, deltaX is 1 and the sum
            // starts from the second block, again giving 1.5.
            if (deltaX < 0)
            {
                Left = sm._FirstBlock._Block.position.x + Mathf.Abs(deltaX) / 2;
            }
            else
            {
                Left = sm._SecondBlock._Block.position.x + Mathf.Abs(deltaX) / 2;
            }

            Stick.transform.position = new Vector3(Left, sm._FirstBlock._Block.position.y, -6);
        }
        else
        {
            //Vertical
            sm.setDirection(0);
            float Down = 0;

            Stick.transform.localEulerAngles = new Vector3(0, 0, 90);

            // Same midpoint rule on y: the half gap is added to whichever block has the smaller y.
            if (deltaY < 0)
            {
                Down = sm._FirstBlock._Block.position.y + Mathf.Abs(deltaY) / 2;
            }
            else
            {
                Down = sm._SecondBlock._Block.position.y + Mathf.Abs(deltaY) / 2;
            }

            Stick.transform.position = new Vector3(sm._FirstBlock._Block.position.x, Down, -6);
        }
    }

    /// <summary>
    /// Creates one pooled candy of CandyType for _StaticList. The Candy parameter only holds the
    /// new instance locally and is not returned. With no parent yet, setting local z to -5 sets
    /// world z, and the later parent assignment keeps the world position. The candy starts inactive
    /// with tag "0", and its name "Candy_" plus the type is what the pool lookups read back.
    /// </summary>
    private void GenerateStaticCandy(GameObject Candy, int CandyType, Vector3 CandyBaseScale, Vector3 StockCandyPosition)
    {

        Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_" + CandyType.ToString()));
        iTween.Init(Candy);
        Candy.transform.position = StockCandyPosition;
        Candy.transform.localPosition = new Vector3(Candy.transform.localPosition.x,
                                                   Candy.transform.localPosition.y, -5);
        Candy.name = "Candy_" + CandyType.ToString();
        Candy.transform.localScale = CandyBaseScale;

        Candy.transform.parent = _GarbaseRoot;
        Candy.SetActive(false);
        Candy.tag = "0";

        ccms._StaticList.Add(Candy);
    }

    /// <summary>
    /// Built the same way as GenerateStaticCandy, but the candy joins _GarbageList, the pool that
    /// isAvailableInGarbaseRoot and AssignCandyAtBlockIndex draw from.
    /// </summary>
    private void GenerateGarbaseCandy(GameObject Candy, int CandyType, Vector3 CandyBaseScale, Vector3 StockCandyPosition)
    {

        Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_" + CandyType.ToString()));
        iTween.Init(Candy);
        Candy.transform.position = StockCandyPosition;
        Candy.transform.localPosition = new Vector3(Candy.transform.localPosition.x,
                                                   Candy.transform.localPosition.y, -5);
        Candy.name = "Candy_" + CandyType.ToString();
        Candy.transform.localScale = CandyBaseScale;

        Candy.transform.parent = _GarbaseRoot;
        Candy.SetActive(false);
        Candy.tag = "0";

        ccms._GarbageList.Add(Candy);
    }
    
    /// <summary>
    /// Creates an active candy under _CandyRoot at the point stored by CalculatedFirstPoint, so
    /// that method must run first. Unlike the pooled builders, it returns the instance.
    /// </summary>
    private GameObject GenerateCandy(GameObject Candy, int CandyType, Vector3 CandyBaseScale, bool isWired = false)
    {

        Candy = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Candy_" + CandyType.ToString()));
        iTween.Init(Candy);
        // The parent is set before the local position, so the coordinates are relative to
        // _CandyRoot.
        Candy.transform.parent = _CandyRoot;
        Candy.transform.localPosition = new Vector3(ObjectMovePosition_X,
                                                   ObjectMovePosition_Y, 0);
        Candy.name = "Candy_" + CandyType.ToString();
        Candy.transform.localScale = CandyBaseScale;
        Candy.tag = "0";

        return Candy;
    }

    /// <summary>
    /// Computes the first cell's centre. The horizontal span is 0.67 of the frustum height and the
    /// vertical span is the full height, each centred on the board. With orthographic size 5,
    /// ObjectBaseScale 0.7 and a 9 by 9 board, boardHeight is 6.7 and the gap is (6.7 - 6.3) / 2 =
    /// 0.2, so X = -3.35 + 0.2 + 0.35 = -2.8. The down gap is (10 - 6.3) / 2 = 1.85, so Y = 5 -
    /// 1.85 - 0.35 = 2.8.
    /// </summary>
    public void CalculatedFirstPoint(int _TotalColumnCount, int _TotalRowCount)
    {

        float getGapPosition = 0;
        float getBoardDownPosition = 0;

        var camFrustumHeight = boardCam.orthographicSize * 2f;
        var boardHeight = camFrustumHeight * .67f;

        //Point X Calculated
        getGapPosition = (boardHeight - ccms.ObjectBaseScale * _TotalColumnCount) / 2;
        ObjectMovePosition_X = -(boardHeight / 2) + getGapPosition + (ccms.ObjectBaseScale / 2);


        //Point Y Calculated
        getBoardDownPosition = (camFrustumHeight - ccms.ObjectBaseScale * _TotalRowCount) / 2;
        ObjectMovePosition_Y = camFrustumHeight / 2 - getBoardDownPosition - (ccms.ObjectBaseScale / 2);
    }

    /// <summary>
    /// Takes one pooled candy of type no. The first child of _GarbaseRoot whose first seven
    /// characters equal "Candy_" plus no is removed from _GarbageList and moved under _Temp, and
    /// the method returns true. Moving it out means repeated calls take different candies. Only
    /// seven characters are compared, so no is matched as a single character, and a child name
    /// shorter than seven characters makes Substring throw.
    /// </summary>
    private bool isAvailableInGarbaseRoot(string no)
    {
        bool isAvailable = false;
        for (int i = 0; i < _GarbaseRoot.childCount; i++)
        {
            if (_GarbaseRoot.GetChild(i).name.Substring(0, 7).Equals("Candy_" + no))
            {
                ccms._GarbageList.Remove(_GarbaseRoot.GetChild(i).gameObject);
                _GarbaseRoot.GetChild(i).parent = _Temp;
                isAvailable = true;
                // Stopping right after the reparent matters, because that child has left
                // _GarbaseRoot and the indexes after it have shifted.
                break;
            }
        }

        return isAvailable;
    }

    /// <summary>
    /// Builds RandomCandySeed with one candy type per flat cell index. Indexes listed in candy1 to
    /// candy7 are fixed to types 1 to 7, and every sameCandy index gets a single type drawn once
    /// from ColorComb. Both branches of each if store the same value, so the availability call only
    /// moves one pooled candy of that type to _Temp when one exists. The remaining cells go to
    /// AssignCandyAtBlockIndex only after all fixed cells are set, so its look-ahead tests see
    /// them; cells not yet filled still hold 0.
    /// </summary>
    private void RandomCandyCheck() {
        this.RandomCandySeed = new int[this.ccms.TotalColumnCount * this.ccms.TotalRowCount];

        foreach (int i in candy1)
        {
            if (this.isAvailableInGarbaseRoot("1"))
                this.RandomCandySeed[i] = 1;
            else
                this.RandomCandySeed[i] = 1;
        }

        foreach (int i in candy2)
        {
            if (this.isAvailableInGarbaseRoot("2"))
                this.RandomCandySeed[i] = 2;
            else
                this.RandomCandySeed[i] = 2;
        }

        foreach (int i in candy3)
        {
            if (this.isAvailableInGarbaseRoot("3"))
                this.RandomCandySeed[i] = 3;
            else
                this.RandomCandySeed[i] = 3;
        }

        foreach (int i in candy4)
        {
            if (this.isAvailableInGarbaseRoot("4"))
                this.RandomCandySeed[i] = 4;
            else
                this.RandomCandySeed[i] = 4;
        }

        foreach (int i in candy5)
        {
            if (this.isAvailableInGarbaseRoot("5"))
                this.RandomCandySeed[i] = 5;
            else
                this.RandomCandySeed[i] = 5;
        }

        foreach (int i in candy6)
        {
            if (this.isAvailableInGarbaseRoot("6"))
                this.RandomCandySeed[i] = 6;
            else
                this.RandomCandySeed[i] = 6;
        }

        foreach (int i in candy7)
        {
            if (this.isAvailableInGarbaseRoot("7"))
                this.RandomCandySeed[i] = 7;
            else
                this.RandomCandySeed[i] = 7;
        }

        // With int bounds, Random.Range excludes the upper bound, so any entry of ColorComb can be
        // drawn; an empty ColorComb throws on the index.
        int rc = this.ColorComb[UnityEngine.Random.Range(0, this.ColorComb.Count)];
        foreach (int i in sameCandy)
        {
            if (this.isAvailableInGarbaseRoot("" + rc))
                this.RandomCandySeed[i] = rc;
            else
                this.RandomCandySeed[i] = rc;
        }

        for (int i = 0; i < this.ccms.TotalColumnCount * this.ccms.TotalRowCount; i++)
        {
            if (!candy1.Contains(i) &&
                !candy2.Contains(i) &&
                !candy3.Contains(i) &&
                !candy4.Contains(i) &&
                !candy5.Contains(i) &&
                !candy6.Contains(i) &&
                !candy7.Contains(i) &&
                !sameCandy.Contains(i))
            {
                this.AssignCandyAtBlockIndex(i);
            }
        }

        // Unity defers Destroy to the end of the frame, so iterating _Temp while destroying does
        // not skip children, and every pooled candy taken during this method is removed.
        foreach (Transform candy in _Temp)
        {
            GameObject.Destroy(candy.gameObject);
        }
    }

    /// <summary>
    /// Chooses a type for cell i by moving the index field through _GarbageList and reading the
    /// type from that candy's name. index and continueLoop are fields, so the position carries over
    /// between cells and recursive calls. While continueLoop is set, a type that makes three in a
    /// row is rejected and the method recurses with the next candy. An accepted type must also have
    /// a pooled candy left. When index wraps to 0, continueLoop turns false and that type is kept
    /// unchecked, which ends the recursion.
    /// </summary>
    private void AssignCandyAtBlockIndex(int i)
    {
        if (index < this.ccms._GarbageList.Count - 1)
        {
            index++;
            continueLoop = true;
        }
        else
        {
            index = 0;
            continueLoop = false;
        }

        // Substring(6, 1) reads the single character after "Candy_", so types must be single
        // digits.
        int sgc = int.Parse(this.ccms._GarbageList[index].name.Substring(6, 1));
        this.RandomCandySeed[i] = sgc;

        // The six tests cover two cells to the left, two above, two to the right, two below, and i
        // sitting between two equal horizontal or vertical neighbours. With 9 columns and i = 20
        // they compare 18 and 19, 2 and 11, 21 and 22, 29 and 38, 19 and 21, and 11 and 29.
        if (this.continueLoop)
        {
            /*check bounday*/
            if ((i > 1 && this.RandomCandySeed[i] == this.RandomCandySeed[i - 1] && this.RandomCandySeed[i] == this.RandomCandySeed[i - 2]) ||
                (i >= this.ccms.TotalColumnCount * 2 && this.RandomCandySeed[i] == this.RandomCandySeed[i - this.ccms.TotalColumnCount] && this.RandomCandySeed[i] == this.RandomCandySeed[i - this.ccms.TotalColumnCount * 2]) ||
                (i < this.ccms.TotalRowCount * this.ccms.TotalColumnCount - 2 && this.RandomCandySeed[i] == this.RandomCandySeed[i + 1] && this.RandomCandySeed[i] == this.RandomCandySeed[i + 2]) ||
                (i <= this.ccms.TotalRowCount * this.ccms.TotalColumnCount - 1 - this.ccms.TotalColumnCount * 2 && this.RandomCandySeed[i] == this.RandomCandySeed[i + this.ccms.TotalColumnCount] && this.RandomCandySeed[i] == this.RandomCandySeed[i + this.ccms.TotalColumnCount * 2]) ||
                (i > 0 && this.RandomCandySeed[i] == this.RandomCandySeed[i - 1] && i < this.ccms.TotalRowCount * this.ccms.TotalColumnCount - 1 && this.RandomCandySeed[i] == this.RandomCandySeed[i + 1]) ||
                (i >= this.ccms.TotalColumnCount && this.RandomCandySeed[i] == this.RandomCandySeed[i - this.ccms.TotalColumnCount] && i <= this.ccms.TotalRowCount * this.ccms.TotalColumnCount - 1 - this.ccms.TotalColumnCount && this.RandomCandySeed[i] == this.RandomCandySeed[i + this.ccms.TotalColumnCount]))
            {
                this.AssignCandyAtBlockIndex(i);
            }
            else
            {
                // A successful take removes that candy from _GarbageList, so the list shrinks
                // while index keeps advancing through it.
                if (this.isAvailableInGarbaseRoot(sgc + ""))
                    this.RandomCandySeed[i] = sgc;
                else
                    this.AssignCandyAtBlockIndex(i);
            }
        }
    }

    /// <summary>
    /// Replays the highlight sweep for each moving row and then each moving column, one at a time.
    /// It restarts itself while either list is non-empty, so it keeps going until both lists are
    /// cleared or its coroutines are stopped. Directions are looked up with IndexOf, so a repeated
    /// id always uses the direction of its first entry.
    /// </summary>
    IEnumerator movingRowAnimation()
    {
        if (ccms.swipeRowId.Count > 0)
        {
            foreach (int row in ccms.swipeRowId)
            {
                int direction = ccms.swipeRowDirection[ccms.swipeRowId.IndexOf(row)];
                yield return StartCoroutine(this.animateThisRow(direction, row));
            }
        }

        if (ccms.swipeColId.Count > 0)
        {
            foreach (int col in ccms.swipeColId)
            {
                int direction = ccms.swipeColDirection[ccms.swipeColId.IndexOf(col)];
                yield return StartCoroutine(this.animateThisCol(direction, col));
            }
        }

        if (ccms.swipeRowId.Count > 0 || ccms.swipeColId.Count > 0)
        {
            StartCoroutine(movingRowAnimation());
        }
    }

    /// <summary>
    /// Sweeps a glow along one row at 0.1 seconds per cell: the cell ahead shows petGlow1, the
    /// current cell petGlow2, and the cell just passed goes back to pet. Direction 0 runs from the
    /// last column to column 0 and only touches BgBox children turned 270 degrees; any other
    /// direction runs from column 0 and only touches those at 90. Blocks with _BlockType 0 or 1 are
    /// skipped. Angles are rounded first, so 269.99 counts as 270. A 9-column row takes up to 0.1 +
    /// 0.9 + 0.1 + 0.1 + 1.0 = 2.2 seconds.
    /// </summary>
    IEnumerator animateThisRow(int direction, int row)
    {
        float nextTime = 0.1f;
        float newTurnTime = 1.0f;

        if (direction == 0)
        {
            BlockManager bFirst = ccms._BlockList[row][ccms.TotalColumnCount - 1];
            if (bFirst._BlockType != 1 && bFirst._BlockType != 0)
            {
                GameObject bgBox = bFirst._Block.FindChild("BgBox(Clone)").gameObject;
                if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 270)
                {
                    bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow1");
                }
            }

            yield return new WaitForSeconds(nextTime);

            // Going this way, bBefore is the cell the glow has just left (col + 1) and bAfter is
            // the one it reaches next (col - 1).
            for (int col = ccms.TotalColumnCount - 1; col >= 0; col--)
            {
                BlockManager b = ccms._BlockList[row][col];

                BlockManager bBefore = null;
                BlockManager bAfter = null;

                if ((col - 1) >= 0)
                {
                    bAfter = ccms._BlockList[row][col - 1];
                }
                if ((col + 1) < ccms.TotalColumnCount)
                {
                    bBefore = ccms._BlockList[row][col + 1];
                }

                if (bBefore != null && bBefore._BlockType != 1 && bBefore._BlockType != 0)
                {
                    GameObject bgBox = bBefore._Block.FindChild("BgBox(Clone)").gameObject;
                    if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 270)
                    {
                        bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
                    }
                }

                if (b._BlockType != 1 && b._BlockType != 0)
                {

                    GameObject bgBox = b._Block.FindChild("BgBox(Clone)").gameObject;
                    if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 270)
                    {
                        bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow2");
                    }
                }

                if (bAfter != null && bAfter._BlockType != 1 && bAfter._BlockType != 0)
                {
                    GameObject bgBox = bAfter._Block.FindChild("BgBox(Clone)").gameObject;
                    if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 270)
                    {
                        bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow1");
                    }
                }

                yield return new WaitForSeconds(nextTime);
            }

            // The end cell is lit and reset separately, because the loop leaves it at petGlow2
            // with no later step to turn it back.
            BlockManager bLast = ccms._BlockList[row][0];
            if (bLast._BlockType != 1 && bLast._BlockType != 0)
            {
                GameObject bgBox = bLast._Block.FindChild("BgBox(Clone)").gameObject;
                if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 270)
                {
                    bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow2");
                }

                yield return new WaitForSeconds(nextTime);

                if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 270)
                {
                    bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
                }
            }

            yield return new WaitForSeconds(nextTime);
        }
        else
        {
            BlockManager bFirst = ccms._BlockList[row][0];
            if (bFirst._BlockType != 1 && bFirst._BlockType != 0)
            {
                GameObject bgBox = bFirst._Block.FindChild("BgBox(Clone)").gameObject;
                if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 90)
                {
                    bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow1");
                }

            }

            yield return new WaitForSeconds(nextTime);

            // Going this way the roles flip: bBefore is col - 1 and bAfter is col + 1.
            for (int col = 0; col < ccms.TotalColumnCount; col++)
            {
                BlockManager b = ccms._BlockList[row][col];

                BlockManager bBefore = null;
                BlockManager bAfter = null;

                if ((col + 1) < ccms.TotalColumnCount)
                {
                    bAfter = ccms._BlockList[row][col + 1];
                }
                if ((col - 1) >= 0)
                {
                    bBefore = ccms._BlockList[row][col - 1];
                }

                if (bBefore != null && bBefore._BlockType != 1 && bBefore._BlockType != 0)
                {
                    GameObject bgBox = bBefore._Block.FindChild("BgBox(Clone)").gameObject;
                    if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 90)
                    {
                        bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
                    }
                }

                if (b._BlockType != 1 && b._BlockType != 0)
                {

                    GameObject bgBox = b._Block.FindChild("BgBox(Clone)").gameObject;
                    if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 90)
                    {
                        bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow2");
                    }
                }

                if (bAfter != null && bAfter._BlockType != 1 && bAfter._BlockType != 0)
                {
                    GameObject bgBox = bAfter._Block.FindChild("BgBox(Clone)").gameObject;
                    if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 90)
                    {
                        bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow1");
                    }
                }

                yield return new WaitForSeconds(nextTime);
            }

            BlockManager bLast = ccms._BlockList[row][ccms.TotalColumnCount - 1];
            if (bLast._BlockType != 1 && bLast._BlockType != 0)
            {
                GameObject bgBox = bLast._Block.FindChild("BgBox(Clone)").gameObject;
                if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 90)
                {
                    bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow2");
                }

                yield return new WaitForSeconds(nextTime);

                if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 90)
                {
                    bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
                }
            }

            yield return new WaitForSeconds(nextTime);
        }

        // The one-second pause separates consecutive sweeps when movingRowAnimation chains them.
        yield return new WaitForSeconds(newTurnTime);
    }

    /// <summary>
    /// Column version of animateThisRow. Direction 0 runs from the highest row index to row 0 on
    /// BgBox children turned 180 degrees; any other direction runs from row 0 upward on those at 0
    /// degrees.
    /// </summary>
    IEnumerator animateThisCol(int direction, int col)
    {
        float nextTime = 0.1f;
        float newTurnTime = 1.0f;
        if (direction == 0)
        {
            BlockManager bFirst = ccms._BlockList[ccms.TotalRowCount - 1][col];
            if (bFirst._BlockType != 1 && bFirst._BlockType != 0)
            {
                GameObject bgBox = bFirst._Block.FindChild("BgBox(Clone)").gameObject;
                if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 180)
                {
                    bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow1");
                }
            }

            yield return new WaitForSeconds(nextTime);

            for (int row = ccms.TotalRowCount - 1; row >= 0; row--)
            {
                BlockManager b = ccms._BlockList[row][col];

                BlockManager bBefore = null;
                BlockManager bAfter = null;

                if ((row - 1) >= 0)
                {
                    bAfter = ccms._BlockList[row - 1][col];
                }
                if ((row + 1) < ccms.TotalRowCount)
                {
                    bBefore = ccms._BlockList[row + 1][col];
                }

                if (bBefore != null && bBefore._BlockType != 1 && bBefore._BlockType != 0)
                {
                    GameObject bgBox = bBefore._Block.FindChild("BgBox(Clone)").gameObject;
                    if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 180)
                    {
                        bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
                    }

                }

                if (b._BlockType != 1 && b._BlockType != 0)
                {
                    GameObject bgBox = b._Block.FindChild("BgBox(Clone)").gameObject;
                    if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 180)
                    {
                        bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow2");
                    }
                }

                if (bAfter != null && bAfter._BlockType != 1 && bAfter._BlockType != 0)
                {
                    GameObject bgBox = bAfter._Block.FindChild("BgBox(Clone)").gameObject;
                    if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 180)
                    {
                        bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow1");
                    }
                }

                yield return new WaitForSeconds(nextTime);
            }

            BlockManager bLast = ccms._BlockList[0][col];
            if (bLast._BlockType != 1 && bLast._BlockType != 0)
            {
                GameObject bgBox = bLast._Block.FindChild("BgBox(Clone)").gameObject;
                if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 180)
                {
                    bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow2");
                }

                yield return new WaitForSeconds(nextTime);
                if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 180)
                {
                    bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
                }
            }

            yield return new WaitForSeconds(nextTime);
        }
        else
        {
            BlockManager bFirst = ccms._BlockList[0][col];
            if (bFirst._BlockType != 1 && bFirst._BlockType != 0)
            {
                GameObject bgBox = bFirst._Block.FindChild("BgBox(Clone)").gameObject;
                if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 0)
                {
                    bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow1");
                }
            }

            yield return new WaitForSeconds(nextTime);

            for (int row = 0; row < ccms.TotalRowCount; row++)
            {
                BlockManager b = ccms._BlockList[row][col];

                BlockManager bBefore = null;
                BlockManager bAfter = null;

                if ((row + 1) < ccms.TotalRowCount)
                {
                    bAfter = ccms._BlockList[row + 1][col];
                }
                if ((row - 1) >= 0)
                {
                    bBefore = ccms._BlockList[row - 1][col];
                }

                if (bBefore != null && bBefore._BlockType != 1 && bBefore._BlockType != 0)
                {
                    GameObject bgBox = bBefore._Block.FindChild("BgBox(Clone)").gameObject;
                    if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 0)
                    {
                        bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
                    }
                }

                if (b._BlockType != 1 && b._BlockType != 0)
                {

                    GameObject bgBox = b._Block.FindChild("BgBox(Clone)").gameObject;
                    if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 0)
                    {
                        bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow2");
                    }
                }

                if (bAfter != null && bAfter._BlockType != 1 && bAfter._BlockType != 0)
                {
                    GameObject bgBox = bAfter._Block.FindChild("BgBox(Clone)").gameObject;
                    if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 0)
                    {
                        bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow1");
                    }
                }

                yield return new WaitForSeconds(nextTime);
            }

            BlockManager bLast = ccms._BlockList[ccms.TotalRowCount - 1][col];
            if (bLast._BlockType != 1 && bLast._BlockType != 0)
            {
                GameObject bgBox = bLast._Block.FindChild("BgBox(Clone)").gameObject;
                if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 0)
                {
                    bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("petGlow2");
                }

                yield return new WaitForSeconds(nextTime);

                if ((int)Math.Round(bgBox.transform.localEulerAngles.z) == 0)
                {
                    bgBox.GetComponent<tk2dSprite>().spriteId = bgBox.GetComponent<tk2dSprite>().GetSpriteIdByName("pet");
                }
            }

            yield return new WaitForSeconds(nextTime);
        }


        yield return new WaitForSeconds(newTurnTime);
    }

    /// <summary>
    /// Links each block to its neighbours, where down means row + 1 and right means column + 1.
    /// Diagonals are written to fields directly, while the four straight neighbours go through the
    /// init methods. x == Mathf.Clamp(x, 0, max) holds only when x is in 0..max, so an out-of-range
    /// neighbour stays unset: at row 0, row - 1 is -1, clamps to 0, and the upper links are
    /// skipped.
    /// </summary>
    private void GetAdjacentJellys()
    {
        foreach (List<BlockManager> brow in ccms._BlockList)
        {
            foreach (BlockManager b in brow)
            {
                if (b._RowID + 1 == Mathf.Clamp(b._RowID + 1, 0, ccms.TotalRowCount - 1))
                {
                    if (b._ColumnID - 1 == Mathf.Clamp(b._ColumnID - 1, 0, ccms.TotalColumnCount - 1)) b._LeftDownAdjacentBlock = ccms._BlockList[b._RowID + 1][b._ColumnID - 1];
                    if (b._ColumnID + 1 == Mathf.Clamp(b._ColumnID + 1, 0, ccms.TotalColumnCount - 1)) b._RightDownAdjacentBlock = ccms._BlockList[b._RowID + 1][b._ColumnID + 1];
                }

                if (b._RowID - 1 == Mathf.Clamp(b._RowID - 1, 0, ccms.TotalRowCount - 1))
                {
                    if (b._ColumnID - 1 == Mathf.Clamp(b._ColumnID - 1, 0, ccms.TotalColumnCount - 1)) b._LeftUpperAdjacentBlock = ccms._BlockList[b._RowID - 1][b._ColumnID - 1];
                    if (b._ColumnID + 1 == Mathf.Clamp(b._ColumnID + 1, 0, ccms.TotalColumnCount - 1)) b._RightUpperAdjacentBlock = ccms._BlockList[b._RowID - 1][b._ColumnID + 1];
                }

                // Column 0 can only have a right neighbour and the last column only a left one. On
                // a one-column board, column 0 takes this branch and column 1 fails the bound, so
                // no side links are made.
                if (b._ColumnID == 0)
                {
                    if (b._ColumnID + 1 == Mathf.Clamp(b._ColumnID + 1, 0, ccms.TotalColumnCount - 1)) b.initRightAdjacentBlock(ccms._BlockList[b._RowID][b._ColumnID + 1]);
                }
                else
                {
                    if (b._ColumnID == ccms.TotalColumnCount - 1)
                    {
                        if (b._ColumnID - 1 == Mathf.Clamp(b._ColumnID - 1, 0, ccms.TotalColumnCount - 1)) b.initLeftAdjacentBlock(ccms._BlockList[b._RowID][b._ColumnID - 1]);
                    }
                    else
                    {
                        if (b._ColumnID - 1 == Mathf.Clamp(b._ColumnID - 1, 0, ccms.TotalColumnCount - 1)) b.initLeftAdjacentBlock(ccms._BlockList[b._RowID][b._ColumnID - 1]);
                        if (b._ColumnID + 1 == Mathf.Clamp(b._ColumnID + 1, 0, ccms.TotalColumnCount - 1)) b.initRightAdjacentBlock(ccms._BlockList[b._RowID][b._ColumnID + 1]);
                    }
                }

                if (b._RowID == 0)
                {
                    if (b._RowID + 1 == Mathf.Clamp(b._RowID + 1, 0, ccms.TotalRowCount - 1)) b.initDownAdjacentBlock(ccms._BlockList[b._RowID + 1][b._ColumnID]);
                }
                else
                {
                    if (b._RowID == ccms.TotalRowCount - 1)
                    {
                        if (b._RowID - 1 == Mathf.Clamp(b._RowID - 1, 0, ccms.TotalRowCount - 1)) b.initUpAdjacentBlock(ccms._BlockList[b._RowID - 1][b._ColumnID]);
                    }
                    else
                    {
                        if (b._RowID + 1 == Mathf.Clamp(b._RowID + 1, 0, ccms.TotalRowCount - 1)) b.initDownAdjacentBlock(ccms._BlockList[b._RowID + 1][b._ColumnID]);
                        if (b._RowID - 1 == Mathf.Clamp(b._RowID - 1, 0, ccms.TotalRowCount - 1)) b.initUpAdjacentBlock(ccms._BlockList[b._RowID - 1][b._ColumnID]);
                    }
                }
            }
        }

    }

    /// <summary>
    /// When sound is off it returns at once without waiting. PlayOneShot lets the clip overlap
    /// other sounds on this object's AudioSource, which must exist.
    /// </summary>
    IEnumerator PlayClip(AudioClip CurrentClip, float Delay)
    {
        if (GameController.instance.isSoundEnabled)
        {
            yield return new WaitForSeconds(Delay);
            this.GetComponent<AudioSource>().PlayOneShot(CurrentClip);
        }
    }

}


/// <summary>
/// Records a stick joining two blocks. The constructor creates the Stick prefab under itsParents
/// and switches its sprite to stickBreakable when breakable is set. Position and rotation are left
/// to GenerateStick, and breakCount defaults to 1.
/// </summary>
public class StickManager
{
    public GameObject 		_Stick;
    public BlockManager 	_FirstBlock;
    public BlockManager 	_SecondBlock;
    public bool 			_Breakable;
    public int				_BreakCount;
    /// <summary>
    /// 1 for a horizontal stick and 0 for a vertical one, as GenerateStick sets it; it reads 0
    /// until that runs.
    /// </summary>
    public int				_Direction;
    
    public StickManager( BlockManager firstBlock, BlockManager secondBlock, bool breakable, Transform itsParents, int  breakCount=1)
    {
        
        _Stick =(GameObject)GameObject.Instantiate(Resources.Load("Prefabs/GamePlay/Stick"));
        
        if(breakable)
        {
            _Stick.GetComponent<tk2dSprite>().SetSprite("stickBreakable");
        }
        
        // Setting the parent keeps the prefab's world position, which GenerateStick later
        // replaces.
        _Stick.transform.parent = itsParents;

        _FirstBlock 	= firstBlock;
        _SecondBlock	= secondBlock;
        _Breakable		= breakable;
        _BreakCount		= breakCount;
    }
    
    public void setDirection(int direction)
    {
        _Direction = direction;

    }
}
