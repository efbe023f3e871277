/*
 * Empty component; the spin column action toggles its enabled flag per highlighted slot.
 */
using UnityEngine;

public class IconFrame : MonoBehaviour 
{	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
