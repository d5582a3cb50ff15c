/*
 * Static screen helpers that scale values against a 1920-pixel-wide reference and check whether
 * the device model appears in a built-in, comma-delimited model list.
 */
using UnityEngine;

public class UIHelper : MonoBehaviour
{
	
	private static float ratio = 0;

	public static float GetRatio()
	{
		// ratio is computed once and cached, with zero meaning not yet computed, so a later change
		// in screen width is not picked up.
		if (ratio == 0) {
			// On a 1080-pixel-wide screen this gives 0.5625, and Ratio(100) then returns 56 after
			// truncation.
			ratio = Screen.width / 1920f;
		}
		return ratio;
	}

	public static int  Ratio( int value)
	{
		return (int)(value * GetRatio ());
	}

	public static bool HasDeviceNotch()
	{
		// Both sides are uppercased and the model is wrapped in commas, so only a whole list entry
		// matches, never part of a longer name.
		int index = devices.ToUpper().IndexOf("," + SystemInfo.deviceModel.ToUpper() + ",");

		Debug.Log ("Result--- : " + index);
		Debug.Log ("," + SystemInfo.deviceModel + ",");
		return index >= 0;
	}	
	/// <summary>
	/// The string starts with a comma and every entry ends with one, which the comma-wrapped search
	/// in HasDeviceNotch relies on.
	/// </summary>
	public static string devices = ",Xiaomi Redmi Note 6 Pro,Xiaomi Pocophone F1,Huawei Mate 20 Pro,Huawei Honor 8X,Asus Zenfone Max Pro,Oppo A3s,Xiaomi Mi A2 Lite,Huawei Y9,Lenovo Z 5s,Nokia 8.1," +
			"Oppo F9,Huawei P Smart+,OnePlus 6T,Xiaomi Mi 8 Lite,Huawei Honor 10 Lite,Huawei P20 lite,vivo V11,Oppo A7,Huawei P20 Pro,Realme 2 Pro,Huawei P Smart,Nokia 6.1 Plus,Xiaomi Mi 8,OnePlus 6T McLaren," +
			"vivo Y93,Realme U1,Huawei Honor Play,vivo Y81,Huawei Mate 20,Huawei nova 3,Huawei Mate 20 X,Nokia 7.1,Xiaomi Mi 8 Pro,Oppo F7,Lenovo S5 Pro GT,Huawei Enjoy 9,OnePlus 6,Huawei Mate 20 lite,vivo Y95," +
			"Realme 2,Realme C1,Huawei P20,Google Pixel 3 XL,Huawei Honor 10,LGV40 ThinQ,Nokia 5.1 Plus,Motorola One Power,Asus Zenfone Max,vivo V9,vivo Y91,Oppo RX17 Pro,LGG7 ThinQ,Motorola One," +
			"Xiaomi Mi 8 SE,Asus Zenfone 5,Huawei Honor 8X Max,Oppo R17,vivo V11i,Huawei Honor 9N,vivo Y83,vivo Y93,Lenovo Z5,Huawei Mate 20,Nokia 9,Huawei Honor 8C,Asus Zenfone 5z,vivo Y81i,Lenovo S5 Pro,Oppo A5,";
}
