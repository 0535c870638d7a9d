/*
 * Holds one public string field, pos, on a Unity component.
 */
using UnityEngine;

public class ActivePathCollectionPosition : MonoBehaviour 
{
	public string pos;
}
