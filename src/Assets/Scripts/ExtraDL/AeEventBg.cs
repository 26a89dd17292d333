/*
 * Names 0 and 1 for the two event background pieces.
 */
using UnityEngine;

public class AeEventBg
{
	public const int EVENTBGL = 0;			//イベントバナー
	public const int EVENTBGR = 1;			//イベント背景
	
}
