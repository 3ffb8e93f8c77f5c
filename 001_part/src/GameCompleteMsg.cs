/*
 * On the first collision with a "wagen" object before game over, shows Obj and hides it two
 * seconds later.
 */
using System;
using UnityEngine;

public class GameCompleteMsg : MonoBehaviour
{
    public GameObject Obj;

    /// <summary>
    /// Never reset, so the message appears at most once per component instance.
    /// </summary>
    private bool once;

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name.Contains("wagen") && !SimpleGUI.IsOver && !this.once)
        {
            this.Obj.SetActive(true);
            base.Invoke("MsgEnd", 2f);
            this.once = true;
        }
    }

    private void MsgEnd()
    {
        this.Obj.SetActive(false);
    }
}
