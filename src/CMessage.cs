/*
 * Empty class with only a parameterless constructor; it holds no data or behaviour.
 */
using UnityEngine;

public class CMessage
{
	public CMessage()
	{
	}
}
