/*
 * Counts a ring when an object whose name contains "wagen" enters the trigger. It plays the
 * parent's AudioSource, adds to SimpleGUI.ring and the saved "TotalRings" total, then hides the
 * mesh.
 */
using System;
using UnityEngine;

public class CheckPointScript : MonoBehaviour
{
    /// <summary>
    /// Set on entry so one pass counts only once. MeshEnabled clears it after five seconds, which
    /// lets the checkpoint count again.
    /// </summary>
    private bool Reached;

    private void Start()
    {
        this.Reached = false;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.name.Contains("wagen") && !this.Reached)
        {
            this.transform.parent.GetComponent<AudioSource>().Play();
            this.Reached = true;
            SimpleGUI.ring++;
            PlayerPrefs.SetInt("TotalRings", PlayerPrefs.GetInt("TotalRings") + 1);
            this.GetComponent<MeshRenderer>().enabled = false;
            base.Invoke("MeshEnabled", 5f);
        }
    }

    private void MeshEnabled()
    {
        this.Reached = false;
        this.GetComponent<MeshRenderer>().enabled = true;
    }
}
