using UnityEngine;

/// <summary>
/// The sound effects that SoundController loads, in its load order, numbered from 0.
/// </summary>
public enum ESoundFX
{
    sound_alllevelcompleted = 0,
    sound_button = 1,
    sound_canon = 2,
    sound_click = 3,
    sound_deadelectric = 4,
    sound_deadpalus = 5,
    sound_failed = 6,
    sound_finishgate = 7,
    sound_getkey = 8,
    sound_getstar = 9,
    sound_handle = 10,
    sound_jump = 11,
    sound_levelunlock = 12,
    sound_pushobject = 13,
    sound_succeed = 14,
    sound_timeback = 15,
    sound_timechange = 16,
    sound_timeslowdown = 17,
    sound_timespeedup = 18,
    sound_timestop = 19,
    sound_walk = 20
}
