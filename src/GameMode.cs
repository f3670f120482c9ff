/*
 * Names the screens and modes that the game moves between.
 */
using UnityEngine;

public enum GameMode {
	Classic,
	VS,
	ONLINE,
	ONLINE_VS,
	ONLINE_COOP,
	ONLINE_READY,
	SHOP,
	Rank,
	Main,
	AboutUs,
	Language
}
