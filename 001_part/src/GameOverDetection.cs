/*
 * Sets SimpleGUI.IsOver when a "wagen" object collides, unless the game was already marked
 * complete.
 */
using System;
using UnityEngine;

public class GameOverDetection : MonoBehaviour
{
    private void Start()
    {
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name.Contains("wagen") && !SimpleGUI.IsComplete)
        {
            SimpleGUI.IsOver = true;
            print("GameOver");
        }
    }
}
