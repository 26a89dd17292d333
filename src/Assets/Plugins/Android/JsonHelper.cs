/*
 * Parses JSON into an array with Unity's JsonUtility, which does not read a top-level array. Array
 * text is wrapped as an object with an Items field first, and any other text is read as one object
 * in a one-element array.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public static class JsonHelper
{
	[System.Serializable]
	public class Wrapper<T>
	{
		public T[] Items;
	}
	
	public static T[] FromJsonList<T>(string json)
	{
		json = json.TrimStart(new char[0]);
		json = json.TrimEnd(new char[0]);
		
		if (json.StartsWith("["))
		{
			json = "{\"Items\":" + json;
			// Replaces the last ']' and anything after it with "]}" to close the wrapper; e.g.
			// "[1,2] " becomes {"Items":[1,2]}.
			json = Regex.Replace(json, @"[\]][^\]]*$", "]}");
			
			Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
			return wrapper.Items;
		}
		else
		{
			T[] tmp = new T[1];
			tmp[0] = JsonUtility.FromJson<T>(json);
			return tmp;
		}
	}
	
	public static string ToJsonList<T>(T obj)
	{
		return "[" + JsonUtility.ToJson(obj) + "]";
	}
}
