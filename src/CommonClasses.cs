/*
 * Plain data holders for level progress and for which time-skill buttons a level offers;
 * CommonClass has no members.
 */
using System;


public class CommonClass
{
    
}

/// <summary>
/// 大关卡数据
/// </summary>
public class BigLevelData
{
    public int bigLevelNum;
    public int starCount;
    public bool isUnlocked;
    /// <summary>
    /// Levels start locked unless the caller passes true.
    /// </summary>
    public BigLevelData(int big_num, int star_count, bool is_unlocked = false)
    {
        bigLevelNum = big_num;
        starCount = star_count;
        isUnlocked = is_unlocked;
    }
}

/// <summary>
/// 小关卡级数据
/// </summary>
public class SmallLevelData
{
    public int bigLevelNum;
    public int smallLevelNum;
    public int starCount;

    public bool isUnlocked;
    public bool isFinished;

    /// <summary>
    /// Both the unlocked flag and the finished flag default to false.
    /// </summary>
    public SmallLevelData(int big_num, int small_num, int star_count, 
        bool is_unlocked = false, bool is_finished = false)
    {
        bigLevelNum = big_num;
        smallLevelNum = small_num;
        starCount = star_count;

        isUnlocked = is_unlocked;
        isFinished = is_finished;
    }
}

/// <summary>
/// 关卡技能配置文件
/// </summary>
public class LevelSkillConfig
{
    public string levelID;
    public bool isBtnRewind;
    public bool isBtnStop;
    public bool isBtnSlow;
    public bool isBtnSpeed;
    public bool isBtnPlayerInTime;

    /// <summary>
    /// Each flag string is parsed as an integer and then converted, so "0" gives false and any
    /// other integer, such as "1" or "2", gives true; a null string converts to 0 and so to false,
    /// while non-numeric text makes Convert.ToInt32 throw a FormatException.
    /// </summary>
    public LevelSkillConfig(string level_id, string is_rewind, string is_stop, 
        string is_slow, string is_speed, string is_intime)
    {
        levelID = level_id;
        isBtnRewind = Convert.ToBoolean(Convert.ToInt32(is_rewind));
        isBtnStop = Convert.ToBoolean(Convert.ToInt32(is_stop));
        isBtnSlow = Convert.ToBoolean(Convert.ToInt32(is_slow));
        isBtnSpeed = Convert.ToBoolean(Convert.ToInt32(is_speed));
        isBtnPlayerInTime = Convert.ToBoolean(Convert.ToInt32(is_intime));
    }
}
