/*
 * Runs a two-option survey screen. Start loads an interstitial ad, fetches a JSON list of
 * questions, shuffles it and shows questions one at a time, indexed by counter. Each answer adds
 * the question id to OptA or OptB, and Update animates the vote percentages until they settle.
 * From counter 20 on, a closing question is shown instead. Answering it joins both id lists into
 * one request URL, clears the question list and sends the request. A first-option answer then
 * tries a rewarded video, retrying if none is ready, and opens the feedback page once the ad
 * finishes or is skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using LitJson;
using GoogleMobileAds.Api;

public class DBController : MonoBehaviour
{
    #region Txt variables
    Text Option1Text;   //選項一
    Text Option2Text;   //選項二

    Text TopicText;

    Text PercentageA;   //左邊的百分比
    Text PercentageB;   //右邊的百分比

    Text Asker;

    Text uploadingText;
    #endregion

    #region GameObjects
    GameObject NextBtn;
    GameObject FeedbackPage;

    GameObject uploading;

    Animator Loading;

    SEngine SEn;

    LeaveGame LG;
    #endregion
    #region Other variables

    /// <summary>
    /// Set by DisplayPercentage. Update clears it once both animated values are within 0.01 of
    /// their targets.
    /// </summary>
    private bool enableDigiting = false;
    /// <summary>
    /// Targets that the animation eases toward. They always sum to 100, because one of them is set
    /// as 100 minus the other.
    /// </summary>
    private float percAdigit;                   //要display的(非動畫)
    private float percBdigit;
    /// <summary>
    /// Reset to 0 in DisplayPercentage, so each answer animates up from zero.
    /// </summary>
    private float tmpA;                         //過渡值(動畫)
    private float tmpB;

    [Serializable]
    public class Question
    {
        public string id;
        /// <summary>
        /// Every field is kept as the text read from JSON. id, Count1 and Count2 are later passed
        /// to int.Parse or float.Parse, so they must hold numeric text.
        /// </summary>
        public string Topic, Option1, Count1, Option2, Count2, Asking, Times;
    }

    
    /// <summary>
    /// Counts failed readiness checks in ShowRewardedAd. Retrying stops on the sixth failure.
    /// </summary>
    int reconnectCount = 0;

    /// <summary>
    /// Starts at -1 because Start calls NextTopic, which increments before indexing, so the first
    /// question shown is jlist[0]. Values of 20 and above select the closing question.
    /// </summary>
    public int counter = -1;
    public List<Question> jlist = new List<Question>();

    /// <summary>
    /// Ids of questions answered with the first or second option. upload drains both lists when it
    /// builds its request.
    /// </summary>
    public List<string> OptA = new List<string>();
    public List<string> OptB = new List<string>();

    /// <summary>
    /// requestLeaderboard shows this ad and then reloads it, so the next Show has a fresh load
    /// requested.
    /// </summary>
    private InterstitialAd ADLB;
    private AdRequest ADLBreq;
    #endregion


    /// <summary>
    /// Finds the UI by hierarchy path. If a path is missing, Find returns null and the following
    /// GetComponent call throws. Percentages, asker, the Next button and the uploading panel stay
    /// hidden until a question is answered or shown.
    /// </summary>
    void Awake()    //初始：path的option, count, topic, asker
    {
        Option1Text = GameObject.Find("Canvas/ButtonA/Text").GetComponent<Text>();
        Option2Text = GameObject.Find("Canvas/ButtonB/Text").GetComponent<Text>();

        TopicText = GameObject.Find("Canvas/Msg/Topic").GetComponent<Text>();

        PercentageA = GameObject.Find("Canvas/ButtonA/Percentage/Text").GetComponent<Text>();
        PercentageB = GameObject.Find("Canvas/ButtonB/Percentage/Text").GetComponent<Text>();

        Asker = GameObject.Find("Canvas/Msg/Asker").GetComponent<Text>();

        Asker.enabled = PercentageB.enabled = PercentageA.enabled = false;

        NextBtn = GameObject.Find("Canvas/Msg/Next");
        NextBtn.SetActive(false);

        Loading = GameObject.Find("Canvas/Loading").GetComponent<Animator>();

        SEn = GameObject.Find("AudioSource").GetComponent<SEngine>();

        FeedbackPage = GameObject.Find("Canvas/FeedbackPage");

        uploading = GameObject.Find("Canvas/Uploading");
        // The child Text is cached while the panel is still active. After that, the panel is
        // reached only through these fields.
        uploadingText = uploading.GetComponentInChildren<Text>();
        uploading.SetActive(false);

        LG = GameObject.Find("Canvas/Popout").GetComponent<LeaveGame>();

    }

    /// <summary>
    /// The loading page slides out and the buttons are enabled only after the fetch coroutine ends.
    /// If the fetch failed, jlist is empty and NextTopic just advances counter and returns.
    /// </summary>
    IEnumerator Start() //得到http回傳值
    {
        ADLB = new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
        ADLBreq = new AdRequest.Builder().Build();
        ADLB.LoadAd(ADLBreq);

        FeedbackPage.SetActive(false); //一開始不顯示
        // Yielding on StartCoroutine suspends Start until the request and the parsing have both
        // finished.
        yield return StartCoroutine(ParseJsonArray(new WWW("http://quiz-server.example/api/entolh/survey/?invoke-20.html")));  //得到DB資訊
        Loading.GetComponent<LoadingPage>().SlideOut();

        Option1Text.GetComponentInParent<Button>().enabled = Option2Text.GetComponentInParent<Button>().enabled = true;     //enable buttons

        NextTopic();

    }
  
    void Update()
    {
        if (enableDigiting)
        {
            // Each frame covers 15% of the remaining gap, so the speed depends on frame rate.
            // Easing from 0 toward 62.5 gives 9.4 after the first frame and about 17.3 after the
            // second.
            tmpA = Mathf.Lerp(tmpA, percAdigit, 0.15f); //數字動畫
            tmpB = Mathf.Lerp(tmpB, percBdigit, 0.15f);

            PercentageA.text = tmpA.ToString("f1"); //顯示數字
            PercentageB.text = tmpB.ToString("f1");

            // The sound plays once per answer, because the flag is cleared in the same step.
            if (Mathf.Abs(tmpA - percAdigit) < 0.01f && Mathf.Abs(tmpB - percBdigit) < 0.01f) //動畫停止：兩數字很接近時 
            {
                enableDigiting = false;
                SEn.PlayOneShot(5); //含金量音效
            }
        }

        // The isLeaving check keeps repeated Escape presses from reopening the popout while it is
        // already shown.
        if (Input.GetKeyDown(KeyCode.Escape) && !LG.getIsLeaving())
        {
            print("try to popout");
            LG.popoutConfirm();

            LG.setIsLeaving(true);
        }
    }

    /// <summary>
    /// Shows the loaded interstitial, then immediately requests the next one.
    /// </summary>
    public void requestLeaderboard()
    {
        ADLB.Show();
        ADLB.LoadAd(ADLBreq);
    }

    public GameObject getUploading()
    {
        return uploading;
    }

    public Animator getLoading()
    {
        return Loading;
    }

    /// <summary>
    /// Waits for the request to finish. On success it reads the "rows" array and copies each row
    /// into a Question, where concatenating with an empty string turns each JsonData value into
    /// text. On error jlist stays empty, which sends Survey down its loading-page branch.
    /// </summary>
    IEnumerator ParseJsonArray(WWW www)
    {
        yield return www;

        if (www.error == null)     //成功得到回傳值
        {
            JsonData jstr = JsonMapper.ToObject(www.text); //json回傳值

            Debug.Log("WaitForRequest OK: " + www.text);
            JsonData jarr = jstr["rows"];

            if (jarr.IsArray)   //將DB的資料拆開來存到jlist一個個question object
            {
                for (int i = 0; i < jarr.Count; i++)
                {
                    print("----------------------------------------------------");
                    print("id= " + jarr[i]["id"] + " Topic= " + jarr[i]["Topic"] + " Option1= " + jarr[i]["Option1"] + " Count1= " + jarr[i]["Count1"] + " Option2= " + jarr[i]["Option2"] + " Count2= " + jarr[i]["Count2"] + " Asking= " + jarr[i]["Asking"] + " Times= " + jarr[i]["Times"]);

                    jlist.Add(new Question
                    {
                        id = string.Empty + jarr[i]["id"],
                        Topic = string.Empty + jarr[i]["Topic"],
                        Option1 = string.Empty + jarr[i]["Option1"],
                        Count1 = string.Empty + jarr[i]["Count1"],
                        Option2 = string.Empty + jarr[i]["Option2"],
                        Count2 = string.Empty + jarr[i]["Count2"],
                        Asking = string.Empty + jarr[i]["Asking"],
                        Times = string.Empty + jarr[i]["Times"]
                    });
                }
            }

            // Runs even when rows is not an array; on an empty list it does nothing.
            shuffle();
        }
        else//無法連線
        {
            print("else");
            print(www);
        }
    }
    /// <summary>
    /// Shuffles in place by swapping each position with a random index chosen from the whole list.
    /// </summary>
    private void shuffle()  //亂數question列
    {
        Question tmp;

        for (int i = 0; i < jlist.Count; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, jlist.Count);

            tmp = jlist[i];
            jlist[i] = jlist[randomIndex];
            jlist[randomIndex] = tmp;
        }

    }

    /// <summary>
    /// Compares numerically, so id "9" sorts before "10", unlike an ordinal string comparison.
    /// </summary>
    private int CompareListById(Question q1, Question q2)   //sort用
    {
        return int.Parse(q1.id).CompareTo(int.Parse(q2.id));
    }

    public void PlayLoadingAnim()
    {
        Loading.SetTrigger("FastSlide");
    }

    /// <summary>
    /// Joins the collected ids with an "l" separator, so [3, 7, 12] becomes "3l7l12", and uses
    /// "null" for an empty list. Removing the items while joining leaves both lists empty for the
    /// next round.
    /// </summary>
    IEnumerator upload(int index)       //call http一題題上傳答案或選feedback~結束call http post答案
    {
        //if "next topic" is clicked, request Leaderboard
        if (index == 1)
        {
            requestLeaderboard();
        }

        string strA = string.Empty;     //build url
        string strB = string.Empty;

        uploading.SetActive(true);      //post答案畫面

        if (OptA.Count == 0)    //build url
        {
            strA = "null";
        }
        else
        {
            while (OptA.Count > 0)
            {
                strA += OptA[0];
                OptA.RemoveAt(0);
                if (OptA.Count > 0)
                    strA += "l";
            }
        }

        if (OptB.Count == 0)
        {
            strB = "null";
        }
        else
        {
            while (OptB.Count > 0)
            {
                strB += OptB[0];
                OptB.RemoveAt(0);
                if (OptB.Count > 0)
                    strB += "l";
            }
        }


        // With jlist empty, later Survey calls take the loading-page branch and NextTopic returns
        // early.
        while (jlist.Count > 0) //jlist clear
        {
            jlist.RemoveAt(0);
        }

        string url = "http://quiz-server.example/api/entolh/postback/?" + strA + "-" + strB + ".html";   //request url

        WWW www = new WWW(url);

        yield return www;

        uploading.SetActive(false); //post後post答案畫面消失
        NextBtn.SetActive(false);

        // Index 0 is the first option of the closing question. It replaces the texts with a wait
        // message, disables the buttons and goes to the rewarded ad. Index 1 disables the buttons,
        // shows Next and shows the interstitial.
        if (index == 0) //選feedback回EOG：index==0~index==1
        {
            print("index now = 0");

            Option1Text.text = Option2Text.text = TopicText.text = "請稍候";
            Option1Text.GetComponentInParent<Button>().enabled = Option2Text.GetComponentInParent<Button>().enabled = false;

            ShowRewardedAd();
        }
        else //選next topic：進去下一題/EOG
        {
            Option1Text.GetComponentInParent<Button>().enabled = Option2Text.GetComponentInParent<Button>().enabled = false;
            NextBtn.SetActive(true);

            requestLeaderboard();

        }
    }

    /// <summary>
    /// Called by the option buttons with 0 or 1. An empty jlist means no data yet, counter at 20 or
    /// above means the closing question, and any other value means a normal question.
    /// </summary>
    public void Survey(int index)   //選option: 0 or 1
    {
        if (jlist.Count == 0)   //如果json資料還沒執行，顯示loading page
        {
            Loading.SetTrigger("SlideIn");
        }
        else if (counter >= 20) //秀數字，call http and 結束
        {
            // Passing -1 makes DisplayPercentage show random figures, since the closing question
            // has no stored counts.
            DisplayPercentage(-1);
            NextBtn.SetActive(true);

            StartCoroutine(upload(index));
        }
        else   //秀數字
        {
            DisplayPercentage(index);   //秀number!
            NextBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Adds the player's own vote to the chosen side's count and to the total. For example, Count1
    /// 3, Count2 4 and a pick of A give a total of 8, then A = 4/8*100 = 50.0 and B = 50.0.
    /// Formatting with "f1" and parsing back rounds the result to one decimal.
    /// </summary>
    private void DisplayPercentage(int index)   //顯示選擇結果
    {
        PercentageA.enabled = PercentageB.enabled = true;

        int totalCount = 0;
        // When counter is 20 or more, totalCount stays 0; Survey reaches this method then only
        // with index -1.
        if (counter < 20)
        {
            totalCount = int.Parse(jlist[counter].Count1) + int.Parse(jlist[counter].Count2) + 1;
        }
        tmpA = tmpB = 0;

        if (index == 0) //秀第一個數字
        {
            print("A");

            percAdigit = float.Parse((((float.Parse(jlist[counter].Count1) + 1) / totalCount) * 100).ToString("f1"));
            percBdigit = 100f - percAdigit;                 //另一個百分比

            Asker.text = jlist[counter].Asking;
            OptA.Add(jlist[counter].id);
        }
        else if (index == 1)    //秀第二個數字
        {
            print("B");

            percBdigit = float.Parse((((float.Parse(jlist[counter].Count2) + 1) / totalCount) * 100).ToString("f1"));
            percAdigit = 100f - percBdigit;                 //另一個百分比

            Asker.text = jlist[counter].Asking;
            OptB.Add(jlist[counter].id);
        }
        else
        {
            print("C");

            // A lands between 50 and 70, and B takes the rest of 100.
            percAdigit = 60f + UnityEngine.Random.Range(-10f, 10f);
            percBdigit = 100f - percAdigit;
        }

        PercentageA.text = tmpA.ToString("f1");
        PercentageB.text = tmpB.ToString("f1");

        enableDigiting = true;  //顯示過渡動畫
        SEn.PlayOneShot(3);     //按按鈕那SE（random）

        // For -1 the buttons stay enabled here, and upload disables them afterwards.
        if (index != -1)
        {
            Option1Text.GetComponentInParent<Button>().enabled = Option2Text.GetComponentInParent<Button>().enabled = false;
        }
    }

    /// <summary>
    /// counter is advanced before jlist is checked, so a call made while no data is loaded still
    /// moves to the next index.
    /// </summary>
    public void NextTopic() //next topic按鈕
    {
        counter++;  //下一題

        print("jlist length:" + jlist.Count);
        if (jlist.Count == 0)
        {
            return; //還沒拿到DB資料
        }
        else
        {
            // Past index 19 the closing question is shown, with fixed texts and the asker.
            if (counter < 20) //這題有選項
            {
                PercentageA.enabled = PercentageB.enabled = false;

                Option1Text.text = jlist[counter].Option1;
                Option2Text.text = jlist[counter].Option2;
                TopicText.text = jlist[counter].Topic;

                Asker.text = jlist[counter].Asking;
                Option1Text.GetComponentInParent<Button>().enabled = Option2Text.GetComponentInParent<Button>().enabled = Asker.enabled = true;
            }
            else //這題沒有選項，秀feedback
            {
                PercentageA.enabled = PercentageB.enabled = false;

                Option1Text.text = "有！";
                Option2Text.text = "不用。";
                TopicText.text = "有甚麼事情需要我們幫你統計的嗎？";

                Asker.text = "開發團隊";
                Option1Text.GetComponentInParent<Button>().enabled = Option2Text.GetComponentInParent<Button>().enabled = Asker.enabled = true;
            }
        }

    }

    /// <summary>
    /// Clears every question and percentage text, including the asker.
    /// </summary>
    public void hideAllText()
    {
        Asker.text = PercentageB.text = PercentageA.text = TopicText.text = Option2Text.text = Option1Text.text = string.Empty;
    }

    #region Rewarded Video
    /// <summary>
    /// When no video is ready, it shows a reconnect message and tries again after 3 seconds through
    /// WaitAndShowRewardedAd. On the sixth failure it hides the panel and slides the loading page
    /// in instead.
    /// </summary>
    public void ShowRewardedAd()                //秀廣告
    {

        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            uploading.SetActive(true);
            uploadingText.text = "重新連線中...";
            reconnectCount++;
            if (reconnectCount < 6)
            {
                StartCoroutine(WaitAndShowRewardedAd(3f));
            }
            else
            {
                uploading.SetActive(false);
                Loading.SetTrigger("SlideIn");
            }
        }
    }

    IEnumerator WaitAndShowRewardedAd(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Restores the upload text and hides the panel before trying again, so a new failure shows
        // the reconnect message afresh.
        uploadingText.text = "調查結果上傳中...";
        uploading.SetActive(false);
        ShowRewardedAd();
    }

    void HandleShowResult(ShowResult result)    //放完廣告，skip會進去，秀進feedback page
    {
        // A finished or skipped ad opens the feedback page. A failed ad leaves the "please wait"
        // screen in place.
        switch (result)
        {
            case ShowResult.Finished:       //結束feedback
                Debug.Log("The ad was successfully shown.");

                FeedbackPage.SetActive(true);

                // Hides the question UI behind the feedback page.
                Asker.enabled = PercentageB.enabled = PercentageA.enabled = TopicText.enabled = Option2Text.enabled = Option1Text.enabled = false;

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                // Skipped shares the Finished handling through goto case.
                goto case ShowResult.Finished;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }


	#endregion
}
