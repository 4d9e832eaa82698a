/*
 * Collects EEG headset readings from a ThinkGearController and passes them to the UI and to
 * callers through one singleton. Event handlers store each reading in a buffer for either the 3.0
 * or the 4.0 headset. A once-per-second loop picks the active generation from the battery value,
 * and a per-frame loop copies that generation's buffers into shared fields. The getters return
 * those shared fields only while the connection flag is set. Other loops draw the signal and
 * battery sprites, and OnGUI can stand in for a headset with test buttons. Calls out to Android go
 * through the current Unity activity.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ThinkGearManager : MonoBehaviour
{
    #region 变量
	/// <summary>
	/// Set by the first Awake and cleared in OnApplicationQuit, so other code reaches this
	/// component through it.
	/// </summary>
	public static ThinkGearManager instance;

	/// <summary>
	/// Shared quality value that the getters and SetSignal read. SetSignal maps 200 to sprite s1,
	/// 100–199 to s2, 1–99 to s3 and 0 or below to s4. Demo mode forces 0.
	/// </summary>
	public int PoorSignal = 200;
	/// <summary>
	/// Per-generation quality buffers. On each pass, SetBrainData resets the generation it is not
	/// copying to 200.
	/// </summary>
	public int PoorSignal3_0 = 200;
	public int PoorSignal4_0 = 200;
	/// <summary>
	/// When set, OnGUI forces a connected state and writes the shared fields directly. SetBrainData
	/// then stops copying, so the button values are not overwritten.
	/// </summary>
	public bool isDemo;
	/// <summary>
	/// When set, OnGUI writes the 4.0 buffers instead. These reach the shared fields only through
	/// SetBrainData, which needs isDemo off and device "4.0".
	/// </summary>
	public bool isDemo4_0;
	private float blinkSum=0;
	private bool isStartBlink=false;
	float factorOfBlink;
	public GameObject tsOfWornIncorrect;

	public string isShow;//标记3.0 4.0 

	ThinkGearController controller;

	// For NaturalPoint Skull cap
	public UISprite signal1;
	public UISprite signal2;
	public GameObject signal_battary;
	public UISprite filled_battary;//切换电量图片

	// For TGAM
	private int Raw = 0;
	private int Attention = 0;
	private int Meditation = 0;
	private int Blink = 0;
	private float Delta = 0.0f;
	private float Theta = 0.0f;
	private float LowAlpha = 0.0f;
	private float HighAlpha = 0.0f;
	private float LowBeta = 0.0f;
	private float HighBeta = 0.0f;
	private float LowGamma = 0.0f;
	private float HighGamma = 0.0f;

	/// <summary>
	/// 3.0 buffers, written only by the controller's 3.0 events.
	/// </summary>
	public int Attention3_0;
	public int  Meditation3_0;
	public int Raw3_0 = 0;
	public int Blink3_0 = 0;
	public float Delta3_0 = 0.0f;
	public float Theta3_0 = 0.0f;
	public float LowAlpha3_0 = 0.0f;
	public float HighAlpha3_0 = 0.0f;
	public float LowBeta3_0 = 0.0f;
	public float HighBeta3_0 = 0.0f;
	public float LowGamma3_0 = 0.0f;
	public float HighGamma3_0 = 0.0f;
	
	//For TGAM4.0
	private int Raw4_0 = 0;
	private int Attention4_0 = 0;
	private int Meditation4_0 = 0;
	private int Blinkeye4_0 = 0;
	private float Delta4_0 = 0;
	private float Theta4_0 = 0;
	private float LowAlpha4_0 = 0;
	private float HighAlpha4_0 = 0;
	private float LowBeta4_0 = 0;
	private float HighBeta4_0 = 0;
	private float LowGamma4_0 = 0;
	private float HighGamma4_0 = 0;
	private string Hardwareversion4_0;
	private float xvlaue4_0;
	private float yvlaue4_0;
	private float zvlaue4_0;
	/// <summary>
	/// A value of -1 selects the 3.0 path in SingleModeSelectSignle and hides the battery in
	/// SetSignal. The initial 0 means the first selection tick picks "4.0".
	/// </summary>
	private float BatteryCapacity4_0 = 0.0f;

	/// <summary>
	/// Only the first instance survives. Any later copy destroys its own GameObject before touching
	/// instance, and the battery icon starts hidden until a connected frame shows it.
	/// </summary>
	void Awake ()
	{
		DontDestroyOnLoad (this);
		if (instance) {
			DestroyImmediate(gameObject);
			return;
		}
		instance = this;
		signal_battary.SetActive(false);
	}

	/// <summary>
	/// Inspector slider that is copied into BatteryCapacity4_0 every frame, but only while
	/// isDemo4_0 is set.
	/// </summary>
	[Range(0, 100)]
	public int batteryCapacity4_0;


	// Use this for initialization
	void Start ()
	{
		// Stops the screen from timing out while the app runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Needs a ThinkGearController on the same GameObject, because every subscription below
		// goes through it.
		controller = gameObject.GetComponent<ThinkGearController> ();
		controller.UpdateRawdataEvent += OnUpdateRaw;
		controller.UpdatePoorSignalEvent += OnUpdatePoorSignal;
		controller.UpdateAttentionEvent += OnUpdateAttention;
		controller.UpdateMeditationEvent += OnUpdateMeditation;
		controller.UpdateDeltaEvent += OnUpdateDelta;
		controller.UpdateThetaEvent += OnUpdateTheta;
		controller.UpdateHighAlphaEvent += OnUpdateHighAlpha;
		controller.UpdateHighBetaEvent += OnUpdateHighBeta;
		controller.UpdateHighGammaEvent += OnUpdateHighGamma;
		controller.UpdateLowAlphaEvent += OnUpdateLowAlpha;
		controller.UpdateLowBetaEvent += OnUpdateLowBeta;
		controller.UpdateLowGammaEvent += OnUpdateLowGamma;
		controller.UpdateBlinkEvent += OnUpdateBlink;

		//TGAM4.0
		controller.UpdatePoorSignalEvent4_0 += OnUpdatePoorSignal4_0;
		controller.UpdateAttentionEvent4_0 += OnUpdateAttention4_0;
		controller.UpdateMeditationEvent4_0 += OnUpdateMeditation4_0;
		controller.UpdateRawdataEvent4_0 += OnUpdateRaw4_0;
		controller.UpdateBlinkEvent4_0 += OnUpdateBlinkEye4_0;
		controller.UpdateDeltaEvent4_0 += OnUpdateDelta4_0;
		controller.UpdateThetaEvent4_0 += OnUpdateThet4_0;
		controller.UpdateHighAlphaEvent4_0 += OnUpdateHighAlpha4_0;
		controller.UpdateLowAlphaEvent4_0 += OnUpdateLowAlpha4_0;
		controller.UpdateHighBetaEvent4_0 += OnUpdateHighBeta4_0;
		controller.UpdateLowBetaEvent4_0 += OnUpdateLowBeta4_0;
		controller.UpdateHighGammaEvent4_0 += OnUpdateHighGamma4_0;
		controller.UpdateLowGammaEvent4_0 += OnUpdateLowGamma4_0;
		controller.UpdateBlueNameEvent4_0 += OnUpdateBlueName4_0;
		controller.UpdateHardwareversionEvent4_0 += OnUpdateHardwareversion4_0;
		controller.UpdatexVlaueEvent4_0 += OnUpdatexvlaue4_0;
		controller.UpdateyvlaueEvent4_0 += OnUpdateyvlaue4_0;
		controller.UpdatezvlaueEvent4_0 += OnUpdatezvlaue4_0;
		controller.UpdateBatteryCapacityEvent4_0 += OnUpdatBatteryCapacity4_0;

		// The demo connection is delayed by one second through InitDemo.
		if (isDemo)
		{
			Invoke("InitDemo", 1);
		}
		StartCoroutine ("SetBrainData");

		// The blink factor is 2, or 4 on iPhone, which is also the only platform where
		// FindBrainLink is started.
		factorOfBlink =2;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			factorOfBlink = 4;
			StartCoroutine("FindBrainLink");
		}
				

		// SetSignal and SetBrainData run every frame, while SingleModeSelectSignle and
		// ShowBatteryCapacity run once per second.
		StartCoroutine("SetSignal");
        StartCoroutine(SingleModeSelectSignle());
        StartCoroutine("ShowBatteryCapacity");
	}//Start

    #endregion
    #region 画面刷新
    /// <summary>
    /// Draws the connection UI. While disconnected it cycles signal1 through three sprites at 0.3 s
    /// each, a 0.9 s loop. While connected it shows signal2 and the battery icon.
    /// </summary>
    IEnumerator SetSignal()
	{
		while (true) {
			if (!bAndroidHeadsetConnected) {
				signal_battary.SetActive(false);
				signal1.enabled = true;
				signal2.enabled = false;
				signal1.spriteName = "Signal 0.2";
				yield return new WaitForSeconds (0.3f);
				signal1.spriteName = "Signal 0.1";
				yield return new WaitForSeconds (0.3f);
				signal1.spriteName = "Signal 0";
				yield return new WaitForSeconds (0.3f);
			} else {
				if(!isDemo)
				{
					signal1.enabled=false;
					signal2.enabled=true;
					// The order of the checks matters: 200 is tested before >= 100, so exactly 200
					// gets s1 and 150 gets s2.
					if (PoorSignal == 200)
					{
						signal2.spriteName = "s1";
					} else if (PoorSignal >= 100)
					{
						signal2.spriteName = "s2";
					} else if (PoorSignal > 0)
					{
						signal2.spriteName = "s3";
					} else
					{
						signal2.spriteName = "s4";
					}

					// The battery is shown unless the value is the -1 sentinel. Because
					// GetBatteryCapacity4_0 is treated as a percentage, 45 gives a fill of 0.45
					// and a grey colour, while 15 gives red, since only values above 20 are grey.
					if(BatteryCapacity4_0!=-1)
					{
						signal_battary.SetActive(true);
						filled_battary.fillAmount = GetBatteryCapacity4_0()/100;

						if(GetBatteryCapacity4_0()>20)
						{
							filled_battary.color=new Color(167f/255f, 167f/255f, 167f/255f);
						}else{

							filled_battary.color=new Color(237/255f,22/255f,80/255f);
						}
					}else{
						signal_battary.SetActive(false);
					}
				}
				else{
					// In 3.0-style demo mode, the icon always shows full signal and no battery.
					signal_battary.SetActive(false);
					signal1.enabled=false;
					signal2.enabled=true;
					signal2.spriteName="s4";
				}
				
				// Runs after the branches above in the same frame, so the 4.0 demo overrides their
				// sprite and battery choices. The slider value then becomes the displayed
				// capacity.
				if(isDemo4_0)
				{
					signal1.enabled=false;
					signal2.enabled=true;
					signal2.spriteName="s4";
					signal_battary.SetActive(true);
					BatteryCapacity4_0=batteryCapacity4_0;
				}
			}//if
			// Yields once per frame, so the connected view refreshes every frame.
			yield return null;
		}//while
	}
	#endregion


	#region 测试数据
	/// <summary>
	/// Demo input panel, rebuilt on every GUI event. Each button sets attention and meditation to
	/// the same value, for example 60/60.
	/// </summary>
	void OnGUI()
	{
		if (isDemo)
		{
			// Forced on every GUI event, so demo mode cannot be disconnected through
			// AccessoryConnect.
			PoorSignal = 0;
			bAndroidHeadsetConnected = true;
			// SingleModeSelectSignle may replace this within a second, depending on
			// BatteryCapacity4_0.
			device = "4.0";
			if(GUILayout.Button("0"))
			{
				Attention = 0;
				Meditation = 0;
			}
			if (GUILayout.Button("10"))
			{
				Attention = 10;
				Meditation = 10;
			}
			if (GUILayout.Button("20"))
			{
				Attention = 20;
				Meditation = 20;
			}
			if (GUILayout.Button("30"))
			{
				Attention = 30;
				Meditation = 30;
			}
			if (GUILayout.Button("40"))
			{
				Attention = 40;
				Meditation = 40;
			}
			if (GUILayout.Button("50"))
			{
				Attention = 50;
				Meditation = 50;
			}
			if (GUILayout.Button("60"))
			{
				Attention = 60;
				Meditation = 60;
			}
			if (GUILayout.Button("70"))
			{
				Attention = 70;
				Meditation = 70;
			}
			if (GUILayout.Button("80"))
			{
				Attention = 80;
				Meditation = 80;
			}
			if (GUILayout.Button("90"))
			{
				Attention = 90;
				Meditation = 90;
			}
			if (GUILayout.Button("100"))
			{
				Attention = 100;
				Meditation = 100;
			}


			// Raw follows the demo_raw slider, whose range is -2000 to 2000.
			Raw = demo_raw;
		}
		
		// Writes only the 4.0 buffers. The getters see these values after SetBrainData copies
		// them, or directly through the 4.0 getters.
		if(isDemo4_0)
		{
			PoorSignal4_0 = 0;
			bAndroidHeadsetConnected= true;
			device = "4.0";
			if (GUILayout.Button("4.0   0"))
			{
				Attention4_0 = 0;
				Meditation4_0 = 0;
			}
			if (GUILayout.Button("4.0   10"))
			{
				Attention4_0 = 10;
				Meditation4_0 = 10;
			}
			if (GUILayout.Button("20"))
			{
				Attention4_0 = 20;
				Meditation4_0 = 20;
			}
			if (GUILayout.Button("30"))
			{
				Attention4_0 = 30;
				Meditation4_0 = 30;
			}
			if (GUILayout.Button("40"))
			{
				Attention4_0 = 40;
				Meditation4_0 = 40;
			}
			if (GUILayout.Button("50"))
			{
				Attention4_0 = 50;
				Meditation4_0 = 50;
			}
			if (GUILayout.Button("60"))
			{
				Attention4_0 = 60;
				Meditation4_0 = 60;
			}
			if (GUILayout.Button("70"))
			{
				Attention4_0 = 70;
				Meditation4_0 = 70;
			}
			if (GUILayout.Button("80"))
			{
				Attention4_0 = 80;
				Meditation4_0 = 80;
			}
			if (GUILayout.Button("90"))
			{
				Attention4_0 = 90;
				Meditation4_0 = 90;
			}
			if (GUILayout.Button("100"))
			{
				Attention4_0 = 100;
				Meditation4_0 = 100;
			}
			
			
			Raw4_0 = demo_raw;
		}
	}


	// For TGAM
	[Range(-2000, 2000)]
	public int demo_raw=0;
	#endregion
  
    #region 获取脑波信息
	/// <summary>
	/// Gates every getter. AccessoryConnect and the demo paths set it.
	/// </summary>
	[HideInInspector]
	public bool bAndroidHeadsetConnected = false;
	[HideInInspector]
	public bool bAndroidHeadsetConnected2 = false;
	[HideInInspector]
	public bool bAndroidHeadsetConnected3_0 = false;
	[HideInInspector]
	public bool bAndroidHeadsetConnected4_0 = false;

	/// <summary>
	/// Clears the singleton so nothing keeps reaching a component that is shutting down.
	/// </summary>
	public void OnApplicationQuit()
	{
		GC.Collect ();
		instance = null;
	}
	/// <summary>
	/// Handlers for the 3.0 headset. They only store the latest value; SetBrainData copies it
	/// into the fields the getters return.
	/// </summary>
	private void OnUpdatePoorSignal (int value)
	{
		PoorSignal3_0 = value;
	}

	private void OnUpdateRaw (int value)
	{
		Raw3_0 = value;
	}

	private void OnUpdateAttention (int value)
	{
		Attention3_0 = value;
	}

	private void OnUpdateMeditation (int value)
	{
		Meditation3_0 = value;
	}

	private void OnUpdateDelta (float value)
	{
		Delta3_0 = value;
	}

	private void OnUpdateTheta (float value)
	{
		Theta3_0 = value;
	}

	private void OnUpdateHighAlpha (float value)
	{
		HighAlpha3_0 = value;
	}

	private void OnUpdateHighBeta (float value)
	{
		HighBeta3_0 = value;
	}

	private void OnUpdateHighGamma (float value)
	{
		HighGamma3_0 = value;
	}

	/// <summary>
	/// Also writes the shared field right away. The next SetBrainData pass overwrites it with the
	/// selected generation's value.
	/// </summary>
	private void OnUpdateLowAlpha (float value)
	{
		LowAlpha3_0 = value;
		LowAlpha = value;
	}

	private void OnUpdateLowBeta (float value)
	{
		LowBeta3_0 = value;
		LowBeta = value;
	}

	private void OnUpdateLowGamma (float value)
	{
		LowGamma3_0 = value;
	}
    #endregion
	#region 定义TGAM4.0协议方法
	private void OnUpdateBlink (int value)
	{
		Blink3_0 = value;
	}

	private void OnUpdatePoorSignal4_0 (int value)
	{
		PoorSignal4_0 = value;
	}

	private void OnUpdateRaw4_0 (int value)
	{
		Raw4_0 = value;
	}

	private void OnUpdateAttention4_0 (int value)
	{
		Attention4_0 = value;
	}

	private void OnUpdateMeditation4_0 (int value)
	{
		Meditation4_0 = value;
	}

	private void OnUpdateBlinkEye4_0(int value)
	{
		Blinkeye4_0 = value;
	}
	private void OnUpdateDelta4_0(float value)
	{
		Delta4_0 = value;
	}
	private void OnUpdateThet4_0(float value)
	{
		Theta4_0 = value;
	}
	private void OnUpdateHighAlpha4_0(float value)
	{
		HighAlpha4_0 = value;
	}
	private void OnUpdateHighBeta4_0(float value)
	{
		HighBeta4_0 = value;
	}
	private void OnUpdateHighGamma4_0(float value)
	{
		HighGamma4_0 = value;
	}
	private void OnUpdateLowAlpha4_0(float value)
	{
		LowAlpha4_0 = value;
	}
	private void OnUpdateLowBeta4_0(float value)
	{
		LowBeta4_0 = value;
	}
	private void OnUpdateLowGamma4_0(float value)
	{
		LowGamma4_0 = value;
	}
	private void OnUpdateHardwareversion4_0(string value)
	{
		Hardwareversion4_0 = value;
	}
	private void OnUpdateBlueName4_0(string value)
	{
		BlueName4_0 = value;
	}
	private void OnUpdatexvlaue4_0(float value)
	{
		xvlaue4_0 = value;
	}
	private void OnUpdateyvlaue4_0(float value)
	{
		yvlaue4_0 = value;
	}
	private void OnUpdatezvlaue4_0(float value)
	{
		zvlaue4_0 = value;
	}
	private void OnUpdatBatteryCapacity4_0(float value)
	{
		BatteryCapacity4_0 = value;
	}

	#endregion
    private string BlueName4_0 = string.Empty;
    private string device = string.Empty;
    private bool isConnect = false;
    private BlueLink blueLink;
    private BlueLink lastBlueLink;

	/// <summary>
	/// Returns 200 when disconnected outside demo mode, 0 in demo mode, and otherwise the copied
	/// shared quality.
	/// </summary>
	public int GetWave_quality ()
	{
		if (bAndroidHeadsetConnected)
		{
			return PoorSignal;
		}
		if (isDemo)
		{
			return 0;
		}
		return 200;
	}

	/// <summary>
	/// Same pattern as the other getters: the shared value while connected, zero otherwise.
	/// </summary>
	public int GetAttention ()
	{
		if (bAndroidHeadsetConnected)
		{
			return Attention;
		}
		return 0;
	}

	public int GetMeditation ()
	{
		if (bAndroidHeadsetConnected)
		{
			return Meditation;
		}
		return 0;
	}
	public int GetBlink(){
		if (bAndroidHeadsetConnected)
		{
			return Blink;
		}
		return 0;
	}

	public int GetRaw ()
	{
		if (bAndroidHeadsetConnected)
		{
			return Raw;
		}
		return 0;
	}

	public float GetDelta ()
	{
		if (bAndroidHeadsetConnected)
		{
			return Delta;
		}
		return 0.0f;
	}

	public float GetTheta ()
	{
		if (bAndroidHeadsetConnected)
		{
			return Theta;
		}
		return 0.0f;
	}

	public float GetHighAlpha ()
	{
		if (bAndroidHeadsetConnected)
		{
			return HighAlpha;
		}
		return 0.0f;
	}

	public float GetHighBeta ()
	{
		if (bAndroidHeadsetConnected)
		{
			return HighBeta;
		}
		return 0.0f;
	}

	public float GetHighGamma ()
	{
		if (bAndroidHeadsetConnected)
		{
			return HighGamma;
		}
		return 0.0f;
	}

	public float GetLowAlpha ()
	{
		if (bAndroidHeadsetConnected)
		{
			return LowAlpha;
		}
		return 0.0f;
	}

	public float GetLowBeta ()
	{
		if (bAndroidHeadsetConnected)
		{
			return LowBeta;
		}
		return 0.0f;
	}

	public float GetLowGamma ()
	{
		if (bAndroidHeadsetConnected)
		{
			return LowGamma;
		}
		return 0.0f;
	}

	/// <summary>
	/// The same flag the getters test, so a false result here means every getter returns zero or
	/// empty.
	/// </summary>
	public bool IsHeadsetConnected ()
	{
		return bAndroidHeadsetConnected;
	}

	
	#region 返回TGAM4.0当前脑波数据
	/// <summary>
	/// The 4.0 getters read the 4.0 buffers directly, skipping SetBrainData. They are still gated
	/// by the shared connection flag.
	/// </summary>
	public int GetWave_quality4_0 ()
	{
		if (bAndroidHeadsetConnected)
		{
			return PoorSignal4_0;
		}
		if (isDemo)
		{
			return 0;
		}
		return 200;
	}

	public int GetAttention4_0 ()
	{
		if (bAndroidHeadsetConnected)
		{
			return Attention4_0;
		}
		return 0;
	}

	public int GetMeditation4_0 ()
	{
		if (bAndroidHeadsetConnected)
		{
			return Meditation4_0;
		}
		return 0;
	}
	public int GetBlinkEye4_0(){
		if (bAndroidHeadsetConnected)
		{
			return Blinkeye4_0;
		}
		return 0;
	}

	/// <summary>
	/// The stored value is an int and is returned as a float.
	/// </summary>
	public float GetRaw4_0 ()
	{
		if (bAndroidHeadsetConnected)
		{
			return Raw4_0;
		}
		return 0.0f;
	}

	public float GetDelta4_0 ()
	{
		if (bAndroidHeadsetConnected)
		{
			return Delta4_0;
		}
		return 0.0f;
	}

	public float GetTheta4_0 ()
	{
		if (bAndroidHeadsetConnected)
		{
			return Theta4_0;
		}
		return 0.0f;
	}

	public float GetHighAlpha4_0 ()
	{
		if (bAndroidHeadsetConnected)
		{
			return HighAlpha4_0;
		}
		return 0.0f;
	}
	public float GetLowAlpha4_0()
	{
		if (bAndroidHeadsetConnected)
		{
			return LowAlpha4_0;
		}
		return 0.0f;
	}

	public float GetHighBeta4_0 ()
	{
		if (bAndroidHeadsetConnected)
		{
			return HighBeta4_0;
		}
		return 0.0f;
	}
	public float GetLowBeta4_0()
	{
		if (bAndroidHeadsetConnected)
		{
			return LowBeta4_0;
		}
		return 0.0f;
	}

	public float GetHighGamma4_0 ()
	{
		if (bAndroidHeadsetConnected)
		{
			return HighGamma4_0;
		}
		return 0.0f;
	}
	public float GetLowGamma4_0 ()
	{
		if (bAndroidHeadsetConnected)
		{
			return LowGamma4_0;
		}
		return 0.0f;
	}
	
	/// <summary>
	/// Returns an empty string when disconnected. While connected, it returns the value last
	/// received from the controller.
	/// </summary>
	public string GetBlueName4_0()
	{
		if(bAndroidHeadsetConnected)
		{
			return BlueName4_0;
		
		}
		return string.Empty;
	}
	/// <summary>
	/// While connected, this may return null until the first hardware-version event arrives,
	/// because the field has no initial value.
	/// </summary>
	public string GetHardwareversion4_0()
	{

		if(bAndroidHeadsetConnected)
		{
			return Hardwareversion4_0;
		}
		return string.Empty;
	}
	public float Getxvlaue4_0()
	{   
		if(bAndroidHeadsetConnected)
		{	
			return xvlaue4_0;
		}
		return 0;
	}
	public float Getyvlaue4_0()
	{   
		if(bAndroidHeadsetConnected)
		{	
			return yvlaue4_0;
		}
		return 0;
	}
	public float Getzvlaue4_0()
	{   
		if(bAndroidHeadsetConnected)
		{	
			return zvlaue4_0;
		}
		return 0;
	}

	/// 获取电量
	public float GetBatteryCapacity4_0()
	{
		if(bAndroidHeadsetConnected)
		{
			return BatteryCapacity4_0;
		}
		return 0;
	}

	/// <summary>
	/// Repeats SetSignal's battery fill and colour once per second, but only while connected with
	/// device "4.0". It uses the same 20% colour threshold.
	/// </summary>
	IEnumerator ShowBatteryCapacity()
	{
		while(true)
		{
			if(bAndroidHeadsetConnected&&device=="4.0")
			{
				filled_battary.fillAmount = GetBatteryCapacity4_0()/100;
				if(GetBatteryCapacity4_0()>20)
				{
					filled_battary.color=new Color(167f/255f, 167f/255f, 167f/255f);
				}else{
					
					filled_battary.color=new Color(237/255f,22/255f,80/255f);
				}
			}
			yield return new WaitForSeconds(1);
		}
	}
	/// <summary>
	/// The demo's headset connects one second after Start.
	/// </summary>
	void InitDemo()
	{
		AccessoryConnect(true);
	}

	/// <summary>
	/// Connecting sets the flag and marks the signal as 200 (sprite s1) until SetBrainData copies a
	/// real value on the next frame. Disconnecting clears the flag and hides the battery.
	/// </summary>
	public void AccessoryConnect(bool connect)
	{

		if(connect)
		{
			bAndroidHeadsetConnected=true;
			PoorSignal=200;
		}else{//非连接状态
			bAndroidHeadsetConnected=false;
			signal_battary.SetActive(false);
		}
	}
	#endregion
    #region
	/// <summary>
	/// 多次调用脑波连接
	/// </summary>
	IEnumerator SingleModeSelectSignle()
	{
		
		{
			// Once a second this picks device from the battery sentinel (-1 means "3.0");
			// SetBrainData copies that generation's readings into the shared fields.
			while (true)
			{
				 
				if (BatteryCapacity4_0!=-1)
				{
					device="4.0";
				}else{
					device="3.0";
					
				}
				// Because the check runs once per second, a change in battery state can take up to
				// a second to switch generations.
				yield return new WaitForSeconds(1);

			}
	
		}
	}
    /// <summary>
    /// 监听设备状态
    /// </summary>
    /// <returns></returns>
	public IEnumerator LinkState()
	{
		WaitForSeconds mtime = new WaitForSeconds(1);
		while (true)
		{

			SingleModeSelectSignle();
			yield return mtime;
		}
	}
	/// <summary>
	/// 获取脑波数据
	/// </summary>
	/// <returns></returns>
	public IEnumerator SetBrainData()
	{
		while (true)
		{
			// Skipped in 3.0-style demo mode so that OnGUI's values stay in the shared fields.
			if (!isDemo)
			{
				
					// Any other value, including the empty string before the first selection tick,
					// takes the 3.0 branch.
					if (device == "4.0")
					{
						PoorSignal = PoorSignal4_0;
						Attention = Attention4_0;
						Meditation = Meditation4_0;
						Raw = Raw4_0;
						Delta = Delta4_0;
						Theta = Theta4_0;
						LowAlpha = LowAlpha4_0;
						HighAlpha = HighAlpha4_0;
						LowBeta = LowBeta4_0;
						HighBeta = HighBeta4_0;
						LowGamma = LowGamma4_0;
						HighGamma = HighGamma4_0;
					
					// The 3.0 quality is reset to 200 while 4.0 is active, so after a switch back
					// it reads as 200 until a new 3.0 signal event overwrites it.
					PoorSignal3_0 = 200;
					
					}else
					{
						PoorSignal = PoorSignal3_0;
						Attention = Attention3_0;
						Meditation = Meditation3_0;
						Raw = Raw3_0;
						Delta = Delta3_0;
						Theta = Theta3_0;
						LowAlpha = LowAlpha3_0;
						HighAlpha = HighAlpha3_0;
						LowBeta = LowBeta3_0;
						HighBeta = HighBeta3_0;
						LowGamma = LowGamma3_0;
						HighGamma = HighGamma3_0;
					
					PoorSignal4_0 = 200;


				}
			}
			yield return null;
		}
	}

	void OnDestroy()
	{
		// Stops the named coroutines when this component is destroyed.
		StopCoroutine ("LinkState");
		StopCoroutine ("SetBrainData");
	}
   #endregion
    #region 与脑波进行交互
    /// <summary>
    /// Looks up the current Unity activity through JNI and calls its Java method "Blue3Connect"
    /// with no arguments. What that does depends on the activity's code.
    /// </summary>
    public void ConnectRaw()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("Blue3Connect");
	}

	/// <summary>
	/// Static, so it can be called without the singleton. It calls "disconnect" on the current
	/// activity.
	/// </summary>
	public static void DisConnectRaw()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("disconnect");
	}

	/// <summary>
	/// Calls the activity's "ConnectStart" the same way as ConnectRaw.
	/// </summary>
	public void ConnectStart()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("ConnectStart");
	}

	/// <summary>
	/// Calls the activity's "ConnectEnd" the same way as ConnectRaw.
	/// </summary>
	public void ConnectEnd()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("ConnectEnd");
	}
	#endregion

}
