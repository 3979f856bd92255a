/*
 * Forwards a level-load request to the StartScene on Canvas and plays sound 6 through the SEngine
 * on AudioSource.
 */
using UnityEngine;

public class StartLoading : MonoBehaviour {

	private StartScene SS;

	// Use this for initialization
	void Awake () {
		SS = GameObject.Find("Canvas").GetComponent<StartScene>();
	}

	void Start () {
	}

	void Update () {
	
	}

	public void LoadLevel(){
		SS.LoadLevel();
	}

	public void SlideInSound(){
		GameObject.Find("AudioSource").GetComponent<SEngine>().PlayOneShot(6);
	}

}
