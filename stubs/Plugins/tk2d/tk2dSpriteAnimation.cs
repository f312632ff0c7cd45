// Stands in for 2D Toolkit's tk2dSpriteAnimation: a library of clips, read from the prefab attribute "clips" as "name:seconds[:loop]" entries split by commas.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
	public string clips = string.Empty;

	Dictionary<string, tk2dSpriteAnimationClip> clipsByName;

	// The clip of that name, or null when the library has none.
	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		if (clipsByName == null)
		{
			clipsByName = new Dictionary<string, tk2dSpriteAnimationClip>();
			foreach (string entry in (clips ?? string.Empty).Split(','))
			{
				string[] parts = entry.Split(':');
				if (parts[0].Trim().Length == 0)
					continue;
				tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip { name = parts[0].Trim() };
				if (parts.Length > 1)
					clip.duration = float.Parse(parts[1], CultureInfo.InvariantCulture);
				clip.loop = parts.Length > 2 && parts[2].Trim() == "loop";
				clipsByName[clip.name] = clip;
			}
		}
		tk2dSpriteAnimationClip found;
		return clipsByName.TryGetValue(name ?? string.Empty, out found) ? found : null;
	}
}
