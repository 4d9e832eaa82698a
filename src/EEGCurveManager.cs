/*
 * Drives a brainwave headset screen. clickEEG opens the panel and starts ShowJM, a per-frame loop
 * that tracks connection and signal quality and switches the status sprites and the jm1 to jm4
 * stages. Once the headset is connected and jm2's animation has finished, ShowEEGCure builds a
 * screen-space line and starts two coroutines: one clamps the raw sample into type, and the other
 * scrolls that sample through the line's points. While jm3 is active, FixedUpdate eases eight bars
 * toward each band's weighted share from SetHeadData and scrolls a texture by attention.
 * Coroutines are started and stopped by name, so Disable and a disconnect can halt them.
 */
using UnityEngine;
using System.Collections;

public class EEGCurveManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so reads made before Start runs see null.
	/// </summary>
	public static EEGCurveManager instance;	
	private Camera curveCamera;
	public Camera ca;
	/// <summary>
	/// Screen height divided by 768, set in InitLine; it scales the raw trace so its pixel
	/// amplitude grows with the screen.
	/// </summary>
	private float seedOfScreen;
	/// <summary>
	/// Seconds between curve shifts in the update coroutines; each shift moves every point's height
	/// one slot left.
	/// </summary>
	public float moveSpeed;
	
	public Material lineMaterial;
	//for move line	
	public float lineWeiht=2f;
	/// <summary>
	/// Screen-space baseline y taken from the second anchor; raw samples are drawn relative to it.
	/// </summary>
	public float lineY;
	public float lineX;
	public float lineX2;
	/// <summary>
	/// Number of curve segments; linepoints gets one more entry than this, 51 with the default.
	/// </summary>
	public int segments=50;
	public Vector2[] linepoints;//显示脑电坐标
	public GameObject zeroLineX1;
	public GameObject zeroLineX2;
	
	public GameObject detection;
	public UILabel sgValue;
	
	public GameObject jm1;
	public GameObject jm2;
	public GameObject jm3;
	public GameObject jm4;
	public GameObject jm_5_1;
	
	
	public UISprite sprite1;
	public UISprite sprite2;
	public UISprite sprite3;
	public UISprite sprite4;
	public UISprite sprite5;
	public UISprite sprite6;
	public UISprite sprite7;
	public UISprite sprite8;
	public GameObject AllSprite;
	
	public GameObject attBrain;
	public GameObject medBrain;
	public GameObject CameraTGA;
	
	VectorLine line;	
	public Vector2[] curvePoints;//为生成曲线
	
	/// <summary>
	/// Loop flag for UpdateRawVector; InitLine sets it to true.
	/// </summary>
	bool rawOnce=true;
	
	bool medOnce;
	bool attOnce;
	/// <summary>
	/// Selects the source in UpdataHeadsetData; only case 0, the clamped raw value, is handled.
	/// </summary>
	private int dataType;
	/// <summary>
	/// Latest raw sample after clamping to the range -967 to 902.
	/// </summary>
	public double type;
	/// <summary>
	/// True while the curve coroutines run; it keeps ShowEEGCure from starting them twice and is
	/// cleared in both places that stop them.
	/// </summary>
	private bool isShow;
	
	//for scrolling uv	
	public int materialIndex;
	public string textureName="_MainTex";
	/// <summary>
	/// Texture offset applied to jm_5_1; its y moves toward minus attention/200.
	/// </summary>
	Vector2 uvOffset=Vector2.zero;
	public float valueNum=1f;
	/// <summary>
	/// Step per FixedUpdate in ScrollingUV; because it is negative, adding it lowers uvOffset.y and
	/// subtracting it raises it.
	/// </summary>
	float offset=-0.005f;
	
	
	public Material brainM;
	
	public GameObject failSprite;
	public GameObject successSprite;
	
	/// <summary>
	/// Hides the detection panel at start; it only appears through clickEEG.
	/// </summary>
	void  Start ()
	{
		instance =this;		
		detection.SetActive(false);
		isShow = false;
	}
	
	/// <summary>
	/// Opens the panel at its first stage and hides the bars; ShowJM is started by name so that
	/// Disable can stop it with StopCoroutine(string).
	/// </summary>
	void clickEEG()
	{
		detection.SetActive(true);
		jm1.SetActive(true);
		uvOffset.y = -0.001f;
		StartCoroutine("ShowJM");
		AllSprite.SetActive(false);
	}
	
	/// <summary>
	/// Runs once per frame until it is stopped from outside, since the local isJM is never set.
	/// Each pass tints the brain material first, then reacts to connection and signal quality.
	/// </summary>
	IEnumerator ShowJM()
	{
		bool isJM = false;
		// Lerp factor for the tint: it climbs 0.3, 0.6, 0.9 and 1.2, and once it is at 1 or more
		// it restarts at 0.3. Color.Lerp clamps to 1, so the fourth step lands exactly on the
		// target colour.
		float brainCount = 0f;
		while(!isJM)
		{
			if(jm4.activeSelf)
			{
				// Red is the target when attention is at least meditation and blue otherwise, so
				// ties go to red.
				if(ThinkGearManager.instance.GetAttention() >= ThinkGearManager.instance.GetMeditation())
				{
					if(brainM.GetColor("_TintColor").a != 0.8627451f)
					{
						if(brainCount >= 1f)
						{
							brainCount = 0f;
						}
						brainCount = brainCount + 0.3f;
					}
					brainM.SetColor("_TintColor",Color.Lerp(brainM.GetColor("_TintColor"),new Color(0.8627451f,0.1960784f,0.1960784f),brainCount));
				}
				else
				{
					if(brainM.GetColor("_TintColor").a != 0.1960784f)
					{
						if(brainCount >= 1f)
						{
							brainCount = 0f;
						}
						brainCount = brainCount + 0.3f;
					}
					brainM.SetColor("_TintColor",Color.Lerp(brainM.GetColor("_TintColor"),new Color(0.1960784f,0.4705882f,0.8627451f),brainCount));
				}				
			}
			
			
			if(ThinkGearManager.instance.bAndroidHeadsetConnected)
			{
				// Connected but the curve is not running: show the jm2 stage. The curve starts
				// only after jm2's clip "Take 001" has stopped playing, so this retries on later
				// frames until it has.
				if(!isShow)
				{
					uvOffset.y = -0.001f;
					successSprite.SetActive(true);
					failSprite.SetActive(false);
					jm2.SetActive(true);
					print("line show  " + jm2.GetComponent<Animation>().IsPlaying("Take 001"));
					if(!jm2.GetComponent<Animation>().IsPlaying("Take 001"))
					{
						ShowEEGCure();
					}				
				}
				
				// Signal quality 0 counts as good contact: after a two-second wait the bars and
				// brain (jm4) show; once they show, the loop goes on every frame.
				if(ThinkGearManager.instance.GetWave_quality() == 0)
				{
					successSprite.SetActive(false);
					failSprite.SetActive(false);
					jm3.SetActive(true);
					if(!jm4.activeSelf)
					{
						yield return new WaitForSeconds(2f);
					}
					AllSprite.SetActive(true);
					jm4.SetActive(true);
				}
				else
				{
					// Quality worsened after the bars were shown: drop back to the jm2 stage and
					// hide the bars and the brain.
					if(jm3.activeSelf)
					{
						successSprite.SetActive(true);
						failSprite.SetActive(false);
						AllSprite.SetActive(false);
						jm3.SetActive(false);
						jm4.SetActive(false);
						jm2.SetActive(true);
						
					}
				}
			}
			else
			{
				// On disconnect both status sprites show, the curve hides and stops, and isShow
				// resets so reconnecting restarts the curve.
				successSprite.SetActive(true);
				failSprite.SetActive(true);
				if(jm2.activeSelf)
				{		
					jm2.SetActive(false);
					// The line may not exist yet if the headset dropped before the curve first
					// started.
					if(line != null && line.vectorObject != null)
					{
						line.active = false;
						print(" jm2 false  line.active = " +line.active);
					}
				}
				if(jm3.activeSelf)
				{
					jm3.SetActive(false);
					AllSprite.SetActive(false);
					jm4.SetActive(false);
				}
				// Stopping by name works only because ShowEEGCure started these coroutines by
				// name.
				StopCoroutine("UpdateRawVector");
				StopCoroutine("UpdataHeadsetData");
				isShow = false;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Eases each of eight bars toward a band share by 0.005 per call. sprite1 and sprite2 take
	/// delta and theta, sprite3 and sprite4 low and high alpha, sprite5 and sprite6 low and high
	/// beta, and sprite7 and sprite8 low and high gamma. SetHeadData is recomputed for each read.
	/// </summary>
	void SpriteJump()
	{
		num1 = SetHeadData()[7];
		num2 = SetHeadData()[6];
		num3 = SetHeadData()[1];
		num4 = SetHeadData()[0];
		num5 = SetHeadData()[3];
		num6 = SetHeadData()[2];
		num7 = SetHeadData()[5];
		num8 = SetHeadData()[4];
		
		// Example: a fill of 0.20 with a target of 0.21 reaches 0.21 after two calls.
		if(sprite1.fillAmount > num1)
		{
			sprite1.fillAmount = sprite1.fillAmount - 0.005f;
		}
		else if(sprite1.fillAmount < num1)
		{
			sprite1.fillAmount = sprite1.fillAmount + 0.005f;
		}
		
		if(sprite2.fillAmount > num2)
		{
			sprite2.fillAmount = sprite2.fillAmount - 0.005f;
		}
		else if(sprite2.fillAmount < num2)
		{
			sprite2.fillAmount = sprite2.fillAmount + 0.005f;
		}
		
		if(sprite3.fillAmount > num3)
		{
			sprite3.fillAmount = sprite3.fillAmount - 0.005f;
		}
		else if(sprite3.fillAmount < num3)
		{
			sprite3.fillAmount = sprite3.fillAmount + 0.005f;
		}
		
		if(sprite4.fillAmount > num4)
		{
			sprite4.fillAmount = sprite4.fillAmount - 0.005f;
		}
		else if(sprite4.fillAmount < num4)
		{
			sprite4.fillAmount = sprite4.fillAmount + 0.005f;
		}
		
		if(sprite5.fillAmount > num5)
		{
			sprite5.fillAmount = sprite5.fillAmount - 0.005f;
		}
		else if(sprite5.fillAmount < num5)
		{
			sprite5.fillAmount = sprite5.fillAmount + 0.005f;
		}
		
		if(sprite6.fillAmount > num6)
		{
			sprite6.fillAmount = sprite6.fillAmount - 0.005f;
		}
		else if(sprite6.fillAmount < num6)
		{
			sprite6.fillAmount = sprite6.fillAmount + 0.005f;
		}
		
		if(sprite7.fillAmount > num7)
		{
			sprite7.fillAmount = sprite7.fillAmount - 0.005f;
		}
		else if(sprite7.fillAmount < num7)
		{
			sprite7.fillAmount = sprite7.fillAmount + 0.005f;
		}
		
		if(sprite8.fillAmount > num8)
		{
			sprite8.fillAmount = sprite8.fillAmount - 0.005f;
		}
		else if(sprite8.fillAmount < num8)
		{
			sprite8.fillAmount = sprite8.fillAmount + 0.005f;
		}
	}
	
	/// <summary>
	/// Latest target fills for sprite1 to sprite8, each a fraction of the weighted band total.
	/// </summary>
	float num1;
	float num2;
	float num3;
	float num4;
	float num5;
	float num6;
	float num7;
	float num8;
	
	float beforeValue;
	float offsetBeforValue;
	float curValue;
	
	/// <summary>
	/// Hides the renderer of the object named "Vector line" whenever the detection panel is
	/// inactive; the object is looked up by name on each fixed step.
	/// </summary>
	void FixedUpdate()
	{
		if(GameObject.Find("Vector line") != null && !detection.activeSelf)
		{
			GameObject.Find("Vector line").GetComponent<MeshRenderer>().enabled = false;
		}
		// The bars and the texture animate only while jm3, the good-signal stage, is active.
		if(jm3.activeSelf)
		{
			SpriteJump();
			ScrollingUV();
		}
	}
	
	/// <summary>
	/// Moves uvOffset.y toward minus attention/200 by 0.005 per call and snaps to the target when a
	/// step would pass it. Example: attention 50 gives a target of -0.25; starting from -0.001, it
	/// arrives on the 50th call.
	/// </summary>
	void ScrollingUV()
	{
		curValue = ThinkGearManager.instance.GetAttention()/200f;
		
		if(uvOffset.y > -curValue)
		{
			uvOffset.y += offset;
			if(uvOffset.y <= -curValue)
			{
				uvOffset.y = -curValue;
			}
		}
		else if(uvOffset.y< -curValue)
		{
			uvOffset.y -= offset;
			if(uvOffset.y >= -curValue)
			{
				uvOffset.y = -curValue;
			}
		}
		// The offset is written only while jm_5_1's renderer is enabled, but uvOffset keeps moving
		// regardless.
		if(jm_5_1.GetComponent<Renderer>().enabled)
		{
			jm_5_1.GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
		}
	}
	
	/// <summary>
	/// Starts the curve once: builds the line if it is missing or its object was destroyed, makes
	/// it visible and starts both coroutines by name.
	/// </summary>
	void ShowEEGCure()
	{
		print("line show b"+isShow);
		if(isShow)
		{
			return;
		}
		if(line == null || line.vectorObject == null)
		{
			InitLine();
		}

		line.active = true;
		StartCoroutine("UpdateRawVector");
		StartCoroutine("UpdataHeadsetData");
		isShow = true;
	}
	
	/// <summary>
	/// Public shutdown: hides the panel and every stage and stops all three coroutines; clearing
	/// isShow lets a later ShowEEGCure start again.
	/// </summary>
	public void Disable()
	{
		detection.SetActive(false);
		StopCoroutine("UpdateRawVector");
		StopCoroutine("UpdataHeadsetData");
		StopCoroutine("ShowJM");
		jm1.SetActive(false);
		jm2.SetActive(false);
		jm3.SetActive(false);
		jm4.SetActive(false);
		isShow = false;
	}
	
	/// <summary>
	/// Creates the line in screen space, spanning the two anchors' projected x positions at the
	/// second anchor's y. All four curve points share that y, so the line starts flat. It is drawn
	/// once and left inactive until ShowEEGCure enables it.
	/// </summary>
	void InitLine()
	{
		// Example: a 1080-pixel-high screen gives 1.40625, and 768 gives 1.
		seedOfScreen = Screen.height / 768f;
		linepoints=new Vector2[segments+1];	
		line=new VectorLine("line",linepoints,lineMaterial,lineWeiht,LineType.Continuous);
		Vector.SetColor(line,new Color(0F,0.7254902F,0.9490196F));
		lineX = ca.WorldToScreenPoint(zeroLineX1.transform.position).x; //获得锚点1的 X坐标
		lineX2 = ca.WorldToScreenPoint(zeroLineX2.transform.position).x; //获得锚点2的 X坐标
		lineY = ca.WorldToScreenPoint(zeroLineX2.transform.position).y; //获得锚点的Y坐标
		
		curvePoints=new Vector2[4];//第一、二、三、四个为两端贝塞尔曲线四个控制点
		curvePoints[0]=new Vector2(lineX,lineY);
		curvePoints[1]=new Vector2(lineX + (lineX2 - lineX)*0.333f,lineY);
		curvePoints[2]=new Vector2(lineX2,lineY);
		curvePoints[3]=new Vector2(lineX + (lineX2 - lineX)*0.666f,lineY);
		
		Vector.MakeCurveInLine(line,curvePoints,segments);//把生成贝塞尔曲线放到line线集合里	
		Vector.SetCamera(true);
		
		Vector.DrawLine(line);
		rawOnce = true;
		Vector.SetVectorCamDepth(100);
		line.active = false;
	}
	
	/// <summary>
	/// Flattens every point back to lineY while keeping its x, then redraws.
	/// </summary>
	void ResetVector()
	{
		for(int i=0;i<linepoints.Length;i++)
		{
			if(i!=linepoints.Length-1)
			{
				linepoints[i]=new Vector2(linepoints[i].x,lineY);
			}else{	
				linepoints[i]=new Vector2(linepoints[i].x,lineY);
			}		
		}
		Vector.DrawLine(line);
	}
	
	void CheckingClickScreen(){
		
		Disable();
		
	}
	
	/// <summary>
	/// Every moveSpeed seconds, point i takes point i+1's height with its own x unchanged, and the
	/// newest sample fills the last slot, so the trace scrolls right to left. The loop runs upward
	/// so that each i+1 is read before it is overwritten.
	/// </summary>
	IEnumerator UpdateRawVector()
	{
		
		while(rawOnce)
		{
			for(int i = 0;i<linepoints.Length;i++)
			{
				sgValue.text = ThinkGearManager.instance.GetWave_quality().ToString();
				
				if(i!=linepoints.Length-1)
				{
					linepoints[i] = new Vector2(linepoints[i].x,linepoints[i+1].y);
				}
				else
				{
					// Height is type * 0.01 * seedOfScreen * 5 above lineY. Example: on a
					// 768-pixel screen, type 902 sits 45.1 pixels up and -967 sits 48.35 pixels
					// down.
					linepoints[i]=new Vector2(linepoints[i].x,(float)(type*0.01f) * seedOfScreen * 5 +lineY);				
				}
			}
			
			Vector.DrawLine(line);
			yield return new WaitForSeconds(moveSpeed);
		}		
	}
	
	/// <summary>
	/// Same scrolling as UpdateRawVector, but it plots meditation at 0.1 pixel per point above
	/// mid-screen and loops while medOnce is true.
	/// </summary>
	IEnumerator UpdateMedVector()
	{
		
		while(medOnce)
		{
			for(int i = 0;i<linepoints.Length;i++)
			{
				
				if(i!=linepoints.Length-1)
				{
					linepoints[i] = new Vector2(linepoints[i].x,linepoints[i+1].y);
				}
				else
				{
					linepoints[i]=new Vector2(linepoints[i].x,ThinkGearManager.instance.GetMeditation()*0.1f+Screen.height*0.5f);				
				}
			}
			
			Vector.DrawLine(line);
			yield return new WaitForSeconds(moveSpeed);
		}		
	}
	
	/// <summary>
	/// Same scrolling again, plotting attention at 0.01 pixel per point above mid-screen while
	/// attOnce is true.
	/// </summary>
	IEnumerator UpdateAttVector()
	{
		
		while(attOnce)
		{
			for(int i = 0;i<linepoints.Length;i++)
			{
				
				if(i!=linepoints.Length-1)
				{
					linepoints[i] = new Vector2(linepoints[i].x,linepoints[i+1].y);
				}
				else
				{
					linepoints[i]=new Vector2(linepoints[i].x,ThinkGearManager.instance.GetAttention()*0.01f+Screen.height*0.5f);				
				}
			}
			
			Vector.DrawLine(line);
			yield return new WaitForSeconds(moveSpeed);
		}		
	}
	
	/// <summary>
	/// Each frame copies the current raw sample into type, clamped to -967..902 so the trace stays
	/// inside a bounded band; it runs until stopped by name.
	/// </summary>
	IEnumerator UpdataHeadsetData()
	{
		while(true)
		{
			switch(dataType)
			{
			
			case 0:
				type = ThinkGearManager.instance.GetRaw();
				if(type > 902d)
				{
					type = 902d;
				}
				if(type < -967d)
				{
					type = -967d;
				}
				break;			
			}			
			yield return null;
		}		
	}
	
	/// <summary>
	/// Returns eight band shares: alpha and beta are weighted by 3, gamma by 1, theta is divided by
	/// 6 and delta by 10, and each result is divided by the weighted total. Example: with every
	/// band at 60, the weights are 180 four times, 60 twice, then 10 and 6, for a total of 856;
	/// high alpha's share is about 0.21.
	/// </summary>
	public float[] SetHeadData()
	{
		float[] value = new float[8];
		float totalValue = ThinkGearManager.instance.GetHighAlpha() * 3f + ThinkGearManager.instance.GetLowAlpha() * 3f +
							ThinkGearManager.instance.GetHighBeta() * 3f + ThinkGearManager.instance.GetLowBeta() * 3f + 
							ThinkGearManager.instance.GetHighGamma() + ThinkGearManager.instance.GetLowGamma() +
							ThinkGearManager.instance.GetTheta()/6f + ThinkGearManager.instance.GetDelta()/10f;
		value[0] = (ThinkGearManager.instance.GetHighAlpha() * 3f)/totalValue;
		value[1] = (ThinkGearManager.instance.GetLowAlpha() * 3f)/totalValue;
		value[2] = (ThinkGearManager.instance.GetHighBeta() * 3f)/totalValue;
		value[3] = (ThinkGearManager.instance.GetLowBeta() * 3f)/totalValue;
		value[4] = ThinkGearManager.instance.GetHighGamma()/totalValue;
		value[5] = ThinkGearManager.instance.GetLowGamma()/totalValue;
		value[6] = (ThinkGearManager.instance.GetTheta()/6f)/totalValue;
		value[7] = (ThinkGearManager.instance.GetDelta()/10f)/totalValue;
		return value;
	}
}
