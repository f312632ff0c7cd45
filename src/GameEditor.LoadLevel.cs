/*
 * Reads one level definition as XML and turns it into editor state and on-screen objects.
 * LoadLevel chooses where the document comes from, then reads the objectives, boss, princess,
 * ring, order, ingredient, spawner, swipe, star and mode settings into the partial class's fields.
 * Next it builds the block grid and the candy grid. Both the "FromTop" spawner list and the candy
 * tags set local flags, and those flags decide which further elements must be read. It finishes by
 * resetting the shared BlockPosition_X/Y cursor and storing the grid size in CurrentAddedRow and
 * CurrentAddedColumn.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;
public partial class GameEditor : MonoBehaviour {
    private void LoadLevel()
    {
        // ClearGrid runs before any XML is read. The loops further down then add fresh Block_ and
        // Candy_ objects under BlockContainer and CandyContainer.
        ClearGrid();
        // These two objects are the palettes. Each has children named "Z_NN" with a "Sprite"
        // child, and the grid loops copy their tk2dSprite spriteId onto the new cells.
        GameObject BlockCell = GameObject.Find("scrollForBlocks/Objects");
        GameObject CandyCell = GameObject.Find("scrollForCandy/Objects");

        XDocument xDoc = new XDocument();
        // There are three sources. With localPath, the per-level file in persistentDataPath is
        // used, or the bundled DefaultLevel if that file is absent. A user of "Res" reads the
        // bundled Level-N resource. Any other user loads from the remote testing path built from
        // the user name and level number.
        if (localPath) {
            if (File.Exists((Application.persistentDataPath + "/Level-" + Constants.LevelNo + ".xml").ToString())) {
                xDoc = XDocument.Load((Application.persistentDataPath + "/Level-" + Constants.LevelNo + ".xml").ToString());
            } else {
                xDoc = XDocument.Parse(((TextAsset)Resources.Load("Xmls/Levels/DefaultLevel")).ToString());
            }
        } else if (Constants.currentUser.Equals("Res")) {
            xDoc = XDocument.Parse(((TextAsset)Resources.Load("Xmls/Levels/Level-" + Constants.LevelNo)).ToString());
        } else {
            xDoc = XDocument.Load("http://levels.example/and-apk/Unity/Match3Levels/creatorsTestingLevels/" + Constants.currentUser + "/Levels/Level-" + Constants.LevelNo + ".xml");
        }

        // These queries are lazy, so each Count() or ElementAt() walks the document again. Every
        // BlockTag or CandyTag element holds one grid row as comma-separated tile codes, in
        // document order.
        var blocksGrid = from blck in xDoc.Descendants("BlockTag")
                         let blogTag = (XElement)blck
                         select blogTag;
        var candyGrid = from candy in xDoc.Descendants("CandyTag")
                        let blogTag = (XElement)candy
                        select blogTag;
        var sticks = from sticky in xDoc.Descendants("Stick")
                     let blogTag = (XElement)sticky
                     select blogTag;
        // Each Stick element fills slot i of the parallel stick arrays with two block coordinates
        // and the breakable flag. Count is optional; when it is absent, stickBreakCount[i] keeps
        // its earlier value. The arrays must have at least as many slots as there are Stick
        // elements.
        if (sticks.Count() > 0) {
            for (int i = 0; i < sticks.Count(); i++) {
                XElement field = sticks.ElementAt(i);
                stickBlock1RowId[i] = field.Element("Block1Row").Value;
                stickBlock1ColId[i] = field.Element("Block1Col").Value;
                stickBlock2RowId[i] = field.Element("Block2Row").Value;
                stickBlock2ColId[i] = field.Element("Block2Col").Value;
                isStickBreakable[i] = Boolean.Parse(field.Element("IsBreakable").Value);
                XElement stickCount = field.Element("Count");
                if(stickCount != null) {
                    stickBreakCount[i] = stickCount.Value;
                }
            }
        }

        // Rows are the number of BlockTag elements. Columns come only from the first row, so
        // "1,1,0,2" gives 4. At least one BlockTag must exist, or ElementAt(0) throws.
        NoOfRows = blocksGrid.Count().ToString();
        NoOfColumns = blocksGrid.ElementAt(0).Value.ToString().Split(',').Length.ToString();

        Colors = xDoc.Root.Element("NoOfColors").Value;
        XElement author = xDoc.Root.Element("Author");
        if(author != null) {
            this.author = xDoc.Root.Element("Author").Value;
        }
        // Objectives is a comma list read by position: 0 score, 1 jelly, 2 order, 3 stone, 4
        // princess, 5 ingredient, 6 boss. Indices 0 to 2 are read without a length check, so the
        // list needs at least three entries.
        XElement objecsXML = xDoc.Root.Element("Objectives");

        string[] ObjecsField = objecsXML.Value.Split(',');
        // When the boss objective is set, slots 0, 1, 2, 3 and 5 are overwritten with "false". The
        // later case-sensitive checks against "True" then skip score, jelly, order, stone and
        // ingredient. Slot 4 (princess) is left as it was.
        if (ObjecsField.Length > 6 && ObjecsField[6].Equals("True")) {
            ObjecsField[0] = "false";
            ObjecsField[1] = "false";
            ObjecsField[2] = "false";
            if(ObjecsField.Length > 3) {
                ObjecsField[3] = "false";
            }
            if (ObjecsField.Length > 5) {
                ObjecsField[5] = "false";
            }
            bossUsed = true;
            // bossAttackInterval and bossHealth are required whenever the boss is used. A missing
            // element makes .Value throw a NullReferenceException.
            bossAttackInterval = xDoc.Root.Element("bossAttackInterval").Value;
            bossHealth = xDoc.Root.Element("bossHealth").Value;
            XElement ssurprise = xDoc.Root.Element("bossSurprise");
            if(ssurprise != null) {
                XElement proBOssu = xDoc.Root.Element("bossSurpriseProb");
                // bossSurprise and bossSurpriseProb are parallel lists. Each surprise id is an
                // index into both arrays, and its probability is taken from the same position. For
                // example, ids "2,5" with probs "30,70" give bossSurprise[2]=true,
                // bossSurpriseProb[2]="30" and bossSurpriseProb[5]="70".
                string[] s1Proff = ssurprise.Value.Split(',');
                string[] pro1Proff = proBOssu.Value.Split(',');
                for(int i = 0; i < s1Proff.Count(); i++) {
                    bossSurprise[int.Parse(s1Proff[i])] = true;
                    bossSurpriseProb[int.Parse(s1Proff[i])] = pro1Proff[i];
                }

                // The frog and per-colour lock counts below are read only when bossSurprise
                // exists, and each one is optional. frogMoveCount is read again in the
                // NegBugSurprise block, which runs later and so overrides this value when both are
                // present.
                XElement frogCount = xDoc.Root.Element("frogMoveCount");
                if(frogCount != null) {
                    frogMoveCount = frogCount.Value;
                }
                XElement normalLockDes = xDoc.Root.Element("normalLockCountFromBoss");
                if(normalLockDes != null) {
                    normalLockCountFromBoss = normalLockDes.Value;
                }
                XElement blueLockDes = xDoc.Root.Element("blueLockCountFromBoss");
                if (blueLockDes != null) {
                    blueLockCountFromBoss = blueLockDes.Value;
                }
                XElement orangeLockDes = xDoc.Root.Element("orangeLockCountFromBoss");
                if (orangeLockDes != null) {
                    orangeLockCountFromBoss = orangeLockDes.Value;
                }
                XElement purpleLockDes = xDoc.Root.Element("purpleLockCountFromBoss");
                if (purpleLockDes != null) {
                    purpleLockCountFromBoss = purpleLockDes.Value;
                }
                XElement yellowLockDes = xDoc.Root.Element("yellowLockCountFromBoss");
                if (yellowLockDes != null) {
                    yellowLockCountFromBoss = yellowLockDes.Value;
                }
                XElement greenLockDes = xDoc.Root.Element("greenLockCountFromBoss");
                if (greenLockDes != null) {
                    greenLockCountFromBoss = greenLockDes.Value;
                }
                XElement redLockDes = xDoc.Root.Element("redLockCountFromBoss");
                if (redLockDes != null) {
                    redLockCountFromBoss = redLockDes.Value;
                }
                XElement pinkLockDes = xDoc.Root.Element("pinkLockCountFromBoss");
                if (pinkLockDes != null) {
                    pinkLockCountFromBoss = pinkLockDes.Value;
                }
            }
            // Each listed number is used as an index into ColorForBossHit and set to true. Entries
            // that are not listed keep their previous values.
            XElement colorBossHits = xDoc.Root.Element("ColorForBossHit");
            if(colorBossHits != null) {
                string[] s1 = colorBossHits.Value.Split(',');
                for (int k = 0; k < s1.Length; k++) {
                    ColorForBossHit[int.Parse(s1[k])] = true;
                }
            }

        }

        // score, jelly and the other objective flags are only ever set to true here, never
        // cleared. TargetScore is required when the score objective is on.
        if (ObjecsField[0].Equals("True")) {
            score = true;
            targetScore = xDoc.Root.Element("TargetScore").Value;
        }

        if (ObjecsField[1].Equals("True")) {
            jelly = true;
        }
        if (ObjecsField.Length > 3 && ObjecsField[3].Equals("True")) {
            stone = true;
        }
        // The princess lists are parallel and indexed by princess shape. PrincessBlockX/Y give
        // positions and PrincessSizeRow/Col give sizes. PrincessFlip, FillPrincess, IsPrincessObj
        // and DoubleLayer complete the set, and FillPrincess and DoubleLayer are required.
        if (ObjecsField.Length > 4 && ObjecsField[4].Equals("True")) {
            princesss = true;
            princessX = xDoc.Root.Element("PrincessBlockX").Value.Split(',').ToList();
            // Padding runs while i is at most 15. A three-entry list therefore gains 13 "-1"
            // entries and ends with 16 items (indices 0 to 15). A list that already has 15 or more
            // entries is left as is.
            if (princessX.Count < 15) {
                for (int i = princessX.Count; i <= 15; i++) {
                    princessX.Add("-1");
                }
            }
            princessY = xDoc.Root.Element("PrincessBlockY").Value.Split(',').ToList();
            if (princessY.Count < 15) {
                for (int i = princessY.Count; i <= 15; i++) {
                    princessY.Add("-1");
                }
            }

            princessRow = xDoc.Root.Element("PrincessSizeRow").Value.Split(',').ToList();
            for (int i = 0; i < princessRow.Count; i++) {
                // A size above 100 carries a two-character prefix in front of the real size. For
                // example, "1053" sets customDesign[i] and becomes "53". Only the row list sets
                // customDesign; the column list just strips the prefix. Every entry must parse as
                // an integer.
                if (int.Parse(princessRow[i]) > 100) {
                    customDesign[i] = true;
                    princessRow[i] = princessRow[i].Substring(2);
                }
            }
            if (princessRow.Count < 15) {
                for (int i = princessRow.Count; i <= 15; i++) {
                    princessRow.Add("-1");
                }
            }

            princessCol = xDoc.Root.Element("PrincessSizeCol").Value.Split(',').ToList();
            for (int i = 0; i < princessCol.Count; i++) {
                if (int.Parse(princessCol[i]) > 100) {
                    princessCol[i] = princessCol[i].Substring(2);
                }
            }
            if (princessCol.Count < 15) {
                for (int i = princessCol.Count; i <= 15; i++) {
                    princessCol.Add("-1");
                }
            }

            XElement flipped = xDoc.Root.Element("PrincessFlip");
            if(flipped != null) {
                // The flip flags are parsed as booleans and padded with false up to exactly 15
                // entries. The padding count is 15 minus the current length, so a list of 15 or
                // more gets none. Without PrincessFlip, all 15 flags are false.
                flipShape = flipped.Value.Split(',').Select(s => bool.Parse(s)).ToArray().ToList();
                int addFlip = 15 - flipShape.Count;
                for (int i = 0; i < addFlip; i++) {
                    flipShape.Add(false);
                }
            } else {
                flipShape = new List<bool>() { false, false, false, false, false, false, false, false, false, false, false, false, false, false, false };
            }

            fillPrincess = Boolean.Parse(xDoc.Root.Element("FillPrincess").Value);

            XElement ispobj = xDoc.Root.Element("IsPrincessObj");
            if(ispobj != null) {
                isPrincessObj = Boolean.Parse(ispobj.Value);
            }
            // This check runs after IsPrincessObj has been read, so a boss level always ends with
            // isPrincessObj false, whatever the XML says.
            if (bossUsed) {
                isPrincessObj = false;
            }
            doubleLayerPrincess = Boolean.Parse(xDoc.Root.Element("DoubleLayer").Value);
           
        }
        // The four ring elements are independent and each is optional. Any one of them sets
        // ringggUsed. Position lists are padded to 16 entries the same way as the princess lists.
        if (xDoc.Root.Element("RingBlockX") != null) {
            ringggX = xDoc.Root.Element("RingBlockX").Value.Split(',').ToList();
            if (ringggX.Count < 15) {
                for (int i = ringggX.Count; i <= 15; i++) {
                    ringggX.Add("-1");
                }
            }
            ringggUsed = true;
        }
        if (xDoc.Root.Element("RingBlockY") != null) {
            ringggY = xDoc.Root.Element("RingBlockY").Value.Split(',').ToList();
            if (ringggY.Count < 15) {
                for (int i = ringggY.Count; i <= 15; i++) {
                    ringggY.Add("-1");
                }
            }
            ringggUsed = true;
        }
        if (xDoc.Root.Element("RingSizeRow") != null) {
            ringggRow = xDoc.Root.Element("RingSizeRow").Value.Split(',').ToList();

            for (int i = 0; i < ringggRow.Count; i++) {
                // As with the princess rows, a value over 100 has its first two characters
                // dropped. Only the row list marks customRinggg[i].
                if (int.Parse(ringggRow[i]) > 100) {
                    customRinggg[i] = true;
                    ringggRow[i] = ringggRow[i].Substring(2);
                }
            }
            if (ringggRow.Count < 15) {
                for (int i = ringggRow.Count; i <= 15; i++) {
                    ringggRow.Add("-1");
                }
            }
            ringggUsed = true;
        }
        if (xDoc.Root.Element("RingSizeCol") != null) {
            ringggCol = xDoc.Root.Element("RingSizeCol").Value.Split(',').ToList();
            for (int i = 0; i < ringggCol.Count; i++) {
                if (int.Parse(ringggCol[i]) > 100) {
                    ringggCol[i] = ringggCol[i].Substring(2);
                }
            }
            if (ringggCol.Count < 15) {
                for (int i = ringggCol.Count; i <= 15; i++) {
                    ringggCol.Add("-1");
                }
            }
            ringggUsed = true;
        }

        // Orders/No lists order ids, and each id becomes an index into Orders, OrdersCount and
        // OrdersProb. Counts and the optional Prob list are matched to No by position, so "3,7"
        // with counts "10,20" gives OrdersCount[3]="10" and OrdersCount[7]="20".
        if (ObjecsField[2].Equals("True")) {
            order = true;
            string[] Ordering = xDoc.Root.Element("Orders").Element("No").Value.Split(',');
            foreach (string No in Ordering) {
                Orders[int.Parse(No)] = true;
            }
            string[] count = xDoc.Root.Element("Orders").Element("Counts").Value.Split(',');
            for (int i = 0; i < count.Length; i++) {
                OrdersCount[int.Parse(Ordering[i])] = count[i];
            }

            XElement prob = xDoc.Root.Element("Orders").Element("Prob");
            if(prob != null) {
                string[] probLat =prob.Value.Split(',');
                for (int i = 0; i < probLat.Length; i++) {
                    OrdersProb[int.Parse(Ordering[i])] = probLat[i];
                }
            }
        }
        // Ingredient is required for this objective. Entry and exit columns are optional, and a
        // missing or empty element stores string.Empty, so no earlier level's value carries over.
        if (ObjecsField.Length > 5 && ObjecsField[5].Equals("True")) {

            ingredient = true;
            targetIngredient = xDoc.Root.Element("Ingredient").Value;

            XElement ingredientExitArg = xDoc.Root.Element("IngredientExitCol");
            if(ingredientExitArg != null && ingredientExitArg.Value.Length > 0) {
                ingredientExitCol = ingredientExitArg.Value;
                
            } else {
                ingredientExitCol = string.Empty;
            }
            XElement ingredientEntryArg = xDoc.Root.Element("IngredientEntryCol");
            if(ingredientEntryArg !=null && ingredientEntryArg.Value.Length > 0) {
                ingredientEntryCol = ingredientEntryArg.Value;
            } else {
                ingredientEntryCol = string.Empty;
            }
        }
        // An onfireCondition of "1" sets onFireOne; any other value sets onFireTwo.
        // totalMatchForOnFire must exist whenever onfireCondition does. An empty value leaves the
        // field as it was.
        XElement onfire = xDoc.Root.Element("onfireCondition");
        if (onfire != null) {
            if (onfire.Value.Equals("1")) {
                onFireOne = true;
            } else {
                onFireTwo = true;
            }
            string sUfar = xDoc.Root.Element("totalMatchForOnFire").Value;
            if (sUfar != null && sUfar != string.Empty) {
                totalMatchForOnFire = xDoc.Root.Element("totalMatchForOnFire").Value;
            }
        }
        // These local flags collect which special pieces the level uses, from both the FromTop
        // spawner list and the candy grid. Once both are complete, they decide which extra counter
        // elements must be read.
        bool topJelly = false;
        bool RockJelly = false;
        bool stripBarJelly = false;
        bool upJelly = false;
        bool upCubeJelly = false;
        bool upCubeOrangeJelly = false;
        bool xTimeJelly = false;
        bool yMoveJelly = false;
        bool addArrowBug = false;
        bool negBug = false;
        bool spiderBug = false;
        XElement fromTopArg = xDoc.Root.Element("FromTop");
        if (fromTopArg != null) {
            fromTop = true;
            string[] FromTopArray = fromTopArg.Element("No").Value.Split(',');

            // Every spawner id is set in top[]. The flags are then chosen in a fixed order: 4
            // rock, 8 top jelly, 9 extra time, 10 extra move, then 19 to 25 strip bar, then 12 to
            // 18 up cube, then 35 and 36 bugs. The Clamp comparison is true only when the value
            // lies inside the range; for example, 20 equals Clamp(20,19,25) but 26 does not.
            foreach (string ar in FromTopArray) {
                top[int.Parse(ar)] = true;
                if (ar.Equals("4")) {
                    RockJelly = true;
                } else if (ar.Equals("8")) {
                    topJelly = true;
                } else if (ar.Equals("9")) {
                    xTimeJelly = true;
                } else if (ar.Equals("10")) {
                    yMoveJelly = true;
                } else if (int.Parse(ar) == Mathf.Clamp(int.Parse(ar), 19, 25)) {
                    stripBarJelly = true;
                } else if (int.Parse(ar) == Mathf.Clamp(int.Parse(ar), 12, 18)) {
                    upCubeJelly = true;
                } else if (ar.Equals("35")) {
                    addArrowBug = true;
                } else if (ar.Equals("36")) {
                    negBug = true;
                }
            }
            // Counts and Interval are matched to the No list by position and stored under each
            // spawner id. Both lists need at least as many entries as No.
            string[] AMount = ((XElement)xDoc.Root.Element("FromTop")).Element("Counts").Value.Split(',');
            for (int i = 0; i < FromTopArray.Length; i++) {
                topCount[int.Parse(FromTopArray[i])] = AMount[i];
            }
            string[] TimeInterval = ((XElement)xDoc.Root.Element("FromTop")).Element("Interval").Value.Split(',');
            for (int i = 0; i < FromTopArray.Length; i++) {
                topInterval[int.Parse(FromTopArray[i])] = TimeInterval[i];
            }
            // Counter values are used only by spawner ids from 12 to 25, taken in their order in
            // No. For example, No "4,13,20" with Counter "3,5" gives topCounter[13]="3" and
            // topCounter[20]="5". Id 4 uses no counter entry.
            XElement counters = ((XElement)xDoc.Root.Element("FromTop")).Element("Counter");
            if(counters != null) {
                string[] dasatrAr = counters.Value.Split(',');
                int ctr = 0;
                foreach(string ar in FromTopArray) {
                    if (int.Parse(ar) >= 12 && int.Parse(ar) < 26) {
                        topCounter[int.Parse(ar)] = dasatrAr[ctr];
                        ctr++;
                    }
                }
            }

        }


        // RowId, Direction and Interval are parallel lists. Each row id marks swipeRowId and
        // stores its direction and interval under that id. The SwipeCol block below follows the
        // same pattern for columns.
        XElement swipeRowArg = xDoc.Root.Element("SwipeRow");
        if (swipeRowArg != null) {
            swipeRow = true;
            string[] rowId = ((XElement)swipeRowArg).Element("RowId").Value.Split(',');
            foreach (string fid in rowId) {
                swipeRowId[int.Parse(fid)] = true;
            }
            string[] swipeRowDir = ((XElement)swipeRowArg).Element("Direction").Value.Split(',');
            for (int dirId = 0; dirId < rowId.Length; dirId++) {
                swipeRowDirection[int.Parse(rowId[dirId])] = swipeRowDir[dirId];
            }
            string[] SI = ((XElement)swipeRowArg).Element("Interval").Value.Split(',');
            for (int itSi = 0; itSi < rowId.Length; itSi++) {
                swipeRowInterval[int.Parse(rowId[itSi])] = SI[itSi];
            }
        }
        // ColorNo and ColorProb are matched by position. Each colour number indexes both
        // ColorToDisplay and ColorToDisplayProb.
        XElement clrDisplayArg = xDoc.Root.Element("ColorToDisplay");
        if (clrDisplayArg != null) {
            specifyColorToDisplay = true;

            string[] colorNo = ((XElement)clrDisplayArg).Element("ColorNo").Value.Split(',');
            string[] colorProb = ((XElement)clrDisplayArg).Element("ColorProb").Value.Split(',');
            for (int i = 0; i < colorNo.Length; i++) {
                ColorToDisplay[int.Parse(colorNo[i])] = true;
                ColorToDisplayProb[int.Parse(colorNo[i])] = colorProb[i];
            }
        }
        XElement swipeColArg = xDoc.Root.Element("SwipeCol");
        if (swipeColArg != null) {
            swipeCol = true;
            string[] colId = ((XElement)swipeColArg).Element("ColId").Value.Split(',');
            foreach (string cid in colId) {
                swipeColId[int.Parse(cid)] = true;
            }
            string[] swipeColDir = ((XElement)swipeColArg).Element("Direction").Value.Split(',');
            for (int dirId = 0; dirId < colId.Length; dirId++) {
                swipeColDirection[int.Parse(colId[dirId])] = swipeColDir[dirId];
            }
            string[] SI = ((XElement)swipeColArg).Element("Interval").Value.Split(',');
            for (int itSi = 0; itSi < colId.Length; itSi++) {
                swipeColInterval[int.Parse(colId[itSi])] = SI[itSi];
            }
        }
        // A SwipeMode of "1" clears MovingMode and any other value sets it. Without the element,
        // MovingMode keeps its current value.
        XElement swipeMode = xDoc.Root.Element("SwipeMode");
        if (swipeMode != null) {
            string Mode = swipeMode.Value;
            if (Mode.Equals("1")) {
                MovingMode = false;
            } else {
                MovingMode = true;
            }
        }

        // Star must hold at least three comma values, which go to star1, star2 and star3 in that
        // order.
        string[] stars = xDoc.Root.Element("Star").Value.Split(',');
        star1 = stars[0];
        star2 = stars[1];
        star3 = stars[2];
        // Mode is required. Only the exact text "Moves" selects move mode and reads NoOfMoves;
        // every other value selects time mode and reads TotalTime.
        XElement Mode1 = xDoc.Root.Element("Mode");
        if (Mode1.Value.Equals("Moves")) {
            moves = true;
            time = false;
            modeText = "No of Moves : ";
            moveORtime = xDoc.Root.Element("NoOfMoves").Value;
        } else {
            time = true;
            moves = false;
            modeText = "Total Time : ";
            moveORtime = xDoc.Root.Element("TotalTime").Value;
        }

        //creating the grid

        int RowCount = -1;
        // Cells are laid out from the current BlockPosition_X/Y cursor. Each cell moves 0.7 right,
        // and each finished row returns X to -7 and moves down 0.7. Names follow Block_row_col,
        // counting from zero.
        foreach (System.Xml.Linq.XElement gridRow in blocksGrid) {
            RowCount++;
            string[] blockField = gridRow.Value.Split(',');
            int ColumnCount = -1;
            foreach (string block in blockField) {
                // Codes below 10 gain a leading zero to match the palette child names. For
                // example, "7" looks up "Z_07" and "12" looks up "Z_12". The code must parse as an
                // integer and a matching palette child must exist, or the lookup throws.
                string BName = int.Parse(block) < 10 ? "Z_0" + block : "Z_" + block;
                GameObject BlockChild = BlockCell.transform.FindChild(BName).gameObject;
                int BlockObj = BlockChild.transform.FindChild("Sprite").GetComponent<tk2dSprite>().spriteId;
                ColumnCount++;
                Block = (GameObject)Instantiate(Resources.Load("Prefabs/LevelEditor/Block_Editor"));
                Block.transform.position = new Vector3(BlockPosition_X, BlockPosition_Y, 0);
                Block.name = "Block_" + RowCount.ToString() + "_" + ColumnCount.ToString();
                Block.transform.parent = BlockContainer.transform;
                // The raw tile code is stored as the GameObject tag, so every code that appears in
                // a level must be a tag defined in the project.
                Block.tag = block;
                BlockPosition_X += 0.7f;
                // A block whose code is 47 is tinted fully transparent. Every other block keeps
                // the prefab's colour and takes the palette's sprite.
                if (Block.tag == "47") {
                    Block.GetComponent<tk2dSprite>().color = new Color(0f, 0f, 0f, 0f);
                }
                Block.GetComponent<tk2dSprite>().spriteId = BlockObj;
            }
            BlockPosition_X = -7f;
            BlockPosition_Y -= 0.7f;
        }





        // The cursor is returned to its start so the candy layer lines up cell-for-cell with the
        // block layer drawn above.
        BlockPosition_X = -7f;
        BlockPosition_Y = 1.2f;

        RowCount = -1;
        foreach (System.Xml.Linq.XElement gridRow in candyGrid) {
            RowCount++;
            string[] candyField = gridRow.Value.Split(',');
            int ColumnCount = -1;
            foreach (string _candy in candyField) {
                string CName = int.Parse(_candy) < 10 ? "Z_0" + _candy : "Z_" + _candy;
                GameObject candyChild = CandyCell.transform.FindChild(CName).gameObject;
                int candyObj = candyChild.transform.FindChild("Sprite").GetComponent<tk2dSprite>().spriteId;
                ColumnCount++;
                Candy = (GameObject)Instantiate(Resources.Load("Prefabs/LevelEditor/Candy_Editor"));
                // Candy uses the same 0.7 spacing as the blocks but sits at z -1 rather than 0,
                // which keeps the candy layer apart from the block layer.
                Candy.transform.position = new Vector3(BlockPosition_X, BlockPosition_Y, -1);
                Candy.name = "Candy_" + RowCount.ToString() + "_" + ColumnCount.ToString();
                Candy.transform.parent = CandyContainer.transform;
                Candy.tag = _candy;
                BlockPosition_X += 0.7f;
                // Any candy other than code 0 is given an opaque white tint. Code 0 keeps the
                // prefab's own colour.
                if (Candy.tag != "0") {
                    Candy.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
                }
                // Candy codes map onto the same local flags as the spawner ids, but with different
                // numbers: 16 top, 12 rock, 17 time, 18 move, 21 to 27 up cube, 28 to 34 strip
                // bar, 35 to 41 up jelly, 51/53 and 52/54 bugs, 93/94 orange cube and 95 spider.
                if (Candy.tag == "16") {
                    topJelly = true;
                } else if (Candy.tag == "12") {
                    RockJelly = true;
                } else if (Candy.tag == "17") {
                    xTimeJelly = true;
                } else if (Candy.tag == "18") {
                    yMoveJelly = true;
                } else if (Candy.tag == "21") {
                    upCubeJelly = true;
                } else if (Candy.tag == "22") {
                    upCubeJelly = true;
                } else if (Candy.tag == "23") {
                    upCubeJelly = true;
                } else if (Candy.tag == "24") {
                    upCubeJelly = true;
                } else if (Candy.tag == "25") {
                    upCubeJelly = true;
                } else if (Candy.tag == "26") {
                    upCubeJelly = true;
                } else if (Candy.tag == "27") {
                    upCubeJelly = true;
                } else if (Candy.tag == "28") {
                    stripBarJelly = true;
                } else if (Candy.tag == "29") {
                    stripBarJelly = true;
                } else if (Candy.tag == "30") {
                    stripBarJelly = true;
                } else if (Candy.tag == "31") {
                    stripBarJelly = true;
                } else if (Candy.tag == "32") {
                    stripBarJelly = true;
                } else if (Candy.tag == "33") {
                    stripBarJelly = true;
                } else if (Candy.tag == "34") {
                    stripBarJelly = true;
                } else if (Candy.tag == "35") {
                    upJelly = true;
                } else if (Candy.tag == "36") {
                    upJelly = true;
                } else if (Candy.tag == "37") {
                    upJelly = true;
                } else if (Candy.tag == "38") {
                    upJelly = true;
                } else if (Candy.tag == "39") {
                    upJelly = true;
                } else if (Candy.tag == "40") {
                    upJelly = true;
                } else if (Candy.tag == "41") {
                    upJelly = true;
                } else if (Candy.tag == "51" || Candy.tag == "53") {
                    addArrowBug = true;
                } else if (Candy.tag == "52" || Candy.tag == "54") {
                    negBug = true;
                } else if (Candy.tag == "93" || Candy.tag == "94") {
                    upCubeOrangeJelly = true;
                } else if (Candy.tag == "95") {
                    spiderBug = true;
                }
                Candy.GetComponent<tk2dSprite>().spriteId = candyObj;
            }
            BlockPosition_X = -7f;
            BlockPosition_Y -= 0.7f;
        }
        // The cursor is reset once more, because later placements start from -7 and 1.2.
        BlockPosition_X = -7f;
        BlockPosition_Y = 1.2f;

        XElement RocketDirArg = xDoc.Root.Element("RocketDir");
        if(RocketDirArg != null) {
            rocketDir = xDoc.Root.Element("RocketDir").Value;
        }
        // For each bug type the level uses, a missing move element defaults to "1". Bug types that
        // are not used leave their move field untouched.
        if (addArrowBug) {
            XElement posBugMovearg = xDoc.Root.Element("posBugMove");
            if(posBugMovearg != null) {
                posBugMove = posBugMovearg.Value;
            } else {
                posBugMove = "1";
            }
        }
        if (negBug) {
            XElement negBugMovearg = xDoc.Root.Element("negBugMove");
            if (negBugMovearg != null) {
                negBugMove = negBugMovearg.Value;
            }else {
                negBugMove = "1";
            }
        }
        if (spiderBug) {
            XElement spiderBugholarg = xDoc.Root.Element("spiderBugMove");
            if (spiderBugholarg != null) {
                spiderMove = spiderBugholarg.Value;
            }else {
                spiderMove = "1";
            }
        }
        // RockCounter and MultiMatch are required whenever the rock or strip bar flag was raised
        // by either the spawner list or the candy grid.
        if (RockJelly) {
            rockMove = xDoc.Root.Element("RockCounter").Value;
        }
        if (stripBarJelly) {
            surprisePowerCount = xDoc.Root.Element("MultiMatch").Value;
        }
        // Surprise power ids map to fixed slots: 1 to 0, 2 to 1, 3 to 2, 4 to 3, 9 to 4, 10 to 5,
        // 11 to 6. Other ids are ignored. Ids 10 and 11 also raise the time and move flags, and
        // this must happen before those flags are checked further down.
        XElement suprsList = xDoc.Root.Element("SurprisePowerList");
        if(suprsList != null) {
            // SurprisePowerProb is required with the list, and its values are matched by position.
            XElement supsr2 = xDoc.Root.Element("SurprisePowerProb");
            string[] suprslt = suprsList.Value.Split(',');
            string[] prolt = supsr2.Value.Split(',');
            for (int i = 0; i < suprslt.Count(); i++) {
                if (suprslt[i] == "1") {
                    powerList[0] = true;
                    powerProb[0] = prolt[i];
                } else if (suprslt[i] == "2") {
                    powerList[1] = true;
                    powerProb[1] = prolt[i];
                } else if (suprslt[i] == "3") {
                    powerList[2] = true;
                    powerProb[2] = prolt[i];
                } else if (suprslt[i] == "4") {
                    powerList[3] = true;
                    powerProb[3] = prolt[i];
                } else if (suprslt[i] == "9") {
                    powerList[4] = true;
                    powerProb[4] = prolt[i];
                } else if (suprslt[i] == "10") {
                    xTimeJelly = true;
                    powerList[5] = true;
                    powerProb[5] = prolt[i];
                } else if (suprslt[i] == "11") {
                    yMoveJelly = true;
                    powerList[6] = true;
                    powerProb[6] = prolt[i];
                }
            }
        }
        // PosBugSurprise ids index both posBugSurprise arrays, with probabilities taken by
        // position from the required PosBugSurpriseProb. The per-colour move, Hc, gift and time
        // counts below are each optional and are read only here.
        XElement posArg = xDoc.Root.Element("PosBugSurprise");
        if(posArg != null) {
            PosBugProb = true;
            XElement posArg2 = xDoc.Root.Element("PosBugSurpriseProb");
            string[] posMas = posArg.Value.Split(',');
            string[] posMas2 = posArg2.Value.Split(',');
            for (int i = 0; i < posMas.Count(); i++) {
                posBugSurprise[int.Parse(posMas[i])] = true;
                posBugSurpriseProb[int.Parse(posMas[i])] = posMas2[i];
            }
            XElement posArgMove = xDoc.Root.Element("normalMoveCount");
            if(posArgMove != null) {
                normalMoveCount = posArgMove.Value;
            }
            XElement posArgBlueMove = xDoc.Root.Element("blueMoveCount");
            if(posArgBlueMove != null) {
                blueMoveCount = posArgBlueMove.Value;
            }
            XElement posArgorangeMove = xDoc.Root.Element("orangeMoveCount");
            if(posArgorangeMove != null) {
                orangeMoveCount = posArgorangeMove.Value;
            }
            XElement posArgpurpleMove = xDoc.Root.Element("purpleMoveCount");
            if (posArgpurpleMove != null) {
                purpleMoveCount = posArgpurpleMove.Value;
            }
            XElement posArgyellowMove = xDoc.Root.Element("yellowMoveCount");
            if (posArgyellowMove != null) {
                yellowMoveCount = posArgyellowMove.Value;
            }
            XElement posArggreenMove = xDoc.Root.Element("greenMoveCount");
            if (posArggreenMove != null) {
                greenMoveCount = posArggreenMove.Value;
            }
            XElement posArgredMove = xDoc.Root.Element("redMoveCount");
            if (posArgredMove != null) {
                redMoveCount = posArgredMove.Value;
            }
            XElement posArgpinkMove = xDoc.Root.Element("pinkMoveCount");
            if (posArgpinkMove != null) {
                pinkMoveCount = posArgpinkMove.Value;
            }

            XElement posArgHc = xDoc.Root.Element("normalHcCount");
            if (posArgHc != null) {
                normalHcCount = posArgHc.Value;
            }
            XElement posArgHc1 = xDoc.Root.Element("blueHcCount");
            if (posArgHc1 != null) {
                blueHcCount = posArgHc1.Value;
            }
            XElement posArgHc2 = xDoc.Root.Element("orangeHcCount");
            if (posArgHc2 != null) {
                orangeHcCount = posArgHc2.Value;
            }
            XElement posArgHc3 = xDoc.Root.Element("purpleHcCount");
            if (posArgHc3 != null) {
                purpleHcCount = posArgHc3.Value;
            }
            XElement posArgHc4 = xDoc.Root.Element("yellowHcCount");
            if (posArgHc4 != null) {
                yellowHcCount = posArgHc4.Value;
            }
            XElement posArgHc5 = xDoc.Root.Element("greenHcCount");
            if (posArgHc5 != null) {
                greenHcCount = posArgHc5.Value;
            }
            XElement posArgHc6 = xDoc.Root.Element("redHcCount");
            if (posArgHc6 != null) {
                redHcCount = posArgHc6.Value;
            }
            XElement posArgHc7 = xDoc.Root.Element("pinkHcCount");
            if (posArgHc7 != null) {
                pinkHcCount = posArgHc7.Value;
            }

            XElement posArgGift = xDoc.Root.Element("normalGiftCount");
            if (posArgGift != null) {
                normalGiftCount = posArgGift.Value;
            }
            XElement posArgGift1 = xDoc.Root.Element("blueGiftCount");
            if (posArgGift1 != null) {
                blueGiftCount = posArgGift1.Value;
            }
            XElement posArgGift2 = xDoc.Root.Element("orangeGiftCount");
            if (posArgGift2 != null) {
                orangeGiftCount = posArgGift2.Value;
            }
            XElement posArgGift3 = xDoc.Root.Element("purpleGiftCount");
            if (posArgGift3 != null) {
                purpleGiftCount = posArgGift3.Value;
            }
            XElement posArgGift4 = xDoc.Root.Element("yellowGiftCount");
            if (posArgGift4 != null) {
                yellowGiftCount = posArgGift4.Value;
            }
            XElement posArgGift5 = xDoc.Root.Element("greenGiftCount");
            if (posArgGift5 != null) {
                greenGiftCount = posArgGift5.Value;
            }
            XElement posArgGift6 = xDoc.Root.Element("redGiftCount");
            if (posArgGift6 != null) {
                redGiftCount = posArgGift6.Value;
            }
            XElement posArgGift7 = xDoc.Root.Element("pinkGiftCount");
            if (posArgGift7 != null) {
                pinkGiftCount = posArgGift7.Value;
            }

            XElement posArgTime = xDoc.Root.Element("normalTimeCount");
            if (posArgTime != null) {
                normalTimeCount = posArgTime.Value;
            }
            XElement posArgTime1 = xDoc.Root.Element("blueTimeCount");
            if (posArgTime1 != null) {
                blueTimeCount = posArgTime1.Value;
            }
            XElement posArgTime2 = xDoc.Root.Element("orangeTimeCount");
            if (posArgTime2 != null) {
                orangeTimeCount = posArgTime2.Value;
            }
            XElement posArgTime3 = xDoc.Root.Element("purpleTimeCount");
            if (posArgTime3 != null) {
                purpleTimeCount = posArgTime3.Value;
            }
            XElement posArgTime4 = xDoc.Root.Element("yellowTimeCount");
            if (posArgTime4 != null) {
                yellowTimeCount = posArgTime4.Value;
            }
            XElement posArgTime5 = xDoc.Root.Element("greenTimeCount");
            if (posArgTime5 != null) {
                greenTimeCount = posArgTime5.Value;
            }
            XElement posArgTime6 = xDoc.Root.Element("redTimeCount");
            if (posArgTime6 != null) {
                redTimeCount = posArgTime6.Value;
            }
            XElement posArgTime7 = xDoc.Root.Element("pinkTimeCount");
            if (posArgTime7 != null) {
                pinkTimeCount = posArgTime7.Value;
            }
        }
        // spiderSurprise and spiderSurpriseProb are parallel lists like the other surprise lists.
        // Each id indexes both spider arrays.
        XElement spiderArg = xDoc.Root.Element("spiderSurprise");
        if(spiderArg != null) {
            spiderProb = true;
            XElement spiderArg2 = xDoc.Root.Element("spiderSurpriseProb");
            string[] posSur = spiderArg.Value.Split(',');
            string[] posmas2 = spiderArg2.Value.Split(',');
            for (int i = 0; i < posSur.Count(); i++) {
                spiderSurprise[int.Parse(posSur[i])] = true;
                spiderSurpriseProb[int.Parse(posSur[i])] = posmas2[i];
            }
        }
        // NegBugSurprise ids index both negBug arrays, with the required probability list matched
        // by position. The optional frog and per-colour lock counts read here are separate from
        // the boss lock counts, except for the shared frogMoveCount.
        XElement negArg = xDoc.Root.Element("NegBugSurprise");
        if (negArg != null) {
            NegBugProb = true;
            XElement negArg2 = xDoc.Root.Element("NegBugSurpriseProb");
            string[] nasMas = negArg.Value.Split(',');
            string[] prob3 = negArg2.Value.Split(',');
            for (int i = 0; i < nasMas.Count(); i++) {
                negBugSurprise[int.Parse(nasMas[i])] = true;
                negBugSurpriseProb[int.Parse(nasMas[i])] = prob3[i];
            }

            XElement frogArg= xDoc.Root.Element("frogMoveCount");
            if(frogArg != null) {
                frogMoveCount = frogArg.Value;
            }

            XElement negArgLockCount = xDoc.Root.Element("normalLockCount");
            if (negArgLockCount != null) {
                normalLockCount = negArgLockCount.Value;
            }
            XElement BlueArgLockCount = xDoc.Root.Element("blueLockCount");
            if (BlueArgLockCount != null) {
                blueLockCount = BlueArgLockCount.Value;
            }
            XElement OrangeArgLockCount = xDoc.Root.Element("orangeLockCount");
            if (OrangeArgLockCount != null) {
                orangeLockCount = OrangeArgLockCount.Value;
            }
            XElement PurpleArgLockCount = xDoc.Root.Element("purpleLockCount");
            if (PurpleArgLockCount != null) {
                purpleLockCount = PurpleArgLockCount.Value;
            }
            XElement YellowArgLockCount = xDoc.Root.Element("yellowLockCount");
            if (YellowArgLockCount != null) {
                yellowLockCount = YellowArgLockCount.Value;
            }
            XElement GreenArgLockCount = xDoc.Root.Element("greenLockCount");
            if (GreenArgLockCount != null) {
                greenLockCount = GreenArgLockCount.Value;
            }
            XElement RedArgLockCount = xDoc.Root.Element("redLockCount");
            if (RedArgLockCount != null) {
                redLockCount = RedArgLockCount.Value;
            }
            XElement pinkArgLockCount = xDoc.Root.Element("pinkLockCount");
            if (pinkArgLockCount != null) {
                pinkLockCount = pinkArgLockCount.Value;
            }
        }
       

        // By this point the flags combine the spawner, candy-grid and surprise-power sources. Each
        // raised flag requires its element (ColorBlast, LockCounter, DartCounter, TimeAddValue,
        // MoveAddValue), or .Value throws.
        if (upCubeJelly) {
            colorBlastCount = xDoc.Root.Element("ColorBlast").Value;
        }
        if (upJelly) {
            lockCounter = xDoc.Root.Element("LockCounter").Value;
        }
        if (upCubeOrangeJelly) {
            dartCounter = xDoc.Root.Element("DartCounter").Value;
        }
        if (xTimeJelly) {
            extraTime = xDoc.Root.Element("TimeAddValue").Value;
        }
        if (yMoveJelly) {
            extraMove = xDoc.Root.Element("MoveAddValue").Value;
        }
        // The cursor is reset, and the grid size parsed from the block rows is stored as the
        // current row and column counts.
        BlockPosition_X = -7f;
        BlockPosition_Y = 1.2f;
        CurrentAddedColumn = int.Parse(NoOfColumns);
        CurrentAddedRow = int.Parse(NoOfRows);
    }
}
