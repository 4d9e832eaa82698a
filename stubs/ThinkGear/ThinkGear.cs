// Stand-in for the ThinkGear headset SDK (ThinkGearController, BlueLink) and the phone's native
// bridge (UnityThinkGear). There is no headset or phone: readings come in as messages, and the
// bridge prints what it is handed.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public delegate void UpdateIntValueDelegate(int value);
public delegate void UpdateFloatValueDelegate(float value);
public delegate void UpdateStringValueDelegate(string value);

/// <summary>
/// Raises one headset event a message: Receive("UpdateAttentionEvent 80") raises UpdateAttentionEvent
/// with 80.
/// </summary>
public class ThinkGearController : MonoBehaviour
{
	public event UpdateIntValueDelegate UpdatePoorSignalEvent, UpdateRawdataEvent, UpdateAttentionEvent, UpdateMeditationEvent, UpdateBlinkEvent;
	public event UpdateFloatValueDelegate UpdateDeltaEvent, UpdateThetaEvent, UpdateLowAlphaEvent, UpdateHighAlphaEvent, UpdateLowBetaEvent, UpdateHighBetaEvent, UpdateLowGammaEvent, UpdateHighGammaEvent;

	public event UpdateIntValueDelegate UpdatePoorSignalEvent4_0, UpdateRawdataEvent4_0, UpdateAttentionEvent4_0, UpdateMeditationEvent4_0, UpdateBlinkEvent4_0;
	public event UpdateFloatValueDelegate UpdateDeltaEvent4_0, UpdateThetaEvent4_0, UpdateLowAlphaEvent4_0, UpdateHighAlphaEvent4_0, UpdateLowBetaEvent4_0, UpdateHighBetaEvent4_0, UpdateLowGammaEvent4_0, UpdateHighGammaEvent4_0;
	public event UpdateFloatValueDelegate UpdatexVlaueEvent4_0, UpdateyvlaueEvent4_0, UpdatezvlaueEvent4_0, UpdateBatteryCapacityEvent4_0;
	public event UpdateStringValueDelegate UpdateBlueNameEvent4_0, UpdateHardwareversionEvent4_0;

	void Receive(string reading)
	{
		string[] parts = reading.Split(new[] { ' ' }, 2);
		FieldInfo field = typeof(ThinkGearController).GetField(parts[0], BindingFlags.Instance | BindingFlags.NonPublic);
		if (field == null || parts.Length < 2)
		{
			Debug.LogError("No headset event: " + reading);
			return;
		}
		Type valueType = field.FieldType.GetMethod("Invoke").GetParameters()[0].ParameterType;
		var handler = (Delegate)field.GetValue(this);
		if (handler != null) handler.DynamicInvoke(Convert.ChangeType(parts[1], valueType, CultureInfo.InvariantCulture));
	}
}

/// <summary>The SDK's Bluetooth device.</summary>
public class BlueLink { }

/// <summary>The phone's native bridge. No phone or WeChat here: each call prints what it got.</summary>
public static class UnityThinkGear
{
	public static void SetRemoveMind(string value)
	{
		Console.WriteLine("UnityThinkGear.SetRemoveMind " + value);
	}

	public static void ShareToWXSession(string imageBase64)
	{
		Console.WriteLine("UnityThinkGear.ShareToWXSession PNG of " + Convert.FromBase64String(imageBase64).Length + " bytes");
	}

	public static void ShareToWXTimeline(string imageBase64)
	{
		Console.WriteLine("UnityThinkGear.ShareToWXTimeline PNG of " + Convert.FromBase64String(imageBase64).Length + " bytes");
	}
}
