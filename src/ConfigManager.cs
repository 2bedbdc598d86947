/*
 * Keeps level progress, audio volumes and a rating flag in static fields, and saves them to
 * PlayerPrefs as JSON strings keyed by enum member names. LoadAllConfig must run before any level
 * query, since those index the dictionaries directly. It either builds a fresh layout of 4 big
 * levels with 5 small levels each, or reads the saved state, and then loads the skill table and
 * sets isReady. Progress changes go through FinishAndUnlockNextLevel and UnlockPurchasedBigLevel,
 * which update the shared dictionaries and then call SaveAllConfig to write everything back.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using com.syderex.utils;
using Newtonsoft.Json;
using UnityEngine;

public class ConfigManager : MonoBehaviour
{
	/// <summary>
	/// Big levels are keyed "1" to "4", and small levels in smallLevelData are keyed "big_small",
	/// for example "2_3".
	/// </summary>
	public static Dictionary<string, BigLevelData> bigLevelData = null;

	public static Dictionary<string, SmallLevelData> smallLevelData;

	public static Dictionary<string, LevelSkillConfig> allLevelSkillsConfig;

	public static float soundVolume;

	public static float bgMusicVolume;

	public static bool isRated;

	/// <summary>
	/// Set true only at the very end of LoadAllConfig, after the skill table is built.
	/// </summary>
	public static bool isReady;

	public static void LoadAllConfig()
	{
		// A saved small-level entry marks an existing save; without one, the state is treated as a
		// first run.
		if (!HasKey(EPlayerPrefEnum.SMALL_LEVEL_DATA))
		{
			UnityEngine.Debug.Log("Config Manger InitAllData()");
			InitAllData();
		}
		else
		{
			UnityEngine.Debug.Log("Config Manger LoadAllConfig.....");
			// Each value falls back to its default when its key is missing, so a save that lacks
			// the volume keys still loads with volume 1.
			bigLevelData = GetConfigVar(EPlayerPrefEnum.BIG_LEVEL_DATA, default(Dictionary<string, BigLevelData>));
			smallLevelData = GetConfigVar(EPlayerPrefEnum.SMALL_LEVEL_DATA, default(Dictionary<string, SmallLevelData>));
			soundVolume = GetConfigVar(EPlayerPrefEnum.SOUND_VOLUME, 1f);
			bgMusicVolume = GetConfigVar(EPlayerPrefEnum.BGMUSIC_VOLUME, 1f);
			isRated = GetConfigVar(EPlayerPrefEnum.IS_RATED, false);
			UnityEngine.Debug.Log(".....bgMusicVolume: " + bgMusicVolume);
		}
		InitLevelSkillsData();
		isReady = true;
	}

	public static void SaveAllConfig()
	{
		SaveAndSerialize(EPlayerPrefEnum.BIG_LEVEL_DATA, bigLevelData);
		SaveAndSerialize(EPlayerPrefEnum.SMALL_LEVEL_DATA, smallLevelData);
		SaveAndSerialize(EPlayerPrefEnum.SOUND_VOLUME, soundVolume);
		SaveAndSerialize(EPlayerPrefEnum.BGMUSIC_VOLUME, bgMusicVolume);
	}

	/// <summary>
	/// Checks the key first, so a missing entry yields defVal instead of deserializing a key that
	/// is not stored.
	/// </summary>
	private static T GetConfigVar<T>(EPlayerPrefEnum prefEnum, [Optional] T defVal)
	{
		if (HasKey(prefEnum))
		{
			return LoadAndDeserialize<T>(prefEnum);
		}
		return defVal;
	}

	public static void SaveAndSerialize(EPlayerPrefEnum pref, object value)
	{
		// The value is stored under the enum member's name as JSON, and LoadAndDeserialize reads
		// the same name back.
		setString(pref.ToString(), JsonConvert.SerializeObject(value));
	}

	public static T LoadAndDeserialize<T>(EPlayerPrefEnum pref)
	{
		string str = getString(pref.ToString());
		return JsonConvert.DeserializeObject<T>(str);
	}

	private static string getString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	private static void setString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	internal static bool HasKey(EPlayerPrefEnum key)
	{
		return PlayerPrefs.HasKey(key.ToString());
	}

	public static void InitAllData()
	{
		bigLevelData = new Dictionary<string, BigLevelData>();
		smallLevelData = new Dictionary<string, SmallLevelData>();
		// Builds 4 big levels with 5 small levels each, giving 20 small entries, all locked with
		// zero stars.
		for (int i = 1; i <= 4; i++)
		{
			BigLevelData bigLevel = new BigLevelData(i, 0, false);
			if (i == 1)
			{
				bigLevel.isUnlocked = true;
			}
			bigLevelData.Add($"{i}", bigLevel);
			for (int j = 1; j <= 5; j++)
			{
				smallLevelData.Add($"{i}_{j}", new SmallLevelData(i, j, 0, false, false));
			}
		}
		// Only big level 1 and its first two small levels start unlocked.
		DoUnlockBigLevel(1);
		DoUnlockSmallLevel(1, 1);
		DoUnlockSmallLevel(1, 2);
		soundVolume = 1f;
		bgMusicVolume = 1f;
		isRated = false;
		// Saving at once means the next launch finds the small-level key and takes the load
		// branch.
		SaveAllConfig();
	}

	public static int GetAllStarCount()
	{
		int starCount = 0;
		foreach (KeyValuePair<string, SmallLevelData> item in smallLevelData)
		{
			starCount += item.Value.starCount;
		}
		return starCount;
	}

	public static int CalBigLevelStarCount(int big_level_num)
	{
		int starCount = 0;
		for (int i = 1; i <= 5; i++)
		{
			starCount += GetSmallLevelStarCount(big_level_num, i);
		}
		return starCount;
	}

	public static int GetSmallLevelStarCount(int big_level_num, int small_level_num)
	{
		string key = $"{big_level_num}_{small_level_num}";
		// The dictionary indexer throws KeyNotFoundException for any key outside "1_1" to "4_5".
		return smallLevelData[key].starCount;
	}

	public static void FinishAndUnlockNextLevel(int big_level_num, int small_level_num, int star_count)
	{
		string bigLevelKey = $"{big_level_num}";
		string levelKey = $"{big_level_num}_{small_level_num}";
		UnityEngine.Debug.LogFormat("FinishAndUnlockNextLevel: {0}", levelKey);
		smallLevelData[levelKey].bigLevelNum = big_level_num;
		smallLevelData[levelKey].smallLevelNum = small_level_num;
		smallLevelData[levelKey].isUnlocked = true;
		smallLevelData[levelKey].isFinished = true;
		// Stars only ever rise, so replaying with fewer stars keeps the best score. The big
		// level's total is then recomputed as the sum of its five small levels.
		if (star_count > smallLevelData[levelKey].starCount)
		{
			smallLevelData[levelKey].starCount = star_count;
			bigLevelData[bigLevelKey].starCount = CalBigLevelStarCount(big_level_num);
		}
		int nextBigLevelNum = big_level_num;
		int nextSmallLevelNum = small_level_num + 1;
		// Example: finishing 2_5 gives 2_6, which wraps to 3_1. Finishing 4_5 wraps past the last
		// big level, so progress is saved and the completion handler runs instead.
		if (nextSmallLevelNum > 5)
		{
			nextSmallLevelNum = 1;
			nextBigLevelNum = big_level_num + 1;
			if (nextBigLevelNum > 4)
			{
				SaveAllConfig();
				GameController.Instance.CompletedAllLevels();
				return;
			}
			// No small level is unlocked directly on this path. The loop below opens the next big
			// level and its first small level once every small level of the previous big level is
			// finished.
			GlobalManager.recentUnlockLevelNum = nextBigLevelNum;
			UnityEngine.Debug.Log("================= Pre CheckAndUnlockNextBigLevel() ");
		}
		else
		{
			DoUnlockSmallLevel(nextBigLevelNum, nextSmallLevelNum);
		}
		// Every big level from 2 to 4 is rechecked, not only the next one.
		for (int i = 1; i <= 4; i++)
		{
			CheckAndUnlockBigLevel(i);
		}
		SaveAllConfig();
	}

	private static void DoUnlockBigLevel(int big_level_num)
	{
		if (big_level_num <= 4)
		{
			bigLevelData[big_level_num.ToString()].isUnlocked = true;
		}
	}

	private static void DoUnlockSmallLevel(int big_level_num, int small_level_num)
	{
		string key = $"{big_level_num}_{small_level_num}";
		smallLevelData[key].isUnlocked = true;
	}

	public static int GetUnlockRequireStarNum(int big_level_num)
	{
		int result = 0;
		// Any number other than 5 to 8 returns 0.
		switch (big_level_num)
		{
		case 5:
			result = 60;
			break;
		case 6:
			result = 75;
			break;
		case 7:
			result = 90;
			break;
		case 8:
			result = 105;
			break;
		}
		return result;
	}

	public static int GetMaxUnlockedLevel()
	{
		int maxUnlockedLevel = 0;
		// Returns the highest unlocked index, not a count, and 0 if no level is unlocked.
		for (int i = 1; i <= 4; i++)
		{
			string key = $"{i}";
			if (bigLevelData[key].isUnlocked)
			{
				maxUnlockedLevel = i;
			}
		}
		return maxUnlockedLevel;
	}

	/// <summary>
	/// Opens a big level and all five of its small levels at once, whatever their finish state.
	/// Numbers above 4 do nothing and save nothing.
	/// </summary>
	public static void UnlockPurchasedBigLevel(int big_level_num)
	{
		if (big_level_num <= 4)
		{
			DoUnlockBigLevel(big_level_num);
			for (int i = 1; i <= 5; i++)
			{
				DoUnlockSmallLevel(big_level_num, i);
			}
			SaveAllConfig();
		}
	}

	private static void CheckAndUnlockBigLevel(int big_level_num)
	{
		if (big_level_num > 1 && big_level_num <= 4)
		{
			bool isPreviousFinished = true;
			for (int j = 1; j <= 5; j++)
			{
				// Big level N opens only when all five small levels of N-1 are finished.
				string key = $"{big_level_num - 1}_{j}";
				if (!smallLevelData[key].isFinished)
				{
					isPreviousFinished = false;
				}
			}
			if (isPreviousFinished)
			{
				DoUnlockBigLevel(big_level_num);
				DoUnlockSmallLevel(big_level_num, 1);
			}
		}
	}

	private static void InitLevelSkillsData()
	{
		// Each CSV row becomes one entry keyed by its LevelID column, and Add throws
		// ArgumentException if two rows share a LevelID. The table is rebuilt on every
		// LoadAllConfig call.
		List<Dictionary<string, object>> list = KMCSVReader.Read("LevelSkillsConfig");
		allLevelSkillsConfig = new Dictionary<string, LevelSkillConfig>();
		for (int i = 0; i < list.Count; i++)
		{
			LevelSkillConfig value = new LevelSkillConfig(list[i]["LevelID"].ToString(), list[i]["BtnRewind"].ToString(), list[i]["BtnStop"].ToString(), list[i]["BtnShow"].ToString(), list[i]["BtnSpeed"].ToString(), list[i]["BtnPlayerInTime"].ToString());
			allLevelSkillsConfig.Add(list[i]["LevelID"].ToString(), value);
		}
	}
}
