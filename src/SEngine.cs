using UnityEngine;

/// <summary>
/// Clips load in Awake so callers in other Start methods find them ready.
/// </summary>
public class SEngine : MonoBehaviour {

	public AudioClip[] ses;
	private AudioSource AS;

	// Use this for initialization
	void Awake () {
		ses = Resources.LoadAll<AudioClip>("SE");
		AS = GetComponent<AudioSource>();
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayOneShot(int index){
		// index must be inside ses, or the array lookup throws.
		AS.PlayOneShot(ses[index]);
	}
}
