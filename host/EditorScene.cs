// The level editor's scene "GameEditor", built in code as its scene file would hold it: the camera, the grid containers, the two palettes, the texts and the GameEditor component.
using UnityEngine;
using Object = UnityEngine.Object;


public static class EditorScene
{
	// Every root is built inactive, then activated in this order, so that GameEditor.Start finds the others.
	public static void Build()
	{
		GameObject camera = Root("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.AddComponent<Camera>().orthographicSize = 6.4f;

		GameObject[] roots = {
			camera,
			Root("BlockContainer"),
			Root("CandyContainer"),
			Root("ExtraContainer"),
			Palette("scrollForBlocks"),
			Palette("scrollForCandy"),
			Root("idsTxt"),
			Text("SelectedObjectText1"),
			Text("SelectedObjectText2"),
			Root("GameEditor")
		};
		Resources.Deserialized(roots[roots.Length - 1].AddComponent<GameEditor>());
		foreach (GameObject root in roots)
			root.SetActive(true);
	}

	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	// A palette holds one object "Objects/Z_NN" per kind, whose child "Sprite" shows that kind.
	static GameObject Palette(string name)
	{
		GameObject prefab = (GameObject)Resources.Load("Prefabs/LevelEditor/" + name);
		prefab.SetActive(false);
		GameObject go = (GameObject)Object.Instantiate(prefab);
		prefab.SetActive(true);
		go.name = name;
		return go;
	}

	static GameObject Text(string name)
	{
		GameObject go = Root(name);
		go.AddComponent<TextMesh>();
		return go;
	}
}
