/*
 * On each OnGUI call, counts every object FindObjectsOfType returns for UnityEngine.Object,
 * grouped by runtime type name, and lists the counts as labels so growing types stand out.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Object = UnityEngine.Object;

public class DetectLeaks : MonoBehaviour 
{
	void OnGUI () 
	{
		Object[] allObjects = FindObjectsOfType(typeof(Object) );
		Dictionary<string, int> counters = new Dictionary<string, int>();
		foreach (Object obj in allObjects) 
		{
			string name = obj.GetType().ToString();
			if (counters.ContainsKey(name)) 
			{
				counters[name]++;
			} else 
			{
				counters[name] = 1;
			}
		}
		
		// display
		List<KeyValuePair<string, int>> pairs = new List<KeyValuePair<string, int>>(counters);
		pairs.Sort(delegate(KeyValuePair<string, int> firstPair,KeyValuePair<string, int> nextPair)
		           {
			// Compares the second pair against the first, so the list is sorted by count from
			// largest to smallest.
			return nextPair.Value.CompareTo(firstPair.Value);
		}
		           );
		foreach (KeyValuePair<string, int> item in pairs) 
		{
			GUILayout.Label(item.Key+": "+item.Value );
		}
	}
}
