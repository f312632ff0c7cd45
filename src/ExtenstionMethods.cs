using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// List of all C# extension methods for easier manipulation and common tasks
/// </summary>
public static class ExtenstionMethods {
	
	/// <summary>
	/// Determines whether a renderer is visible from the specified camera.
	/// </summary>
	/// <returns><c>true</c> if this instance is visible from the specified renderer camera; otherwise, <c>false</c>.</returns>
	/// <param name="renderer">Renderer.</param>
	/// <param name="camera">Camera.</param>
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
	{
	    Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
	    return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}
	
	/// <summary>
	/// Sets the gameobject & all its children to affected by particular layer
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	/// <param name="layer">Layer.</param>
	public static void SetLayerRecursively(this GameObject gameObject, int layer){
		//Change the layer of the parent object
		gameObject.layer= layer;
		//Do the same for the children of the parent object
		foreach(Transform child in gameObject.transform ) {
			SetLayerRecursively(child.gameObject, layer);
		}
	}
	
	/// <summary>
	/// Sets any particle emission to zero recursively. This also sets the children of any particle system
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	public static void SetEmissionZeroRecursively(this GameObject gameObject){
		//Stop the emission of the parent object		
		if(gameObject.GetComponent<ParticleSystem>()!=null)
		{
			gameObject.GetComponent<ParticleSystem>().emissionRate=0f;
			gameObject.GetComponent<ParticleSystem>().startColor = new Color(1f,1f,1f,0f);
		}
			
		//Do the same for the children of the parent object
		foreach(Transform child in gameObject.transform ) {
			SetEmissionZeroRecursively(child.gameObject);
		}
	}

	/// <summary>
	/// Only used for Raycasting. Calculates the collision mask by using the physics manager
	///  //http://answers.unity3d.com/questions/20624/can-raycast-check-collision-with-more-than-one-lay.html
	/// </summary>
	/// <returns>The collision mask.</returns>
	/// <param name="gameObject">Game object.</param>
	/// <param name="layer">Layer.</param>
	public static int GetCollisionMask (this GameObject gameObject,int layer = -1)
	{
		if (layer == -1)
		{
			layer = gameObject.layer;
		}
		
		int mask = 0;
		
		for (int i = 0; i < 32; i++)
		{
			mask = mask | ((Physics.GetIgnoreLayerCollision(layer, i) ? 0 : 1) << (i & 31));
		}
		
		return mask;
	}
		
	/// <summary>
	/// Serializes an object to xml string
	/// </summary>
	/// <returns>The serialize.</returns>
	/// <param name="obj">Object.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static string XmlSerialize<T>(this T obj) where T : class, new()
	{
		XmlSerializer s= new XmlSerializer(typeof(T));
		using (var writer = new StringWriter())
		{
			s.Serialize(writer, obj);
			return writer.ToString();
		}
	}
	
	/// <summary>
	/// Deserializes an xml string to an opbjec
	/// </summary>
	/// <returns>The deserialize.</returns>
	/// <param name="xml">Xml.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T XmlDeserialize<T>(this string xml) where T : class,new()
	{
		XmlSerializer s = new XmlSerializer(typeof(T));
		using (var reader = new StringReader(xml))
		{
			try
			{
				return (T)s.Deserialize(reader);
			}
			catch
			{ /* Could not be deserialized. Probably was a string */
				return null;
			}
		}
	}
	
	/// <summary>
	/// Removes the z component from a vector 3 and returns a 2d vector. X,Y
	/// </summary>
	/// <returns>The y.</returns>
	/// <param name="vector">Vector.</param>
	public static Vector2 XY(this Vector3 vector)
	{
		return new Vector2(vector.x, vector.y);
	}
	/// <summary>
	/// Removes the y component from a vector 3 and returns a 2d vector. X,Z
	/// </summary>
	/// <returns>The y.</returns>
	/// <param name="vector">Vector.</param>
	public static Vector2 XZ(this Vector3 vector)
	{
		return new Vector2(vector.x, vector.z);
	}
	/// <summary>
	/// Removes the x component from a vector 3 and returns a 2d vector. Y,Z
	/// </summary>
	/// <returns>The y.</returns>
	/// <param name="vector">Vector.</param>
	public static Vector2 YZ(this Vector3 vector)
	{
		return new Vector2(vector.y, vector.z);
	}
	
	/// <summary>
	/// Gets the layer mask if you pass in the name of the layer. Useful for quickly figuring out the correct layer mask. So you can do "Cloud".NameToLayerMask to access the Cloud layer by name first.
	/// </summary>
	/// <returns>The layer mask.</returns>
	/// <param name="name">Name.</param>
	public static int NameToLayerMask(this string name)
	{
		return 1 << LayerMask.NameToLayer(name);
	}
	
	/// <summary>
	/// Gets the child with a specific tag
	/// </summary>
	/// <returns>The child with tag.</returns>
	/// <param name="self">Self.</param>
	/// <param name="tag">Tag.</param>
	public static GameObject GetChildWithTag(this GameObject self, string tag){
		foreach (Transform child in self.transform)
		{
			if(child.gameObject.CompareTag(tag)){
				return child.gameObject;
			}
			GameObject found = GetChildWithTag(child.gameObject, tag);
			if(found!=null){
				return found;
			}
		}
		return null;
	}
	/// <summary>
	/// Gets all children with a specific tag. Returns array of objects containing tag.
	/// </summary>
	/// <returns>The children with tag.</returns>
	/// <param name="self">Self.</param>
	/// <param name="tag">Tag.</param>
	public static GameObject[] GetChildrenWithTag(this GameObject self, string tag){
		List<GameObject> tagChildren = new List<GameObject>();
		foreach (Transform child in self.transform)
		{
			if(child.gameObject.CompareTag(tag)){
				tagChildren.Add(child.gameObject);
			}
			tagChildren.AddRange(GetChildrenWithTag (child.gameObject, tag));
		}
		return tagChildren.ToArray ();
	}
	
	/// <summary>
	/// Gets the parent with a specific tag.
	/// </summary>
	/// <returns>The parent with tag.</returns>
	/// <param name="self">Self.</param>
	/// <param name="tag">Tag.</param>
	public static GameObject GetParentWithTag(this GameObject self, string tag)
	{
		for (Transform t = self.transform; t != null; t = t.parent)
		{
			if (t.CompareTag(tag))
			{
				return t.gameObject;
			}
		}
		return null;
	}
}
