/*
 * Plots attention and meditation as a scrolling chart. Each second, DrawLine appends one short 3D
 * segment per value under two root transforms, which FixedUpdate slides left while marker dots
 * climb toward the new values. Values come from the headset, or from random numbers in demo mode.
 * Play starts the coroutine, and a "Pause" message clears isDraw, which ends the loop after its
 * current one-second wait. Other handlers toggle a histogram view, page between two help textures
 * and open randomly chosen store pages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Lines : MonoBehaviour
{

	public GameObject[] attLineScale;   //专注力刻度坐标
	public GameObject[] medLineScale;
	public int attValue; //专注力值
	public int medValue;
	public Transform attLines;  //专注力线段根节点
	public Transform medLines;
	/// <summary>
	/// World height per value point: the span between scale marks 0 and 5, divided by 100.
	/// </summary>
	private float attSeed;//专注力速度
	private float medSeed;
	public Camera Camera3d;
	public Transform biaozhunxian;
	public Transform biaozhunxian2;
	public Transform attDian; //红点
	public Transform medDian;
	
	public int time; //时间（秒）
	public string timeString; //时间字符串
	public GameObject timeObject; //时间物体
	
	public Material lineMaterial;
	public UILabel attLabel;
	public UILabel MedLabel;
	/// <summary>
	/// Rise of the latest segment, which FixedUpdate uses as the dot's climb per second.
	/// </summary>
	public float attHeight;
	public float medHeight;

	public bool isDemo; //是否启用Demo数据
	//EEG部分
	public bool isMoveLines;
	public GameObject TGM;
	//按钮部分
	public GameObject play; //开始按钮
	public GameObject pause; //暂停按钮
	public GameObject HistogramButton; //直方按钮
	public bool isMove; //循环（true）
	public bool isDraw; //绘制（true）
	public MoveLines ml; //移动脚本
	
	public int lineCount;
	public GameObject histogramGameObject;
	public GameObject anchorRight;
	
	public GameObject help;
	public GameObject helpButton;
	/// <summary>
	/// Segment objects, with attention and meditation alternating; capped at 600.
	/// </summary>
	public List<GameObject> lines;
	/// <summary>
	/// Time-mark objects, capped at 60.
	/// </summary>
	public List<GameObject> times;
	public Transform[] histogramTransform;
	private int histogramCount;
	public Material helpM;
	public Texture2D helpT1;
	public Texture2D helpT2;
	private int helpCount;
	
	/// <summary>
	/// Endpoints of the current segments: entries 0 and 1 are attention, 2 and 3 are meditation.
	/// </summary>
	public Vector3[] linesPosition = new Vector3[4];
	/// <summary>
	/// Start points for the next segments: each second's end point shifted back by 0.1.
	/// </summary>
	public Vector3[] oldlinesPosition = new Vector3[2];
	public int lineWidth = 4;


	void  Start()
	{
		// TGM is assigned only when an object named ThinkGear exists.
		ml = GameObject.Find("MoveLines").GetComponent<MoveLines>();
		if(GameObject.Find("ThinkGear") != null)
		{
			TGM = GameObject.Find("ThinkGear");
		}
		Vector.SetCamera3D(Camera3d);
		
		// Pause is wired through a global message, so other objects can stop the drawing.
		Messenger.AddListener("Pause",Pause);
		
		//隐藏 帮助界面
		help.SetActive(false);
		helpButton.SetActive(false);
		
		// The saved DrawLine preference chooses which draw routine runs 0.1 s after start; an
		// unset key reads as 0.
		if(PlayerPrefs.GetInt("DrawLine") == 0)
		{
			Invoke("StartDrawLine",0.1f); //draw line
		}
		else
		{
			Invoke("StartDrawLine2",0.1f); //draw line
		}
		
	}
	
	//三个网店链接
	void Elrorix()
	{
		Application.OpenURL("http://www.brainwave-vendor.example");
	}
	
	/// <summary>
	/// Random.Range(1, 100) with ints yields 1 to 99, so each of the three fixed pages gets 33 of
	/// the 99 values.
	/// </summary>
	void TianMao()
	{
		int randomNum = Random.Range(1, 100);
		if(randomNum > 0 && randomNum < 34)
		{
			Application.OpenURL("http://detail.tmall.com/item.htm?spm=a220m.1000858.1000725.1.tWGN6e&id=39069603557&areaId=440300&cat_id=53392005&rn=5a2e843d7b120041c947a77c68b5e9a7&user_id=2101596049&is_b=1");
		}
		else if(randomNum > 33 && randomNum < 67)
		{
			Application.OpenURL("http://detail.tmall.com/item.htm?spm=a220m.1000858.1000725.6.tWGN6e&id=38765883863&areaId=440300&cat_id=53392005&rn=5a2e843d7b120041c947a77c68b5e9a7&user_id=1077321200&is_b=1");
		}
		else if(randomNum > 66 && randomNum < 100)
		{
			Application.OpenURL("http://detail.tmall.com/item.htm?spm=a220m.1000858.1000725.12.tWGN6e&id=41189346656&areaId=440300&cat_id=53392005&rn=5a2e843d7b120041c947a77c68b5e9a7&user_id=2067768980&is_b=1");
		}
	}
	
	/// <summary>
	/// Same scheme over four pages: 1–25, 26–50 and 51–75 get 25 values each, and 76–99 gets 24.
	/// </summary>
	void JD()
	{
		int randomNum = Random.Range(1, 100);
		if(randomNum > 0 && randomNum < 26)
		{
			Application.OpenURL("http://item.jd.com/1013253.html");
		}
		else if(randomNum > 25 && randomNum < 51)
		{
			Application.OpenURL("http://item.jd.com/1138790620.html");
		}
		else if(randomNum > 50 && randomNum < 76)
		{
			Application.OpenURL("http://item.jd.com/1153003426.html");
		}
		else if(randomNum > 75 && randomNum < 100)
		{
			Application.OpenURL("http://item.jd.com/1034418913.html");
		}
	}
	
	//画线
	void StartDrawLine()
	{
		// Example: if mark 5 sits 2 units above mark 0, a value of 50 plots 1 unit above mark 0.
		attSeed = (attLineScale[5].transform.position.y - attLineScale[0].transform.position.y) / 100f; //专注力速度
		medSeed = (medLineScale[5].transform.position.y - medLineScale[0].transform.position.y) / 100f; //放松度速度
		
		
		// Both lines begin at value 0 on the standard line's x.
		oldlinesPosition[0] = new Vector3(biaozhunxian.position.x,medLineScale[0].transform.position.y); //专注的上一个坐标
		oldlinesPosition[1] = new Vector3(biaozhunxian.position.x,medLineScale[0].transform.position.y); //放松的上一个坐标
		
		Play();
		anchorRight.GetComponent<UIAnchor>().enabled=false;
	}
	
	void FixedUpdate ()
	{
		if(isMove)
		{
			// The roots move left 0.1 units per second, matching the 0.1-unit width of the segment
			// added each second, so consecutive segments join end to start.
			attLines.Translate(Vector3.right * -0.1f * Time.deltaTime);
			medLines.Translate(Vector3.right * -0.1f * Time.deltaTime);
			// Dots climb by the latest segment's rise per second, tracking its end over the
			// one-second step.
			attDian.Translate(Vector3.up * attHeight * Time.deltaTime);
			medDian.Translate(Vector3.up * medHeight * Time.deltaTime);
		}
	}
	
	//画线的协程
	IEnumerator DrawLine()
	{
		// A time label is added whenever time is a multiple of five, then time advances by one
		// each pass.
		while(true)
		{
			//每五秒一个
			
			if(time % 5 == 0)
			{
				setTime(); //设置时间
				GameObject li = Instantiate(timeObject,new Vector3(biaozhunxian.position.x,timeObject.transform.position.y,-1),Quaternion.identity) as GameObject;
				li.transform.parent = medLines;
				li.transform.Find("Label").GetComponent<UILabel>().text = timeString;
				times.Add(li);
				
				// Keeps the latest 60 marks, which is five minutes at one mark per five seconds.
				if(times.Count > 60)
				{
					Destroy(times[0]);
					times.RemoveAt(0);
				}
			}
			
			//设置专注力和放松力的数值
			time ++;
			
			if(isDemo)
			{
				// Demo values are 70–99; drawing 85, a 1-in-30 chance each, swaps in 10–29 to make
				// occasional dips.
				attValue = Random.Range(70,100); //Demo数据
				medValue = Random.Range(70,100);
				if(attValue == 85)
				{
					attValue = Random.Range(10,30); //Demo数据
				}
				if(medValue == 85)
				{
					medValue = Random.Range(10,30); //Demo数据
				}
			}
			else
			{
				// With TGM inactive the previous values are kept, and a disconnected headset plots
				// 0.
				if(TGM.activeSelf)
				{
					attValue = ThinkGearManager.instance.GetAttention(); //接受的数据
					medValue = ThinkGearManager.instance.GetMeditation(); //接受的数据
					if(!ThinkGearManager.instance.bAndroidHeadsetConnected)
					{
						attValue = 0;
						medValue = 0;
					}
				}
			}
			
			//设置坐标数值
			linesPosition[0] = oldlinesPosition[0]; //设置专注力的上一个坐标为第一个
			linesPosition[1] = new Vector3(biaozhunxian.position.x + 0.1f, medLineScale[0].transform.position.y + medSeed * attValue); //设置专注力的这一个坐标为第二个 medSeed是速度 专注力高度 = 专注力速度 * 专注力数值
			linesPosition[2] = oldlinesPosition[1]; //设置放松度的上一个坐标为第三个
			linesPosition[3] = new Vector3(biaozhunxian.position.x + 0.1f,medLineScale[0].transform.position.y + medSeed * medValue);  //设置放松度的这一个坐标为第四个
			
			//专注力的线
			Vector3[] AttzeroLine = new Vector3[]{ linesPosition[0],linesPosition[1] }; //第一个和第二个组成的一个数组(定义的是两端)
			VectorLine AttzLine = new VectorLine("zAttLine",AttzeroLine,null, lineWidth, LineType.Continuous); //生成一条线
			Vector.SetColor(AttzLine,new Color(0.8627451f,0.1960784f,0.1960784f)); //线的颜色
			Vector.DrawLine3D(AttzLine); //画线
			//放松度的线
			Vector3[] MedzeroLine = new Vector3[]{ linesPosition[2],linesPosition[3] }; //第三个和第四个组成的一个数组(定义的是两端)
			VectorLine MedzLine = new VectorLine("zMttLine",MedzeroLine,null, lineWidth, LineType.Continuous); //生成一条线
			Vector.SetColor(MedzLine,new Color(0.2F,0.7529412F,0.9647059F)); //线的颜色
			Vector.DrawLine3D(MedzLine); //画线
			attHeight = linesPosition[1].y - linesPosition[0].y;
			medHeight = linesPosition[3].y - linesPosition[2].y;
			if( Localization.language == "Chinese" )
			{
				attLabel.text = "专注力:" + attValue;
				MedLabel.text = "放松度:" + medValue;
			}
			else
			{
				attLabel.text = "ATT" + ":" + attValue; //英文跟缩写
				MedLabel.text = "MED" + ":" + medValue;
			}
			// Parenting under the line roots makes the segments scroll left with the time marks.
			AttzLine.vectorObject.transform.parent = attLines;
			MedzLine.vectorObject.transform.parent = medLines;
			
			lines.Add(AttzLine.vectorObject.gameObject);
			lines.Add(MedzLine.vectorObject.gameObject);
			
			// Keeps at most 300 segments of each line (five minutes at one per second).
			while(lines.Count > 600)
			{
				Destroy(lines[0]);
				lines.RemoveAt(0);
			}
			
			yield return new WaitForSeconds(1f); //1秒循环一次
			
			// After the wait, the dots snap to the exact heights their segments reached.
			attDian.position = new Vector3(attDian.position.x, medLineScale[0].transform.position.y + medSeed * attValue, -1);
			medDian.position = new Vector3(medDian.position.x, medLineScale[0].transform.position.y + medSeed * medValue, -1);
			
			//线段的增长
			oldlinesPosition[0] = new Vector3(linesPosition[1].x - 0.1f, linesPosition[1].y); //设置专注力的上一个坐标为第一个
			oldlinesPosition[1] = new Vector3(linesPosition[3].x - 0.1f, linesPosition[3].y);  //设置放松度的上一个坐标为第三个
			
			// Pause takes effect here, after the current second has been drawn; the loop breaks
			// and scrolling stops.
			if(!isDraw)
			{
				isMoveLines = true;
				break;
			}
			
		}
		
		isMove = false;
		
		play.SetActive(true);
		pause.SetActive(false);
	}
	
	//生成时间("time":)
	void setTime()
	{
		// Formats time as hh:mm:ss with leading zeros, with hours wrapping at 24. Example: 3725
		// gives 01:02:05.
		timeString = string.Empty;
		int hour = (time / 3600) % 24; //时
		if(hour / 10 >= 1)
		{
			timeString = timeString + hour;
		}
		else
		{
			timeString = timeString + "0" + hour;
		}
		
		int minutes = (time / 60) % 60; //分
		
		if(minutes / 10 >= 1)
		{
			timeString = timeString + ":" + minutes;
		}
		else
		{
			timeString = timeString + ":0" + minutes;
		}
		
		int second = time % 60; //秒
		if(second / 10 >= 1)
		{
			timeString = timeString + ":" + second;
		}
		else
		{
			timeString = timeString + ":0" + second;
		}
	}
	
	//开始按钮
	void Play()
	{
		isDraw = true;
		isMove = true;
		
		play.SetActive(false);
		pause.SetActive(true);
		
		histogramGameObject.SetActive(false);
		HistogramButton.SetActive(false);
		
		StartCoroutine("DrawLine"); //此函数的循环 里面也有循环
	}
	
	void Pause()
	{
		isDraw = false;
	}
	
	//显示隐藏
	void Histogram()
	{
		// Each call alternates between the line chart and the histogram, tracked by
		// histogramCount.
		if(histogramCount == 0)
		{
			histogramCount = 1;
			medLines.gameObject.SetActive(false);
			attLines.gameObject.SetActive(false);
			histogramGameObject.SetActive(true);
		}
		else
		{
			histogramCount = 0;
			medLines.gameObject.SetActive(true);
			attLines.gameObject.SetActive(true);
			histogramGameObject.SetActive(false);
		}
	}
	
	//显示帮助
	void ShowHelp()
	{
		help.SetActive(true);
	}
	
	//关闭帮助
	void CloseHelp()
	{
		help.SetActive(false);
	}
	
	//换帮助图片
	void NextHelp()
	{
		// Alternates the help material between its two textures.
		if(helpCount == 0)
		{
			helpCount = 1;
			helpM.mainTexture = helpT2;
		}
		else
		{
			helpCount = 0;
			helpM.mainTexture = helpT1;
		}
	}
}
