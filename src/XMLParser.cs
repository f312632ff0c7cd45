/*
 * Reads and writes the game's XML data. A document is read either from the copy shipped in
 * Resources (ApplicationResource: name is the resource path, e.g. "Xmls/Data_xml/GameData") or
 * from the player's own file in Application.persistentDataPath (PersistantResource: name is the
 * file name, e.g. "GameData.dat"). Encrypted files hold the document as DataEncryptor text.
 * ParseXML returns null when the file is missing or cannot be read, so callers fall back to the
 * Resources copy.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Linq;

public class XMLParser
{
	public enum FileLocation
	{
		ApplicationResource,
		PersistantResource
	}

	public static XDocument ParseXML(string name, FileLocation location, bool encrypted)
	{
		try
		{
			string text = null;
			if (location == FileLocation.ApplicationResource)
			{
				UnityEngine.Object asset = Resources.Load(name);
				if (asset == null)
					return null;
				text = asset.ToString();
			}
			else
			{
				string path = GetPath(name);
				if (!File.Exists(path))
					return null;
				text = File.ReadAllText(path);
			}

			if (encrypted)
				text = DataEncryptor.Decrypt(text);

			return XDocument.Parse(text);
		}
		catch (Exception e)
		{
			Debug.Log("XMLParser: cannot read " + name + ": " + e.Message);
			return null;
		}
	}

	public static void SaveXML(XDocument doc, string name, bool encrypted)
	{
		if (doc == null)
			return;

		string text = doc.ToString();
		if (encrypted)
			text = DataEncryptor.Encrypt(text);

		string path = GetPath(name);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
	}

	public static bool fileExists(string name, FileLocation location)
	{
		if (location == FileLocation.ApplicationResource)
			return Resources.Load(name) != null;

		return File.Exists(GetPath(name));
	}

	static string GetPath(string name)
	{
		return Application.persistentDataPath + "/" + name;
	}
}
