using UnityEngine;

/// <summary>
/// Drifts left 0.05 per frame on a sine wave with a random phase, so figures don't bob in step.
/// </summary>
public class ParanormMove2 : MonoBehaviour {

	private float xpos = 4.8f;
	private float ypos = 224.0f;
	private float rndf;
	private float speed = 0.05f;

	// Use this for initialization
	void Start () {
		ypos = transform.position.y;
		rndf = Random.Range(-2.0f,2.0f);
	}
	
	// Update is called once per frame
	void Update () {
		xpos -= speed;
		transform.position = new Vector3(xpos,ypos + 1.0f*Mathf.Sin(0.5f*(xpos+rndf)),0.0f);
		if(transform.position.x < -4.8f){
			Destroy(gameObject);
		}
	}

}
