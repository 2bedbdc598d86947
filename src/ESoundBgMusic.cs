/*
 * Names the background tracks: one menu track and three game tracks, numbered 0 to 3.
 */
using UnityEngine;

public enum ESoundBgMusic
{
    music_Menu = 0,
    music_Game1 = 1,
    music_Game2 = 2,
    music_Game3 = 3
}
