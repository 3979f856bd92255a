/*
 * Runs the start screen and shows a bottom banner ad when it wakes. A button click rolls a
 * percentage split for two buttons, and Update eases both displayed numbers toward it each frame.
 * After 1.5 seconds the music starts fading and the loading panel gets its SlideIn trigger.
 * LoadLevel loads the main scene asynchronously, and Escape opens the leave confirmation once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using GoogleMobileAds.Api;

public class StartScene : MonoBehaviour {

	private Animator loading;
	private Text PercentageA;
	private Text PercentageB;
	private float tmpA;
	private float tmpB;
	private float percAdigit;
	private float percBdigit;
	private bool enableDigiting;
	private bool BGMFadeOut;
	private SEngine SEn;
	private AudioSource BGMAS;
	private LeaveGame LG;

	// Use this for initialization
	void Awake () {
		PercentageA = GameObject.Find("Canvas/ButtonA/Percentage/Text").GetComponent<Text>();
		PercentageB = GameObject.Find("Canvas/ButtonB/Percentage/Text").GetComponent<Text>();
		PercentageA.enabled = PercentageB.enabled = false;
		loading = GameObject.Find("Canvas/Loading").GetComponent<Animator>();
		SEn = GameObject.Find("AudioSource").GetComponent<SEngine>();
		BGMAS = GameObject.Find("AudioSource/BGM").GetComponent<AudioSource>();
		LG = GameObject.Find("Canvas/Popout").GetComponent<LeaveGame>();
		// The banner view is created, requested and shown here but is not stored in a field.
		BannerView bannerView = new BannerView("YOUR_AD_UNIT_ID", AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        bannerView.Show();
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(enableDigiting){
			// Each frame closes 15% of the remaining gap: from 0 toward 50 the value goes to 7.5,
			// then 13.875.
			tmpA = Mathf.Lerp(tmpA,percAdigit,0.15f);
			tmpB = Mathf.Lerp(tmpB,percBdigit,0.15f);
			PercentageA.text = tmpA.ToString("f1");
			PercentageB.text = tmpB.ToString("f1");

			// Once both are within 0.01, they snap to their targets, easing stops and sound 5
			// plays once.
			if(Mathf.Abs(tmpA-percAdigit)<0.01f && Mathf.Abs(tmpB-percBdigit)<0.01f){
				tmpA = percAdigit;
				tmpB = percBdigit;
				enableDigiting = false;
				SEn.PlayOneShot(5);
			}
		}

		if(BGMFadeOut){
			// At 0.02 per frame, full volume reaches silence after about 50 frames.
			BGMAS.volume -= 0.02f;
		}
		// The leaving flag stops repeated Escape presses from reopening the confirmation.
		if(Input.GetKeyDown(KeyCode.Escape)&&!LG.getIsLeaving()){
			LG.popoutConfirm();
			LG.setIsLeaving(true);
		}
	}

	public void BtnClicked(){
		SEn.PlayOneShot(3);
		PercentageA.enabled = PercentageB.enabled = true;
		
		// A falls between 43 and 57 and B takes the remainder, so A 46.3 gives B 53.7.
		percAdigit = 50.0f + Random.Range(-7f,7f);
		percBdigit = 100.0f - percAdigit;
		enableDigiting = true;
		// The slide-in waits 1.5 seconds whether or not the counters have finished.
		StartCoroutine(WaitAndSlideIn(1.5f));
	}
	
	private IEnumerator WaitAndSlideIn(float waitTime){
		yield return new WaitForSeconds(waitTime);
		SEn.PlayOneShot(6);
		BGMFadeOut = true;
		loading.SetTrigger("SlideIn");
	}

	public void LoadLevel(){
		Application.LoadLevelAsync("main");
	}
}
