// Stand-in for the Chronos time-scale plugin: a small working replacement with only what the game's scripts call.
using System.Collections.Generic;
using UnityEngine;

namespace Chronos
{
	/// <summary>A named clock. Its timeScale is localTimeScale times its parent's timeScale.</summary>
	public class GlobalClock : MonoBehaviour
	{
		public string key;
		public float localTimeScale = 1f;
		public GlobalClock parent;

		static readonly List<GlobalClock> mAll = new List<GlobalClock>();

		void Awake() { mAll.Add(this); }

		public float timeScale
		{
			get { return parent != null ? localTimeScale * parent.timeScale : localTimeScale; }
		}

		/// <summary>Finds the clock with this key, or null. Destroyed clocks equal null and are dropped.</summary>
		public static GlobalClock Find(string clock_key)
		{
			mAll.RemoveAll(clock => clock == null);
			return mAll.Find(clock => clock.key == clock_key);
		}
	}

	/// <summary>A zone clock. A timeline it captures runs at its scale too.</summary>
	public class AreaClock3D : MonoBehaviour
	{
		public float localTimeScale = 1f;

		public float timeScale { get { return localTimeScale; } }

		public void Capture_KM(Timeline timeline, Vector3 position)
		{
			timeline.areaClocks.Add(this);
		}

		public void Release_KM(Timeline timeline)
		{
			timeline.areaClocks.Remove(this);
		}
	}

	/// <summary>An object's own time: its global clock's scale times that of each area clock it is in.</summary>
	public class Timeline : MonoBehaviour
	{
		public string globalClockKey;
		public HashSet<AreaClock3D> areaClocks = new HashSet<AreaClock3D>();
		public float time;

		public float timeScale
		{
			get
			{
				GlobalClock clock = GlobalClock.Find(globalClockKey);
				float scale = clock != null ? clock.timeScale : 1f;
				foreach (AreaClock3D area in areaClocks)
				{
					if (area != null) scale *= area.timeScale;
				}
				return scale;
			}
		}

		public float deltaTime { get { return Time.deltaTime * timeScale; } }

		void Update()
		{
			time += deltaTime;
		}
	}
}
