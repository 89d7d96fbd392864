/*
 * Scene identifiers numbered 0 to 3 in the listed order.
 */
using UnityEngine;

public enum SCENE
{
    Scene_InitialLoad =	0,
	Scene_Loading,
	Scene_Title,
	Scene_Game
}
