using UnityEngine;

//this script is used for fps debugging
public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
		
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	void Start()
	{
		timeleft = updateInterval;  
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Adds the rate of this frame scaled by timeScale. A deltaTime of 0.02 at timeScale 1 adds
		// 50, and timeScale 0 adds nothing.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			// This averages per-frame rates. Frames of 0.01 and 0.03 s give about 66.7, not the 50
			// from 2 frames over 0.04 s.
			string format = System.String.Format("{0:F2} FPS",fps);
			
			// Only GUIText gets the target frame rate appended and colour thresholds. tk2dTextMesh
			// gets just the rate.
			if(GetComponent<GUIText>() != null)
			{
				GetComponent<GUIText>().text = format + " / " + Application.targetFrameRate;
				
				if(fps < 10)
					GetComponent<GUIText>().material.color = Color.red;
				else if(fps < 30)
					GetComponent<GUIText>().material.color = Color.yellow;
				else
					GetComponent<GUIText>().material.color = Color.green;
			}
			else if(gameObject.GetComponent<tk2dTextMesh>())
				gameObject.GetComponent<tk2dTextMesh>().text = format;
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
