/*
 * Names the short sound effects for taps, marks, time and attacks.
 */
using UnityEngine;

public enum SoundEffectType {
	ButtonClick,
	Fail,
	TimesUp,
	Blocking,
	CorrectMark,
	Clock,
	VSAttack,
	WrongMark,
	NearNoTime
}
