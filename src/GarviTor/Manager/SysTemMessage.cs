/*
 * Declares an empty class in GarviTor.Manager with no members or behavior.
 */
using UnityEngine;
using GarviTor;

namespace GarviTor.Manager
{
	public class SysTemMessage 
    {
	
	}
}
