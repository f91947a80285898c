// Stand-in for the Microsoft.Azure.Mobile and Plugin.DeviceInfo packages: only the members the app calls.
// Analytics writes each event to the console; crash reporting and the device are not there.
using System;
using System.Collections.Generic;

namespace Microsoft.Azure.Mobile
{
	public static class MobileCenter
	{
		public static void Start(params Type[] services) { }
	}
}

namespace Microsoft.Azure.Mobile.Analytics
{
	public static class Analytics
	{
		public static void TrackEvent(string name, IDictionary<string, string> properties)
		{
			Console.WriteLine($"event {name} {string.Join(", ", properties)}");
		}
	}
}

namespace Microsoft.Azure.Mobile.Crashes
{
	public static class Crashes { }
}

namespace Plugin.DeviceInfo
{
	public enum Platform { Unknown }

	public class CrossDeviceInfo
	{
		public static CrossDeviceInfo Current { get; } = new CrossDeviceInfo();
		public Platform Platform => Platform.Unknown;
		public string Model => Environment.MachineName;
	}
}
