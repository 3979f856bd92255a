using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Averages per-frame fps over updateInterval seconds and colours the text: red under 10, yellow
/// under 30, green otherwise.
/// </summary>
public class FPS_UGUI : MonoBehaviour
{
	public float updateInterval = 0.5F;

	private float accum = 0;
	private int frames = 0;
	private float timeleft;

	public Text tt;

	void Start()
	{
		timeleft = updateInterval;  
	}

	void  Update()
	{
		timeleft -= Time.deltaTime;
		// Scaling by timeScale makes a paused game (timeScale 0) read as 0 fps.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if(timeleft <= 0.0)
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("FPS: {0:F2}",fps);
			tt.text = format;
			if(fps < 10){
				tt.color = Color.red;
			}else if(fps < 30){
				tt.color = Color.yellow;
			}else{
				tt.color = Color.green;
			}
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
