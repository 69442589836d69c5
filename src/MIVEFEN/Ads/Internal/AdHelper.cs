using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using MIVEFEN.Ads.Wrappers;
namespace MIVEFEN.Ads.Internal
{
	public class AdHelper 
	{
		public static bool testModeEnabled = false;

		// Aded manually. To enable test add your device advertising_id here
		public static string[] testDevices = new string[]{
			"FF8A757DD9A0B4F3BF1D7FC416101C14",
			"8E165D5C7465C7378C8A93D89DB90186",
			"3598EF54873C6109CCD715B590C4D41A",
			"38FDCDC91C57D201C229F9402D94DFB1",
			"2B6CBA5BCD9CDE4A3227DFA14FB2C601",
			"074CBFF598E9A796FC424378E372E98E",
			"A71F554923FE1E49EAE9FDFB379EC4C9",
			"AF60376BE7321B46EC1E5E734050EADF",
			"43CD6016E53F7A1D3974AF70BA75ED7C",
			"0A0A3BBDC932DA029E8C0517EEC51C42",
			"9742BAA024E02E79A90BC7AAB867EBDC",
			"4DB2E9D1A20F555C40880C975BCF129E",
			"F373617E8EC917A58FBB8249919AEE00",
			"A86BB3A6F6BC6A25841109AD4050F3A3",
			"1B868E1EBB8198E2B02ECE84A0F1BB8D",
			"38C1978E3A1F84A2A71585594E0ED1B2",
			"FD2F03D7EE876A8A466885ABA6B69748",
			"63B72AD81061A4D68FEA772883AF036E",
			"A3E59A8E72F2111C68CF5EF71F4BEC32",
			"B971DF5628506F2979FBB8F3F5E444FC",
			"D6084A4F557FB23EB353323095E63792",
			"9ce9b4c154af853b6af9caf746fe66be",
			"8221afa316abf6cb19e03b6c6216cb5d",
			"b9e82b653def2a64546d4eab44fbe7a3",
		};

		public static bool IsTablet()
		{
#if UNITY_ANDROID
			if (GetScreenInchSize() > 6)
			{
				return CanFitTabletBanner();
			}
			return false;
#elif UNITY_IOS
			return UnityEngine.iOS.Device.generation.ToString().Contains("iPad");
#else
			return false;
#endif
		}

		public static float GetScreenInchSize()
		{
			float dpi = Screen.dpi;

			if (Mathf.Approximately (dpi, 0)) 
			{
				dpi = 170;
			}

			float screenInchSize = Mathf.Sqrt (Mathf.Pow (Screen.height / dpi, 2) + Mathf.Pow (Screen.width / dpi, 2));
			return screenInchSize;
		}


		private static bool CanFitTabletBanner()
		{
			bool fitTabletBanner = false;
			if (Screen.width > 728)
			{
				fitTabletBanner = true;
			}

			return fitTabletBanner;
		}

	}
}
