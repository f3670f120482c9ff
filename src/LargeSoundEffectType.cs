/*
 * Names the longer sound effects: the end of a versus game, a won round and game over.
 */
using UnityEngine;

public enum LargeSoundEffectType {
	GameVSEnd,
	WinRound,
	GameOver
}
