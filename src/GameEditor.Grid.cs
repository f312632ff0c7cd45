/*
 * Builds the editor's tile grid from row and column counts held as strings, placing a block and a
 * candy prefab at each cell on a 0.7-unit lattice that starts at (-7, 1.2) and steps right and
 * down. Every method uses the shared BlockPosition_X/Y cursor as scratch and resets it to that
 * origin afterwards, so the add methods can find the new edge from the counts alone. Cells are
 * named by row and column, and the remove methods find the outermost row or column by those names.
 * The CurrentAdded counters must therefore stay in step with NoOfRows and NoOfColumns.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GameEditor : MonoBehaviour {

	//generates the stage UI grid
	void GenerateGrid()
	{

		// Rows advance downward in Y and columns rightward in X, and the string counts are parsed
		// again on every loop test.
		for (int y = 0; y < int.Parse(NoOfRows); y++) {
			for (int x = 0; x < int.Parse(NoOfColumns); x++) {

				//create block
				Block = (GameObject)Instantiate(Resources.Load ("Prefabs/LevelEditor/Block_Editor"));
				Block.transform.tag="46"; //give default tag to the block and extra gameobject
				Block.transform.position = new Vector3(BlockPosition_X,BlockPosition_Y,0.0f);
				Block.name = "Block_"+y+"_"+x;
				Block.transform.parent = BlockContainer.transform; //parents it to a container

				//create candy
				Candy = (GameObject)Instantiate(Resources.Load ("Prefabs/LevelEditor/Candy_Editor"));
				Candy.transform.tag="0"; //candy default tag
				// The candy sits at z -1, in front of its block at z 0, at the same x and y.
				Candy.transform.position = new Vector3(BlockPosition_X,BlockPosition_Y,-1.0f);
				Candy.name = "Candy_"+y+"_"+x;
				Candy.transform.parent = CandyContainer.transform;
				
				BlockPosition_X +=0.7f;
			}

			BlockPosition_X = -7;
			BlockPosition_Y -=0.7f;
		}

		BlockPosition_X = -7;
		BlockPosition_Y = 1.2f;

		// These integer counters give the add and remove methods the grid size without reparsing
		// the strings.
		CurrentAddedColumn = int.Parse(NoOfColumns);
		CurrentAddedRow = int.Parse(NoOfRows);
	
	}

	//destroy all generated stage objects
	void ClearGrid()
	{

		//destroy game objects in container
		foreach (Transform child in BlockContainer.transform) {
			// Destroy takes effect at the end of the frame, and the counters and count strings are
			// left unchanged.
			GameObject.Destroy(child.gameObject);
		}
		
		foreach (Transform child in CandyContainer.transform) {
			GameObject.Destroy(child.gameObject);
		}

		foreach (Transform child in ExtraContainer.transform) {
			GameObject.Destroy(child.gameObject);
		}

	}

	//add column in the edit UI panel
	void AddColumn()
	{
		
		// Jump past the existing columns: with 3 columns the new one goes at -7 + 3*0.7 = -4.9,
		// just right of the last at -5.6.
		BlockPosition_X += (CurrentAddedColumn * 0.7f); 
		
		for (int y = 0; y < CurrentAddedRow; y++) {
			
			
			//create block
			Block = (GameObject)Instantiate(Resources.Load ("Prefabs/LevelEditor/Block_Editor"));
			Block.transform.tag="46"; //give default tag to the block and extra gameobject
			Block.transform.position = new Vector3(BlockPosition_X,BlockPosition_Y,0.0f);
			Block.name = "Block_"+y+"_"+CurrentAddedColumn;
			Block.transform.parent = BlockContainer.transform; //parents it to a container
			
			//create candy
			Candy = (GameObject)Instantiate(Resources.Load ("Prefabs/LevelEditor/Candy_Editor"));
			Candy.transform.tag="0"; //candy default tag
			Candy.transform.position = new Vector3(BlockPosition_X,BlockPosition_Y,-1.0f);
			Candy.name = "Candy_"+y+"_"+CurrentAddedColumn;
			Candy.transform.parent = CandyContainer.transform;
			
			BlockPosition_Y -=0.7f;
		}
		
		// Grow the string count and the integer counter together so later name lookups match.
		NoOfColumns = (int.Parse(NoOfColumns) + 1).ToString();
		CurrentAddedColumn+=1;
		
		BlockPosition_X = -7;
		BlockPosition_Y = 1.2f;
		
	}
	
	//remove one column
	void RemoveColumn()
	{


		for (int y = 0; y < CurrentAddedRow; y++) {
			
			// Every cell of the last column carries index CurrentAddedColumn-1 in its name, one
			// per existing row.
			GameObject.Destroy(BlockContainer.transform.FindChild("Block_"+y+"_"+(CurrentAddedColumn-1)).gameObject);
			GameObject.Destroy(CandyContainer.transform.FindChild("Candy_"+y+"_"+(CurrentAddedColumn-1)).gameObject);
			
		}
		
		NoOfColumns = (int.Parse(NoOfColumns) - 1).ToString();
		CurrentAddedColumn-=1;


	}

	void AddRow()
	{
		// With 2 rows the new row lands at 1.2 - 2*0.7 = -0.2, one step below the last at 0.5.
		BlockPosition_Y -= (CurrentAddedRow * 0.7f);
		
		for (int y = 0; y < CurrentAddedColumn; y++) {
			
			
			//create block
			Block = (GameObject)Instantiate(Resources.Load ("Prefabs/LevelEditor/Block_Editor"));
			Block.transform.tag="46"; //give default tag to the block and extra gameobject
			Block.transform.position = new Vector3(BlockPosition_X,BlockPosition_Y,0.0f);
			Block.name = "Block_"+CurrentAddedRow+"_"+y;
			Block.transform.parent = BlockContainer.transform; //parents it to a container
			
			//create candy
			Candy = (GameObject)Instantiate(Resources.Load ("Prefabs/LevelEditor/Candy_Editor"));
			Candy.transform.tag="0"; //candy default tag
			Candy.transform.position = new Vector3(BlockPosition_X,BlockPosition_Y,-1.0f);
			Candy.name = "Candy_"+CurrentAddedRow+"_"+y;
			Candy.transform.parent = CandyContainer.transform;
			
			BlockPosition_X +=0.7f;
		}
		
		NoOfRows = (int.Parse(NoOfRows) + 1).ToString();
		CurrentAddedRow+=1;
		
		BlockPosition_X = -7;
		BlockPosition_Y = 1.2f;
		
	}
	
	void RemoveRow()
	{
		for (int y = 0; y < CurrentAddedColumn; y++) {
			
			// Same name lookup as RemoveColumn, using the last row index CurrentAddedRow-1 for
			// every column.
			GameObject.Destroy(BlockContainer.transform.FindChild("Block_"+(CurrentAddedRow-1)+"_"+y).gameObject);
			GameObject.Destroy(CandyContainer.transform.FindChild("Candy_"+(CurrentAddedRow-1)+"_"+y).gameObject);
			
		}
		
		NoOfRows = (int.Parse(NoOfRows) - 1).ToString();
		CurrentAddedRow-=1;
	}
	
	
}
