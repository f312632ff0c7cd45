/*
 * Finds moves the player could make on the grid in ccms._BlockList and highlights one as a hint;
 * it also maps swipes and tags to blocks and collects square groups of cells.
 * CreatePossibilityList builds a table of six-number offset patterns, and CreateMatchProbability
 * records which patterns fit on the board at each block. FindNextMovable reads both to fill ranked
 * lists of MatchMaker candidates. Hinting is a loop of coroutines started by name:
 * indicateMoveCall and StopPossibleMoves wait hintTime and call FindNextMovable(true), which runs
 * showMatch, which after five seconds calls StopPossibleMoves again. When no candidate exists, the
 * board is shuffled through ccms.ShuffleBoard; StartHint and StopHint restart or end the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public partial class GameProcess : MonoBehaviour
{
    //To get Block at Swipe position on screen
    BlockManager GetSwipeDirection(Vector2 MoveDifference, BlockManager SwipestartBlock)
    {
        // A null start block returns null without touching TouchSwipeDirection.
        if (SwipestartBlock != null)
        {
            int shift = 0;
            int newIndex = 0;
            // The larger axis of the drag decides; when |x| equals |y| the swipe counts as
            // horizontal. TouchSwipeDirection is set to 1 for vertical or 2 for horizontal before
            // the bounds test, so it changes even when null is returned.
            if (Mathf.Abs(MoveDifference.y) > Mathf.Abs(MoveDifference.x))
            {
                ccms.TouchSwipeDirection = 1;
                shift = ((MoveDifference.y > 0) ? +1 : -1);
                newIndex = SwipestartBlock._RowID + shift;
                // Clamp leaves the index unchanged only when it lies in 0..TotalRowCount-1, so the
                // equality works as a bounds check and a swipe off the edge returns null.
                if (newIndex == Mathf.Clamp(newIndex, 0, ccms.TotalRowCount - 1))
                    return ccms._BlockList[newIndex][SwipestartBlock._ColumnID];
                else
                    return null;
            }
            else
            {
                ccms.TouchSwipeDirection = 2;
                // Here the sign is inverted, so positive x steps to column -1. Example: a block in
                // column 0 dragged by (40, 10) gives shift -1 and newIndex -1, which clamps to 0,
                // so null is returned.
                shift = ((MoveDifference.x > 0) ? -1 : +1);
                newIndex = SwipestartBlock._ColumnID + shift;
                if (newIndex == Mathf.Clamp(newIndex, 0, ccms.TotalColumnCount - 1))
                    return ccms._BlockList[SwipestartBlock._RowID][newIndex];
                else
                    return null;
            }
        }
        return null;
    }

    //Get Block by Block index name
    BlockManager GetBlockByIndex(string BlockTag)
    {
        // Tags are read as a flat index, row * TotalColumnCount + column. An Untagged object has
        // no block, and any other non-numeric tag makes int.Parse throw.
        if (BlockTag.Equals("Untagged"))
            return null;
        int BlockOrder = int.Parse(BlockTag);

        // Example with 9 columns: tag "20" gives row 20 / 9 = 2 and column 20 % 9 = 2. For a
        // non-negative tag the column test always holds, so only the row is limited. A row at or
        // past TotalRowCount falls back to the block at [0][0].
        if ((BlockOrder / ccms.TotalColumnCount) < ccms.TotalRowCount && (BlockOrder % ccms.TotalColumnCount) < ccms.TotalColumnCount)
            return ccms._BlockList[BlockOrder / ccms.TotalColumnCount][BlockOrder % ccms.TotalColumnCount];
        return ccms._BlockList[0][0];
    }

    /// <summary>
    /// CreatePossibilityList must run first, because CreateMatchProbability walks the
    /// MatchPossibility table that it fills. Both append without clearing, so a second call would
    /// add every table entry and every per-block move index again.
    /// </summary>
    void initPossibleMoveChecker()
    {
        CreatePossibilityList();
        CreateMatchProbability();
    }

    /// <summary>
    /// Clears the current hint by stopping the name-started hint coroutines, halting the highlight
    /// animations and restoring CandyBaseScale on each candy of possibleMovee. With animCompleted
    /// true, it then schedules the next search. StopHint passes false, so the cycle ends here.
    /// </summary>
    IEnumerator StopPossibleMoves(bool animCompleted)
    {
        StopCoroutine("indicateMoveCall");
        StopCoroutine("FindNextMovable");
        StopCoroutine("showMatch");
        if (possibleMovee != null)//Stop all the highlight animation by setting the default candy scale
        {
            if (possibleMovee.CurrentBlock != null && possibleMovee.CurrentBlock._Candy != null)
            {
                possibleMovee.CurrentBlock._Candy.GetComponent<Animation>().Stop();
                possibleMovee.CurrentBlock._Candy.transform.localScale = CandyBaseScale;
            }
            if (possibleMovee.SwapingBlock != null && possibleMovee.SwapingBlock._Candy != null)
            {
                possibleMovee.SwapingBlock._Candy.GetComponent<Animation>().Stop();
                possibleMovee.SwapingBlock._Candy.transform.localScale = CandyBaseScale;
            }
            // Power candidates are built with a null third argument, which is why the matching
            // list is checked for null before it is walked.
            if (possibleMovee.MatchingBlocks != null && possibleMovee.MatchingBlocks.Count > 0)
            {
                foreach (BlockManager bl in possibleMovee.MatchingBlocks)
                {
                    if (bl._Candy != null)
                    {
                        bl._Candy.GetComponent<Animation>().Stop();
                        bl._Candy.transform.localScale = CandyBaseScale;
                    }
                }
            }
        }
        if (animCompleted && !ccms.gameOver && !ccms.gameComplete)//Restart the timer, if animation is completed and the game is not gameover or complete
        {
            yield return new WaitForSeconds(hintTime);
            // The swipe and game state are tested again after the wait, because they can change
            // during hintTime.
            if (ccms.canBeSwiped() && !ccms.gameOver && !ccms.gameComplete)
                yield return StartCoroutine("FindNextMovable", true);
        }
    }

    /// <summary>
    /// Each MatchPossibility entry holds three row/column offset pairs from a block: first match
    /// cell, second match cell, then the cell to swap with. Example: for a block at (r, c), entry 0
    /// {-1,-1,1,-1,0,-1} gives match cells (r-1, c-1) and (r+1, c-1) and swap cell (r, c-1), so
    /// moving the block one column left puts it between them. An entry's position in this list is
    /// the move index that every table below uses.
    /// </summary>
    void CreatePossibilityList()
    {
        //vertical Matches
        MatchPossibility.Add(new List<int> { -1, -1, 1, -1, 0, -1 });
        MatchPossibility.Add(new List<int> { -1, 1, 1, 1, 0, 1 });
        MatchPossibility.Add(new List<int> { -1, -1, -1, 1, -1, 0 });
        MatchPossibility.Add(new List<int> { 1, -1, 1, 1, 1, 0 });
        MatchPossibility.Add(new List<int> { -1, -2, -1, -1, -1, 0 });
        MatchPossibility.Add(new List<int> { -1, 1, -1, 2, -1, 0 });
        MatchPossibility.Add(new List<int> { 1, -2, 1, -1, 1, 0 });
        MatchPossibility.Add(new List<int> { 1, 1, 1, 2, 1, 0 });
        MatchPossibility.Add(new List<int> { -2, -1, -1, -1, 0, -1 });
        MatchPossibility.Add(new List<int> { -2, 1, -1, 1, 0, 1 });
        MatchPossibility.Add(new List<int> { 1, -1, 2, -1, 0, -1 });
        MatchPossibility.Add(new List<int> { 1, 1, 2, 1, 0, 1 });

        //Horizontal matches
        MatchPossibility.Add(new List<int> { 0, -3, 0, -2, 0, -1 });
        // Entries 12 to 15 place both match cells two and three steps away along one axis, with
        // the swap cell one step along that same axis.
        MatchPossibility.Add(new List<int> { 0, 2, 0, 3, 0, 1 });
        MatchPossibility.Add(new List<int> { -3, 0, -2, 0, -1, 0 });
        MatchPossibility.Add(new List<int> { 2, 0, 3, 0, 1, 0 });

        // Possibilities of 2 Match for Butterfly
        ButterflyMatchProbalilityIndexes.Add(new List<int> { 0, 8, 10 });
        // Each row lists move indices that one block must all have, and all of them share a swap
        // cell. Example: indices 0, 8 and 10 all swap with (r, c-1), and their match cells
        // together cover rows r-2, r-1, r+1 and r+2 of column c-1.
        ButterflyMatchProbalilityIndexes.Add(new List<int> { 1, 9, 11 });
        ButterflyMatchProbalilityIndexes.Add(new List<int> { 2, 4, 5 });
        ButterflyMatchProbalilityIndexes.Add(new List<int> { 3, 6, 7 });

        //Possibilities of 2 Match for Bomb
        BombMatchProbalilityIndexes.Add(new List<int> { 0, 12 });
        // Each pair joins a move from entries 0 to 11 with one from 12 to 15 that has the same
        // swap cell. Example: 0 and 12 both swap with (r, c-1); one lines the block up with (r-1,
        // c-1) and (r+1, c-1), and the other with (r, c-3) and (r, c-2), so a single swap
        // completes lines on both axes.
        BombMatchProbalilityIndexes.Add(new List<int> { 8, 12 });
        BombMatchProbalilityIndexes.Add(new List<int> { 10, 12 });
        BombMatchProbalilityIndexes.Add(new List<int> { 1, 13 });
        BombMatchProbalilityIndexes.Add(new List<int> { 9, 13 });
        BombMatchProbalilityIndexes.Add(new List<int> { 11, 13 });
        BombMatchProbalilityIndexes.Add(new List<int> { 2, 14 });
        BombMatchProbalilityIndexes.Add(new List<int> { 4, 14 });
        BombMatchProbalilityIndexes.Add(new List<int> { 5, 14 });
        BombMatchProbalilityIndexes.Add(new List<int> { 3, 15 });
        BombMatchProbalilityIndexes.Add(new List<int> { 6, 15 });
        BombMatchProbalilityIndexes.Add(new List<int> { 7, 15 });

        //Stripe Match Possibilities
        StripeMatchProbabilityIndexes.Add(new List<int> { 0, 8 });
        // Each pair shares a swap cell and overlaps so that four cells end up in one line.
        // Example: 0 and 8 cover rows r-2, r-1 and r+1 of column c-1, and with the moved block
        // they fill rows r-2 to r+1.
        StripeMatchProbabilityIndexes.Add(new List<int> { 0, 10 });
        StripeMatchProbabilityIndexes.Add(new List<int> { 1, 9 });
        StripeMatchProbabilityIndexes.Add(new List<int> { 1, 11 });
        StripeMatchProbabilityIndexes.Add(new List<int> { 2, 5 });
        StripeMatchProbabilityIndexes.Add(new List<int> { 2, 4 });
        StripeMatchProbabilityIndexes.Add(new List<int> { 3, 6 });
        StripeMatchProbabilityIndexes.Add(new List<int> { 3, 7 });

        // rowList and colList end up holding 0..TotalRowCount-1 and 0..TotalColumnCount-1.
        // FindNextMovable walks them when it looks for power candies.
        for (int i = 0; i < ccms.TotalRowCount; i++)
        {
            rowList.Add(i);
        }
        for (int i = 0; i < ccms.TotalColumnCount; i++)
        {
            colList.Add(i);
        }
    }

    /// <summary>
    /// Stores in each block's _PossibleMoves the MatchPossibility indices whose two match cells lie
    /// on the board, so later scans can index ccms._BlockList without further checks. The swap
    /// offset is not tested; in every entry it lies between zero and the match offsets on each
    /// axis, so it is on the board whenever the match cells are. Example: for the block at (0, 0),
    /// entry 0 is skipped because row -1 is off the board, while entry 15 {2,0,3,0,1,0} is kept
    /// when there are at least four rows.
    /// </summary>
    void CreateMatchProbability()
    {
        for (int i = 0; i < ccms.TotalRowCount; i++)
        {
            for (int j = 0; j < ccms.TotalColumnCount; j++)
            {
                List<int> PossibleMoves = new List<int> { };
                int currMove = 0;
                foreach (List<int> match in MatchPossibility)//i-row,j- column
                {
                    if (i + match[0] == Mathf.Clamp(i + match[0], 0, ccms.TotalRowCount - 1) && j + match[1] == Mathf.Clamp(j + match[1], 0, ccms.TotalColumnCount - 1)
                        && i + match[2] == Mathf.Clamp(i + match[2], 0, ccms.TotalRowCount - 1) && j + match[3] == Mathf.Clamp(j + match[3], 0, ccms.TotalColumnCount - 1))
                    {
                        PossibleMoves.Add(currMove);
                    }
                    // currMove counts every entry, kept or not, so the stored values stay valid
                    // indices into MatchPossibility.
                    currMove++;
                }
                ccms._BlockList[i][j]._PossibleMoves.AddRange(PossibleMoves);
            }
        }
    }

    /// <summary>
    /// Picks one candidate by priority: the power list first, then the Butterfly, Bomb, Stripe and
    /// Normal lists. It chooses at random within the first non-empty list and plays CandyHightLight
    /// on that candidate's candies.
    /// </summary>
    IEnumerator showMatch()
    {
        bool havePower = false;
        if (PowerProbability.Count > 0)
        {
            havePower = true;
            // Random.Range with int arguments excludes the upper bound, so every index from 0 to
            // Count-1 can be drawn.
            possibleMovee = PowerProbability[UnityEngine.Random.Range(0, PowerProbability.Count)];
        }
        else if (ButterflyMatchProbalility.Count > 0)
        {
            possibleMovee = ButterflyMatchProbalility[UnityEngine.Random.Range(0, ButterflyMatchProbalility.Count)];
        }
        else if (BombMatchProbalility.Count > 0)
        {
            possibleMovee = BombMatchProbalility[UnityEngine.Random.Range(0, BombMatchProbalility.Count)];
        }
        else if (StripeMatchProbability.Count > 0)
        {
            possibleMovee = StripeMatchProbability[UnityEngine.Random.Range(0, StripeMatchProbability.Count)];
        }
        else if (NormalMatchProbability.Count > 0)
        {
            possibleMovee = NormalMatchProbability[UnityEngine.Random.Range(0, NormalMatchProbability.Count)];
  }
        possibleMovee.CurrentBlock._Candy.GetComponent<Animation>().Play("CandyHightLight");
        // A power candidate highlights its partner block, which is null for a lone power. The
        // other kinds of candidate highlight their matching blocks instead.
        if (havePower)
        {
            if (possibleMovee.SwapingBlock != null)
            {
                possibleMovee.SwapingBlock._Candy.GetComponent<Animation>().Play("CandyHightLight");
            }
        }
        else
        {
            foreach (BlockManager block in possibleMovee.MatchingBlocks)
            {
                block._Candy.GetComponent<Animation>().Play("CandyHightLight");
            }
        }
        // The highlight stays on for five seconds, then StopPossibleMoves(true) resets it and
        // schedules the next search.
        yield return new WaitForSeconds(5);
        yield return StartCoroutine("StopPossibleMoves", true);
    }

    /// <summary>
    /// Fills the candidate lists in stages and stops at the first stage that finds a move. The
    /// stages are: two adjacent power candies; a power tagged 4 next to a candy tagged 0 or 5 to 7;
    /// any single power not tagged 4 or 9; and finally ordinary three-in-line swaps. With
    /// heighlight true and a move found, it runs one more search without highlighting and then
    /// showMatch. With nothing found, it shuffles the board.
    /// </summary>
    IEnumerator FindNextMovable(bool heighlight)
    {
        //variable to store the probabilities.

        BlockMatchProbability.Clear();
        BlockManager CurrentBlock = null;
        BlockManager SwapingBlock = null;
        BlockManager Match1Block = null;
        BlockManager Match2Block = null;

        PowerProbability.Clear();
        ButterflyMatchProbalility.Clear();
        BombMatchProbalility.Clear();
        StripeMatchProbability.Clear();
        NormalMatchProbability.Clear();
        bool HasGotPossibleMove = false;
        //find out whether any power exisrt in the pool in the pool
        List<BlockManager> powers = new List<BlockManager>();
        foreach (var RowID in rowList)
        {
            foreach (var ColumnID in colList)
            {
                BlockManager _CurrentBlock = ccms._BlockList[RowID][ColumnID];
                // Powers are collected only from block types 42 to 47 holding a candy tagged 1 to
                // 4, 9 or 27. The tag is parsed as an int, so these candies need numeric tags.
                if (_CurrentBlock._BlockType > 41 && _CurrentBlock._BlockType < 48 && _CurrentBlock._Candy != null)
                {
                    int candyTag = int.Parse(_CurrentBlock._Candy.tag);
                    if (candyTag == Mathf.Clamp(candyTag, 1, 4) || candyTag == 9 || candyTag == 27)
                    {
                        powers.Add(_CurrentBlock);
                    }

                }
            }
        }
        // An adjacent pair counts only when ccms.groupOfStick has no entry joining the two blocks,
        // in either order. Only the first such pair is stored, because the flag breaks out of both
        // loops.
        foreach (BlockManager power1 in powers)
        {
            foreach (BlockManager power2 in powers)
            {
                var stickInBetween = false;
                foreach (StickManager sm in ccms.groupOfStick)
                {
                    if ((power1 == sm._FirstBlock && power2 == sm._SecondBlock) || (power2 == sm._FirstBlock && power1 == sm._SecondBlock))
                    {
                        stickInBetween = true;
                        break;
                    }
                }
                if (power1._AdjacentBlocks.Contains(power2) && !stickInBetween)
                {
                    PowerProbability.Add(new MatchMaker(power1, power2, null));
                    HasGotPossibleMove = true;
                    break;
                }
                if (HasGotPossibleMove)
                    break;
            }
            if (HasGotPossibleMove)
                break;
        }
        if (!HasGotPossibleMove)
        {
            foreach (BlockManager power in powers)
            {
                if (power._Candy.tag == "4")
                {
                    // The neighbour list goes through ccms.ShuffleGenericList before the scan, and
                    // the first neighbour that qualifies in the resulting order is taken.
                    ccms.ShuffleGenericList(power._AdjacentBlocks);
                    foreach (BlockManager block in power._AdjacentBlocks)
                    {
                        var stickInBetween = false;
                        foreach (StickManager sm in ccms.groupOfStick)
                        {
                            if ((power == sm._FirstBlock && block == sm._SecondBlock) || (block == sm._FirstBlock && power == sm._SecondBlock))
                            {
                                stickInBetween = true;
                                break;
                            }
                        }
                        if (block._BlockType > 41 && block._BlockType < 48 && block._Candy != null)
                        {
                            // The tag is parsed only when it is not "0", because ||
                            // short-circuits; a non-numeric tag reaching the parse throws.
                            if (block._Candy.tag == "0" ||
                                int.Parse(block._Candy.tag) == Mathf.Clamp(int.Parse(block._Candy.tag), 5, 7))
                            {
                                if (!stickInBetween)
                                {
                                    PowerProbability.Add(new MatchMaker(power, block, null));
                                    HasGotPossibleMove = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (HasGotPossibleMove)
                    break;
            }
        }
        if (!HasGotPossibleMove)
        {
            foreach (BlockManager power in powers)
            {
                // A single power not tagged 4 or 9 counts as a move on its own and is stored with
                // a null partner and a null matching list.
                if (power._Candy.tag != "4" && power._Candy.tag != "9")
                {
                    PowerProbability.Add(new MatchMaker(power, null, null));
                    HasGotPossibleMove = true;
                    break;
                }
                if (HasGotPossibleMove)
                    break;
            }
        }
        // Every block is tried against each of its stored move indices. Each passing move becomes
        // a Normal candidate, and each block's passing indices go into BlockMatchProbability for
        // ProcessMatches.
        if (!HasGotPossibleMove)
        {
            //filled the probabilities in the corresponding list.
            for (int RowIndex = 0; RowIndex < ccms.TotalRowCount; RowIndex++)
            {
                for (int ColumnIndex = 0; ColumnIndex < ccms.TotalColumnCount; ColumnIndex++)
                {
                    CurrentBlock = ccms._BlockList[RowIndex][ColumnIndex];
                    List<int> ProbabilityMatchIndex = new List<int>();
                    foreach (int matchPossiblity in CurrentBlock._PossibleMoves)
                    {
                        SwapingBlock = ccms._BlockList[CurrentBlock._RowID + MatchPossibility[matchPossiblity][4]][CurrentBlock._ColumnID + MatchPossibility[matchPossiblity][5]];
                        Match1Block = ccms._BlockList[CurrentBlock._RowID + MatchPossibility[matchPossiblity][0]][CurrentBlock._ColumnID + MatchPossibility[matchPossiblity][1]];
                        Match2Block = ccms._BlockList[CurrentBlock._RowID + MatchPossibility[matchPossiblity][2]][CurrentBlock._ColumnID + MatchPossibility[matchPossiblity][3]];
                        // The final decision below reads the list counts, not this flag, so later
                        // failed checks do not hide earlier passing moves.
                        HasGotPossibleMove = CheckMatchPossibility(CurrentBlock, SwapingBlock, Match1Block, Match2Block);
                        if (HasGotPossibleMove)
                        {
                            ProbabilityMatchIndex.Add(matchPossiblity);
                            NormalMatchProbability.Add(new MatchMaker(CurrentBlock, SwapingBlock, new List<BlockManager> { Match1Block, Match2Block }));
                        }
                    }
                    if (ProbabilityMatchIndex.Count > 0)
                        BlockMatchProbability.Add(new BlockprobabilityManager(CurrentBlock, ProbabilityMatchIndex));
                }
            }
            // ProcessMatches needs the BlockMatchProbability list just filled. It is skipped when
            // a power stage succeeded, so the Butterfly, Bomb and Stripe lists then stay empty
            // from the clears above.
            ProcessMatches();
        }
        // With heighlight false, a found move ends the call with no highlight; indicateMoveCall
        // uses this to make sure a move exists before its timed hint. With heighlight true, the
        // nested FindNextMovable(false) rebuilds every list just before showMatch picks from them.
        if (PowerProbability.Count > 0 || ButterflyMatchProbalility.Count > 0 || BombMatchProbalility.Count > 0 || StripeMatchProbability.Count > 0 || NormalMatchProbability.Count > 0)
        {
            if (heighlight)
            {
                if (ccms.canBeSwiped())
                {
                    yield return StartCoroutine("FindNextMovable", false);
                    yield return StartCoroutine("showMatch");
                }
            }
        }
        else
        {
            //code to handle if no possible move found .
            if (!ccms.gameOver && !ccms.gameComplete)
                yield return StartCoroutine(ccms.ShuffleBoard(false));
        }
    }

    /// <summary>
    /// Turns each block's passing move indices into combined candidates. For every row of the
    /// Butterfly, Bomb and Stripe index tables, a candidate is added only when the block has every
    /// index in that row. Its matching list joins those indices' match cells without duplicates.
    /// Its swap cell comes from the last index, which in every table row is the same cell for all
    /// indices.
    /// </summary>
    void ProcessMatches()
    {
        ButterflyMatchProbalility.Clear();
        BombMatchProbalility.Clear();
        StripeMatchProbability.Clear();

        //Outer Loop to run for each Matchable Blocks
        foreach (BlockprobabilityManager BlockProb in BlockMatchProbability)
        {
            //Loop for possible butterflyMatch
            foreach (List<int> MatchIndex in ButterflyMatchProbalilityIndexes)
            {
                List<BlockManager> matchBlocks = new List<BlockManager>();
                BlockManager SwapBlock = null;
                // checkOneMoreIndex stays false once any index of the row is missing from the
                // block's passing set, so only complete rows produce a candidate.
                bool checkOneMoreIndex = true;
                foreach (int index in MatchIndex)
                {
                    if (BlockProb.ProbabilityMatchIndex.Contains(index))
                    {
                        BlockManager Match1Block = ccms._BlockList[BlockProb.Block._RowID + MatchPossibility[index][0]][BlockProb.Block._ColumnID + MatchPossibility[index][1]];
                        BlockManager Match2Block = ccms._BlockList[BlockProb.Block._RowID + MatchPossibility[index][2]][BlockProb.Block._ColumnID + MatchPossibility[index][3]];
                        SwapBlock = ccms._BlockList[BlockProb.Block._RowID + MatchPossibility[index][4]][BlockProb.Block._ColumnID + MatchPossibility[index][5]];
                        // A match cell shared by two indices, such as (r-1, c-1) in both 0 and 8,
                        // is added only once.
                        if (!matchBlocks.Contains(Match1Block))
                            matchBlocks.Add(Match1Block);
                        if (!matchBlocks.Contains(Match2Block))
                            matchBlocks.Add(Match2Block);
                    }
                    else
                    {
                        checkOneMoreIndex = false;
                        matchBlocks.Clear();
                    }
                }
                if (checkOneMoreIndex)
                    ButterflyMatchProbalility.Add(new MatchMaker(BlockProb.Block, SwapBlock, matchBlocks));
            }
            //Loop for possible bombMatch
            foreach (List<int> MatchIndex in BombMatchProbalilityIndexes)
            {
                List<BlockManager> matchBlocks = new List<BlockManager>();
                BlockManager SwapBlock = null;
                bool checkOneMoreIndex = true;
                foreach (int index in MatchIndex)
                {
                    if (BlockProb.ProbabilityMatchIndex.Contains(index))
                    {
                        BlockManager Match1Block = ccms._BlockList[BlockProb.Block._RowID + MatchPossibility[index][0]][BlockProb.Block._ColumnID + MatchPossibility[index][1]];
                        BlockManager Match2Block = ccms._BlockList[BlockProb.Block._RowID + MatchPossibility[index][2]][BlockProb.Block._ColumnID + MatchPossibility[index][3]];
                        SwapBlock = ccms._BlockList[BlockProb.Block._RowID + MatchPossibility[index][4]][BlockProb.Block._ColumnID + MatchPossibility[index][5]];
                        if (!matchBlocks.Contains(Match1Block))
                            matchBlocks.Add(Match1Block);
                        if (!matchBlocks.Contains(Match2Block))
                            matchBlocks.Add(Match2Block);
                    }
                    else
                    {
                        checkOneMoreIndex = false;
                        matchBlocks.Clear();
                    }
                }
                if (checkOneMoreIndex)
                    BombMatchProbalility.Add(new MatchMaker(BlockProb.Block, SwapBlock, matchBlocks));
            }
            //Loop for possible stripeMatch
            foreach (List<int> MatchIndex in StripeMatchProbabilityIndexes)
            {
                // Example: a block whose passing indices are {0, 8} gets a Stripe candidate for
                // row {0, 8} with matching blocks (r-1, c-1), (r+1, c-1) and (r-2, c-1). Row {0,
                // 10} fails because 10 is missing.
                List<BlockManager> matchBlocks = new List<BlockManager>();
                BlockManager SwapBlock = null;
                bool checkOneMoreIndex = true;
                foreach (int index in MatchIndex)
                {
                    if (BlockProb.ProbabilityMatchIndex.Contains(index))
                    {
                        BlockManager Match1Block = ccms._BlockList[BlockProb.Block._RowID + MatchPossibility[index][0]][BlockProb.Block._ColumnID + MatchPossibility[index][1]];
                        BlockManager Match2Block = ccms._BlockList[BlockProb.Block._RowID + MatchPossibility[index][2]][BlockProb.Block._ColumnID + MatchPossibility[index][3]];
                        SwapBlock = ccms._BlockList[BlockProb.Block._RowID + MatchPossibility[index][4]][BlockProb.Block._ColumnID + MatchPossibility[index][5]];
                        if (!matchBlocks.Contains(Match1Block))
                            matchBlocks.Add(Match1Block);
                        if (!matchBlocks.Contains(Match2Block))
                            matchBlocks.Add(Match2Block);
                    }
                    else
                    {
                        checkOneMoreIndex = false;
                        matchBlocks.Clear();
                    }
                }
                if (checkOneMoreIndex)
                    StripeMatchProbability.Add(new MatchMaker(BlockProb.Block, SwapBlock, matchBlocks));
            }
        }
    }

    /// <summary>
    /// Returns true when swapping currentBlock with swapingBlock would line currentBlock's candy up
    /// with the two match blocks. All four cells need candies, and no stick may join the swapped
    /// pair. Both swapped blocks must be of type 42 to 47. The parsed tags must be in Pluto for the
    /// current block, in Mars for the swap block and in Mercury for both match blocks. The match
    /// blocks must be of type 39 to 49, 15 or 16. All three compared candy names must be equal.
    /// </summary>
    bool CheckMatchPossibility(BlockManager currentBlock, BlockManager swapingBlock, BlockManager Match1Block, BlockManager Match2Block)
    {

        var stickInBetween = false;
        foreach (StickManager sm in ccms.groupOfStick)
        {
            if ((currentBlock == sm._FirstBlock && swapingBlock == sm._SecondBlock) || (swapingBlock == sm._FirstBlock && currentBlock == sm._SecondBlock))
            {
                stickInBetween = true;
                break;
            }
        }
        // The tag lists are rebuilt on every call and are only read with Contains. Tags are parsed
        // only after the null checks earlier in the same && chain pass, so a missing candy gives
        // false instead of throwing.
        List<int> Pluto = new List<int> { 0, 1, 2, 3, 5, 6, 7, 12, 14, 17, 22, 27 };
        List<int> Mars = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 12, 13, 14, 16, 17, 19, 22, 27 };
        List<int> Mercury = new List<int> { 0, 1, 2, 3, 5, 6, 7, 12, 14, 17, 21, 22, 27 };

        //Check whether both current and next blocks and their match are valid blocks and not Stick in between
        if (currentBlock._Candy != null && swapingBlock._Candy != null && Match1Block._Candy != null && Match2Block._Candy != null &&
            (currentBlock._BlockType > 41 && currentBlock._BlockType < 48 && currentBlock._Candy != null && Pluto.Contains(int.Parse(currentBlock._Candy.tag)))
            && (swapingBlock._BlockType > 41 && swapingBlock._BlockType < 48 && swapingBlock._Candy != null && Mars.Contains(int.Parse(swapingBlock._Candy.tag))) && !stickInBetween
            && (Match1Block._Candy != null && Match2Block._Candy != null && Mercury.Contains(int.Parse(Match1Block._Candy.tag)) && Mercury.Contains(int.Parse(Match2Block._Candy.tag))))
        {
            //Check whether both match is valid block
            if (((Match1Block._BlockType > 38 && Match1Block._BlockType < 50) || (Match1Block._BlockType == 15 || Match1Block._BlockType == 16)) && ((Match2Block._BlockType > 38 && Match2Block._BlockType < 50)
                || (Match2Block._BlockType == 15 || Match2Block._BlockType == 16)))
            {
                // possible match for matches made only with the both blocks 
                if (Match1Block._Candy.name == Match2Block._Candy.name)
                {
                    // The swap block's candy name is never compared; only the moving block's candy
                    // must equal the two match candies.
                    string validCand = currentBlock._Candy.name;
                    if (Match1Block._Candy.name == validCand && Match2Block._Candy.name == validCand)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Stops the timer, search and highlight coroutines that were started by name, then starts
    /// indicateMoveCall again so the cycle begins from its first step.
    /// </summary>
    public void StartHint()
    {
        StopCoroutine("indicateMoveCall");
        StopCoroutine("FindNextMovable");
        StopCoroutine("showMatch");
        StartCoroutine("indicateMoveCall");
    }

    /// <summary>
    /// Stops any pending StopPossibleMoves, which may be waiting hintTime before searching again.
    /// It then runs StopPossibleMoves once with false, which stops the other hint coroutines itself
    /// and clears the highlight without scheduling another search.
    /// </summary>
    public void StopHint()
    {
        StopCoroutine("StopPossibleMoves");
        StartCoroutine("StopPossibleMoves", false);
    }

    /// <summary>
    /// After a zero-second wait, it runs one search without highlighting, which shuffles the board
    /// if no move exists. Then, after hintTime, it runs one search with highlighting, which enters
    /// the showMatch and StopPossibleMoves loop.
    /// </summary>
    IEnumerator indicateMoveCall()//calling possible move for continuous indication without IDLE state
    {
        //start the timer
        if (!ccms.gameOver && !ccms.gameComplete)
        {
            yield return new WaitForSeconds(0f);
            if (ccms.canBeSwiped() && !ccms.gameOver && !ccms.gameComplete)
                yield return StartCoroutine("FindNextMovable", false);
        }

        //on every "time of interval" if there are no more swap for the user the latest possible move is indicated to the user
        if (!ccms.gameOver && !ccms.gameComplete)
        {
            yield return new WaitForSeconds(hintTime);
            if (ccms.canBeSwiped() && !ccms.gameOver && !ccms.gameComplete)
                yield return StartCoroutine("FindNextMovable", true);
        }
    }

    /// <summary>
    /// Looks through BlocksInSuffle for the first block with a stored move whose two match cells
    /// and swap cell are all in the same list and whose swap is not blocked by a stick. It returns
    /// that block followed by its two match blocks, or an empty list when none qualifies. Candy
    /// names are not compared here.
    /// </summary>
    public List<BlockManager> findBlockPlace(List<BlockManager> BlocksInSuffle)
    {
        List<BlockManager> MatchBlock = new List<BlockManager>();
        foreach (BlockManager blockPool in BlocksInSuffle)
        {
            //check whether the block can make a match on other position
            BlockManager Match1 = null;
            BlockManager Match2 = null;
            BlockManager block = blockPool;
            BlockManager SwapingBlock = null;
            foreach (int matchPossibility in block._PossibleMoves)
            {
                Match1 = ccms._BlockList[block._RowID + MatchPossibility[matchPossibility][0]][block._ColumnID + MatchPossibility[matchPossibility][1]];
                Match2 = ccms._BlockList[block._RowID + MatchPossibility[matchPossibility][2]][block._ColumnID + MatchPossibility[matchPossibility][3]];
                SwapingBlock = ccms._BlockList[block._RowID + MatchPossibility[matchPossibility][4]][block._ColumnID + MatchPossibility[matchPossibility][5]];
                var stickInBetween = false;
                foreach (StickManager sm in ccms.groupOfStick)
                {
                    if ((block == sm._FirstBlock && SwapingBlock == sm._SecondBlock) || (SwapingBlock == sm._FirstBlock && block == sm._SecondBlock))
                    {
                        stickInBetween = true;
                        break;
                    }
                }
                // Breaking keeps Match1, Match2 and SwapingBlock set. Otherwise they are reset, so
                // a failed last move index leaves them null and the block is skipped below.
                if (BlocksInSuffle.Contains(Match1) && BlocksInSuffle.Contains(Match2) && BlocksInSuffle.Contains(SwapingBlock) && !stickInBetween)
                    break;
                else
                {
                    Match1 = null;
                    Match2 = null;
                    SwapingBlock = null;
                }
            }
            if (Match1 != null && Match2 != null && SwapingBlock != null)
            {
                MatchBlock.Add(block);
                MatchBlock.Add(Match1);
                MatchBlock.Add(Match2);
                // Only the first qualifying block is returned, so the result holds either zero or
                // three entries.
                break;
            }
        }
        return MatchBlock;
    }

    /// <summary>
    /// Compares only Match1's candy name with selfBlock's; Match2 is not checked. On a match it
    /// stores the three candy objects in Match1Object, Match2Object and MatchSelfObject and returns
    /// true; otherwise those fields keep their previous values.
    /// </summary>
    bool CheckThisBlockMatch(BlockManager Match1, BlockManager Match2, BlockManager selfBlock)
    {
        if (Match1._Candy.name == selfBlock._Candy.name)
        {
            Match1Object = Match1._Candy;
            Match2Object = Match2._Candy;
            MatchSelfObject = selfBlock._Candy;
            return true;
        }
        return false;
    }

    /// <summary>
    /// ReadLevel runs first, and GetAdjacentJellys runs only after the zero-second wait, so the two
    /// calls fall on different frames.
    /// </summary>
    IEnumerator initLevel()
    {
        ReadLevel();
        yield return new WaitForSeconds(0f);
        GetAdjacentJellys();
    }

    /// <summary>
    /// Collects into row list i and column list i the cells of a square whose smallest row and
    /// column are (ringggX[i], ringggY[i]). The square is 2 by 2 for shapeId 1 or 2 and 3 by 3
    /// otherwise. Example: origin (7, 7) on an 8 by 8 board with a 3 by 3 shape adds only (7, 7),
    /// because checkAndAdd drops rows and columns 8 and 9.
    /// </summary>
    void CustomRinggg(int shapeId, int i, List<List<int>> ringggBlockRowList, List<List<int>> ringggBlockColList)
    {
        if (shapeId == 1 || shapeId == 2)
        {
            for (int j = 0; j < 2; j++)
            {
                for (int k = 0; k < 2; k++)
                {
                    checkAndAdd(ringggX[i] + j, ringggY[i] + k, i, ringggBlockRowList, ringggBlockColList);
                }
            }
        }
        else
        {
            for (int j = 0; j < 3; j++)
            {
                for (int k = 0; k < 3; k++)
                {
                    checkAndAdd(ringggX[i] + j, ringggY[i] + k, i, ringggBlockRowList, ringggBlockColList);
                }
            }
        }
    }

    /// <summary>
    /// Adds the row and column only when both are below the board size. The two lists therefore
    /// grow together, and position n in each names the same cell.
    /// </summary>
    void checkAndAdd(int row, int col, int i, List<List<int>> blockRowList, List<List<int>> blockColList)
    {
        if (row < ccms.TotalRowCount && col < ccms.TotalColumnCount)
        {
            blockRowList[i].Add(row);
            blockColList[i].Add(col);
        }
    }
}
