/*
 * Names the stored preference entries: level data, two volume settings and a rated flag.
 */
using UnityEngine;

public enum EPlayerPrefEnum
{
    BIG_LEVEL_DATA = 0,
    SMALL_LEVEL_DATA = 1,
    SOUND_VOLUME = 2,
    BGMUSIC_VOLUME = 3,
    IS_RATED = 4
}
