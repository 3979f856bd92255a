/*
 * Adds frame time each Update and, once past totaltime (10 seconds), fires Peek on one of three
 * Paranorm animators chosen at random.
 */
using UnityEngine;

public class ParaPeek : MonoBehaviour {

	private Animator[] Paras = new Animator[3];
	public float timer;
	private float totaltime = 10.0f;

	// Use this for initialization
	void Awake () {
		for(int i=0;i<Paras.Length;i++){
			Paras[i] = GameObject.Find("Canvas/ParaGroup/Paranorm"+i.ToString()).GetComponent<Animator>();
		}
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer>totaltime){
			// The integer Range excludes its upper bound, so the index is 0, 1 or 2.
			Paras[Random.Range(0,Paras.Length)].SetTrigger("Peek");
			timer = 0.0f;
		}
	}

	/// <summary>
	/// Pushes the next peek a full 10 seconds away.
	/// </summary>
	public void ZeroTimer(){
		timer = 0.0f;
	}

}
