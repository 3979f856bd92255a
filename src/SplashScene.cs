using UnityEngine;

public class SplashScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Probably called by an animation event at the end of the splash.
	/// </summary>
	public void LoadLevel() {
		Application.LoadLevel("Start");
	}
}
