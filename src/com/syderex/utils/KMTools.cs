/*
 * Helpers for immediate-mode GUI buttons scaled from a 1136x640 design layout (swapped in
 * portrait), type-name trimming, and creating child objects reset to the parent's local space and
 * layer.
 */
using UnityEngine;
using System;

namespace com.syderex.utils
{
	public class KMTools
	{

		
		public static bool GUIHiddenButton(float _x, float _y, float _width, float _height)
		{
			// An empty GUIStyle draws no background or border, so only the loaded texture shows.
			GUIStyle style = new GUIStyle();
			return GUI.Button (KMRect (_x, _y, _width, _height), (Resources.Load("AAA") as Texture), style);
		}

		public static bool GUIScaleButton(float _x, float _y, float _width, float _height, string _str)
		{
			return GUI.Button (KMRect (_x, _y, _width, _height), _str);
		}	

		/// <summary>
		/// Maps a rect in design units to pixels. On a 2272x1280 landscape screen, (100,50,200,64)
		/// becomes x=100/1136*2272=200, y=100, w=400, h=128.
		/// </summary>
		public static Rect KMRect(float _x, float _y, float _width, float _height)
		{
			float baseW = 1136;
			float baseH = 640;

			// Portrait screens use a 640x1136 design, so each axis still scales by its own ratio.
			if (Screen.width < Screen.height) 
			{
				baseW = 640;
				baseH = 1136;
			} 

			Rect _rect = new Rect(_x, _y, _width, _height);

			float scaleW = _rect.width/baseW;
			float wRatio = scaleW * Screen.width;

			float scaleH = _rect.height/baseH;
			float hRatio = scaleH * Screen.height;

			float px = _rect.x/baseW * Screen.width;
			float py = _rect.y/baseH * Screen.height;


			return new Rect(px, py, wRatio, hRatio);

		}

		public static float GetMultiScreenScale()
		{
			float baseW = 1136;
			float baseH = 640;
			
			if (Screen.width < Screen.height) 
			{
				baseW = 640;
				baseH = 1136;
			} 

			float screenRatio;
			float bestScreenScale = 1;

			// screenRatio is the width the screen would have at the design aspect for its height.
			// The result is the real width over that: 1136/640*1080≈1917, and 2400/1917 gives
			// about 1.25.
			screenRatio = baseW/baseH * Screen.height;

			bestScreenScale = Screen.width/screenRatio;

			Debug.LogFormat ("------ baseRatio: {0},     resRatio: {1}", screenRatio, bestScreenScale);

			return bestScreenScale;
		}

		/// <summary>
		/// Returns the name of the given type with a leading "UI" or "UnityEngine." prefix removed.
		/// </summary>
		public static string GetTypeName<T>()
		{
			string s = typeof(T).ToString();
			// Only one leading prefix is stripped, so UnityEngine.UI.Image becomes UI.Image.
			if (s.StartsWith("UI")) 
			{
				s = s.Substring(2);
			}
			else if (s.StartsWith("UnityEngine.")) 
			{
				s = s.Substring(12);
			}
			return s;
		}
		
		public static string GetTypeName(UnityEngine.Object obj)
		{
			// Unity's overloaded == makes destroyed objects report Null too.
			if (obj == null) 
				return "Null";
			
			string s = obj.GetType().ToString();
			if (s.StartsWith("UI")) 
			{
				s = s.Substring(2);
			}
			else if (s.StartsWith("UnityEngine.")) 
			{
				s = s.Substring(12);
			}
			return s;
		}
		
		/// <summary>
		/// Add a new child game object.
		/// </summary>
		
		public static GameObject AddChild (GameObject parent)
		{
			return AddChild(parent, true);
		}
		
		/// <summary>
		/// Add a new child game object.
		/// </summary>
		
		public static GameObject AddChild (GameObject parent, bool undo)
		{
			GameObject go = new GameObject();
			
			if (parent != null)
			{
				Transform t = go.transform;
				t.parent = parent.transform;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
				go.layer = parent.layer;
			}
			return go;
		}
		
		/// <summary>
		/// Instantiate an object and add it to the specified parent.
		/// </summary>
		
		public static GameObject AddChild (GameObject parent, GameObject prefab)
		{
            // When a parent is given, the clone's local placement from the prefab is reset and the
            // clone takes the parent's layer.
            GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
			
			if (go != null && parent != null)
			{
				Transform t = go.transform;
				t.parent = parent.transform;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
				go.layer = parent.layer;
			}
			return go;
		}
		
		/// <summary>
		/// Instantiate an object to the specified parent.
		/// </summary>
		
		public static T AddChild<T> (GameObject parent) where T : Component
		{
			// The child is named after the component type through GetTypeName.
			GameObject go = AddChild(parent);
			go.name = GetTypeName<T>();
			return go.AddComponent<T>();
		}
		
		/// <summary>
		/// Instantiate an object to the specified parent.
		/// </summary>
		
		public static T AddChild<T> (GameObject parent, bool undo) where T : Component
		{
			GameObject go = AddChild(parent, undo);
			go.name = GetTypeName<T>();
			return go.AddComponent<T>();
		}
	}
}
