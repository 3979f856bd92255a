using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LitJson;

/// <summary>
/// Compares the server version with Application.version part by part and sends outdated players to
/// the store.
/// </summary>
public class verchk : MonoBehaviour {

	public Text word;
	public GameObject DisconPopout;
	public string[] splitdbver;
	public string[] splitlocalver;

	// Use this for initialization
	IEnumerator Start () {

		DisconPopout.SetActive(false);
		WWW www = new WWW("http://games.example/api/entolh/surver/");
		yield return www;
		print(www.text);
		bool same = true;
		// An empty reply counts as no connection and shows the popup after 10 s.
		if(www.text == string.Empty){
			StartCoroutine(WaitAndPopoutDiscon(10.0f));
		}else{
			if(same){
				JsonData jobj = JsonMapper.ToObject(www.text);
				splitdbver = jobj["ver"].ToString().Split('.');
				splitlocalver = Application.version.Split('.');
			}
			// Loops over the server's parts only; the first differing part decides, so server 1.3
			// against local 1.2.9 is outdated. A part the local version lacks counts as 0.
			for(int i=0;i<splitdbver.Length;i++){
				// int.Parse throws on a non-numeric part.
				int localpart = i<splitlocalver.Length ? int.Parse(splitlocalver[i]) : 0;
				if(int.Parse(splitdbver[i])>localpart){
					same = false;
					break;
				}
				if(int.Parse(splitdbver[i])<localpart){
					break;
				}
			}
			if(same){
				print("same");
				// Up to date: the checker hides itself.
				gameObject.SetActive(false);
			}else{
				print("not the same");
				word.text = "請更新至最新版本";
				StartCoroutine(WaitAndOpenURL(2.5f));
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private IEnumerator WaitAndOpenURL(float waitTime){
		yield return new WaitForSeconds(waitTime);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.SolraVia.selection");
	}

	private IEnumerator WaitAndPopoutDiscon(float waitTime){
		yield return new WaitForSeconds(waitTime);
		DisconPopout.SetActive(true);
	}
}
