using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.syderex.utils
{
	public static class ListExt
	{
		/// <summary>
		/// An empty list gives default(T); each call seeds a new generator from the current
		/// millisecond.
		/// </summary>
		public static T RandomItem<T>(this List<T> list)
		{
			if(list.Count == 0) return default(T);
			if(list.Count == 1) return list[0];
			var random = new System.Random(DateTime.Now.Millisecond);
			return list[random.Next(0,list.Count)];
		}
	}
}
