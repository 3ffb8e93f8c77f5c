/*
 * Enables the RideLoopingBahn on the same GameObject once SimpleGUI.IsStart becomes true.
 */
using UnityEngine;

public class abc : MonoBehaviour {

    RideLoopingBahn RollerScript ;
	
	void Start () {
		RollerScript = GetComponent<RideLoopingBahn>();
	}
	
	void Update () {
	    if(SimpleGUI.IsStart)
	    {
	        RollerScript.enabled = true;
	    }
	}
}
