/*
 * Lists the online modes: unknown, cooperative, versus and relax.
 */
using UnityEngine;

public enum OnlineGameMode {
	UNKNOWN,
	COOP,
	VS,
	RELAX
}
