/*
 * Lists the states a game can be in: paused, started, ended or ready.
 */
using UnityEngine;

public enum GameStatus { PAUSED, STARTED, ENDED, Ready }
