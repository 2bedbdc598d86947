using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.syderex.utils
{
	public static class ListExt
	{
		/// <summary>
		/// An empty list gives default(T); the pick comes from Unity's shared generator.
		/// </summary>
		public static T RandomItem<T>(this List<T> list)
		{
			if(list.Count == 0) return default(T);
			if(list.Count == 1) return list[0];
			return list[UnityEngine.Random.Range(0,list.Count)];
		}
	}
}
