/*
 * Creator builds (GameEditor.withCreator): MainScreen adds this once at start to copy the bundled
 * levels (Resources/Xmls/Levels/Level-<n>[_SP][_1]) to Application.persistentDataPath as
 * Level-<n>[_SP][_1].xml, where the level editor saves and the game reads them from when
 * GameEditor.localPath is set. A level already in the folder is kept, so edits are not lost.
 * Levels are numbered from 1 up to the first number with no bundled level.
 */
using UnityEngine;
using System.IO;

public class CopyLevels : MonoBehaviour
{
	void Start()
	{
		CopyAll(string.Empty);
		CopyAll("_SP");
		Destroy(gameObject);
	}

	void CopyAll(string mode)
	{
		for (int level = 1; Resources.Load("Xmls/Levels/Level-" + level + mode) != null; level++)
		{
			Copy("Level-" + level + mode);
			Copy("Level-" + level + mode + "_1");
		}
	}

	void Copy(string levelName)
	{
		Object level = Resources.Load("Xmls/Levels/" + levelName);
		string path = Application.persistentDataPath + "/" + levelName + ".xml";
		if (level == null || File.Exists(path))
			return;

		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(path, level.ToString());
	}
}
