/*
 * Finds three child trains in Awake and caches their Animation components, then Start plays the
 * loop clip on the first train and a separate init clip on each of the other two. Once the level
 * has run for more than three seconds, Update restarts the loop clip on any train that has stopped
 * playing.
 */
using UnityEngine;

public class RideLoopingBahn : MonoBehaviour {
	
	GameObject zug_01 ;
	GameObject zug_02 ;
	GameObject zug_03 ;
	
	Animation zug_01_anim ;
	Animation zug_02_anim ;
	Animation zug_03_anim ;
	
	void Awake() {
		zug_01 = transform.Find("loopingbahn_zug1").gameObject ;
		zug_02 = transform.Find("loopingbahn_zug2").gameObject ;
		zug_03 = transform.Find("loopingbahn_zug3").gameObject ;
		
		zug_01_anim = zug_01.GetComponent<Animation>() ;
		zug_02_anim = zug_02.GetComponent<Animation>() ;
		zug_03_anim = zug_03.GetComponent<Animation>() ;
	}
	
	// Use this for initialization
	void Start () {
		zug_01_anim.Play("fahren_loop") ;
		zug_02_anim.Play("init1") ;
		zug_03_anim.Play("init2") ;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.timeSinceLevelLoad > 3.0f) {
			if (!zug_01_anim.IsPlaying("fahren_loop")) {
				zug_01_anim.Play("fahren_loop") ;
			}
			// A train still playing its init clip is left alone, so it joins the loop only after
			// that clip ends.
			if (!zug_02_anim.IsPlaying("init1") && !zug_02_anim.IsPlaying("fahren_loop")) {
				zug_02_anim.Play("fahren_loop") ;
			}
			if (!zug_03_anim.IsPlaying("init2") && !zug_03_anim.IsPlaying("fahren_loop")) {
				zug_03_anim.Play("fahren_loop") ;
			}
		}
	}
}
