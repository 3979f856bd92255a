using UnityEngine;
using UnityEngine.UI;

public class DisconnectionPopout : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Reconnect()
	{
		// Loads the scene named Start by name, so that scene must be listed in the build settings.
		Application.LoadLevel("Start");
	}
}
