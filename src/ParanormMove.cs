using UnityEngine;

/// <summary>
/// Moves left by speed units per frame, bobbing 20 units around its start height.
/// </summary>
public class ParanormMove : MonoBehaviour {

	// Use this for initialization
	private float xpos = 303.1f;
	private float ypos = 224.0f;
	private float speed = 2.0f;

	void Start () {
		ypos = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		print(transform.position);
		xpos -= speed;
		transform.position = new Vector3(xpos,ypos + 20.0f*Mathf.Sin(0.02f*xpos),0.0f);
		// Destroyed once it passes x = -66.1.
		if(transform.position.x < -66.1f){
			Destroy(gameObject);
		}
	}
}
