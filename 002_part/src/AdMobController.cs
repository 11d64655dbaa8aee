/*
 * Repeatedly checks for an internet connection and, when a web request succeeds, creates an
 * Android Java plugin object. Update starts ShowAd only when no run is active. Each run keeps the
 * executing flag set for at least ten seconds, so the checks repeat roughly every ten seconds plus
 * the request time.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class AdMobController : MonoBehaviour {
	static AdMobController s_Controller = null;
	static AndroidJavaObject jo;
	WWW www;
	
	bool adCalled;
	
	bool executing;
	
	public virtual IEnumerator ShowAd() {
		executing = true;
		Debug.Log("Execution Started");
		
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			www = new WWW("http://www.google.com");
			
			yield return www;
			
			if(www.error != null) {
				s_Controller = this;
				// A failed request clears both the plugin object and adCalled, so the next
				// successful run creates a fresh object.
				jo = null;
				adCalled = false;
			}
			else {
				s_Controller = this;
				// The plugin object is created once while the requests keep succeeding.
				if(!adCalled)
					jo = new AndroidJavaObject("com.example.admob.admob");
				adCalled = true;
			}
		}
		
		yield return new WaitForSeconds(10);
		Debug.Log("Execution Ended");
		executing = false;
	}
	
	public virtual void Update () {
		if(!executing) {
			StartCoroutine(ShowAd());
		}
	}
}
