/*
 * Destroys all children of a transform and returns it for chaining; destruction completes at frame
 * end.
 */
using System;
using UnityEngine;

namespace com.syderex.utils
{
	public static class TransformEx
	{
		public static Transform Clear(this Transform transform)
        {
			foreach (Transform child in transform)
        	{
            	UnityEngine.Object.Destroy(child.gameObject);
        	}
        	return transform;
       	}
	}
}
