// Stands in for 2D Toolkit's tk2dBaseSprite: a sprite is a name from one shared name<->id table (no art here), with colour, scale and flips kept as state.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	// The sprite's name; a prefab sets it as an attribute.
	public string spriteName = string.Empty;

	Color _color = new Color(1f, 1f, 1f, 1f);
	Vector3 _scale = Vector3.one;
	bool _flipX;
	bool _flipY;

	// One table for every collection: a name gets the next id the first time it is seen.
	static readonly Dictionary<string, int> idsByName = new Dictionary<string, int>();
	static readonly List<tk2dSpriteDefinition> definitions = new List<tk2dSpriteDefinition>();

	public int GetSpriteIdByName(string name)
	{
		if (name == null)
			name = string.Empty;
		lock (definitions)
		{
			int id;
			if (!idsByName.TryGetValue(name, out id))
			{
				id = definitions.Count;
				definitions.Add(new tk2dSpriteDefinition { name = name });
				idsByName[name] = id;
			}
			return id;
		}
	}

	public int spriteId
	{
		get { return GetSpriteIdByName(spriteName); }
		set
		{
			lock (definitions)
				spriteName = definitions[value].name;
		}
	}

	public tk2dSpriteDefinition CurrentSprite
	{
		get
		{
			int id = spriteId;
			lock (definitions)
				return definitions[id];
		}
	}

	public void SetSprite(string newSpriteName)
	{
		spriteName = newSpriteName;
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public bool FlipX
	{
		get { return _flipX; }
		set { _flipX = value; }
	}

	public bool FlipY
	{
		get { return _flipY; }
		set { _flipY = value; }
	}
}
