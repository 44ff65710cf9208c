/*
 * Holds a static game-over hook that GameManager.OngameOver raises with EventArgs.Empty.
 */
using System;
using UnityEngine;

public class GameEvent {
    public static System.EventHandler OnGameOver;
}
