/*
 * Drives a loading panel's Animator through named triggers, firing ReadyToSlideOut at start. Its
 * public methods advance the topic on the Canvas DBController, load the main scene and play slide
 * sounds 6 and 7 through the SEngine on AudioSource.
 */
using UnityEngine;

public class LoadingPage : MonoBehaviour {

	private Animator self;
	private DBController DBC;

	// Use this for initialization
	void Awake () {
		self = GetComponent<Animator>();
		DBC = GameObject.Find("Canvas").GetComponent<DBController>();
	}

	void Start () {
		self.SetTrigger("ReadyToSlideOut");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SlideIn(){
		self.SetTrigger("SlideIn");
	}

	public void SlideOut(){
		self.SetTrigger("SlideOut");
	}

	public void FastSlide(){
		// FastSlide fires only when DBC.jlist has entries; an empty list falls back to the
		// ordinary SlideIn trigger.
		if(DBC.jlist.Count > 0){
			self.SetTrigger("FastSlide");
		}else{
			SlideIn();
		}
	}

	public void ChangeTopic(){
		DBC.NextTopic();
	}

	public void LoadLevel() {
		Application.LoadLevel("main");
	}

	public void SlideInSound(){
		GameObject.Find("AudioSource").GetComponent<SEngine>().PlayOneShot(6);
	}

	public void SlideOutSound(){
		GameObject.Find("AudioSource").GetComponent<SEngine>().PlayOneShot(7);
	}

}
