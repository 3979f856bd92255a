/*
 * Copies a UI Text's string into the attached TextMesh in black, breaking lines after every
 * newlinecharnum characters.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITestMesh : MonoBehaviour {

	public int newlinecharnum;
	private TextMesh TM;

	// Use this for initialization
	void Awake () {
		TM = GetComponent<TextMesh>();
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void inputStr(Text input){
		// Length-1 avoids a trailing break at an exact multiple: 10 characters at width 5 give one
		// break.
		int iter = (input.text.Length-1)/newlinecharnum;
		string outstr = input.text;
		for(int i=0;i<iter;i++){
			// The +i skips newlines already inserted, so at width 5 the breaks land at 5, then 11.
			outstr = outstr.Insert(newlinecharnum*(i+1)+i,"\n");
		}
		TM.text = outstr;
		TM.color = Color.black;
	}

}
