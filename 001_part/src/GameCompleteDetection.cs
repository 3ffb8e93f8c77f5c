/*
 * Marks the game complete when a "wagen" object collides while the game is not over and
 * SimpleGUI.speed is below 0.4.
 */
using System;
using UnityEngine;

public class GameCompleteDetection : MonoBehaviour
{
    private void Start()
    {
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name.Contains("wagen") && !SimpleGUI.IsOver && SimpleGUI.speed < 0.4f)
        {
            SimpleGUI.IsComplete = true;
            print("Complete ...");
        }
    }
}
