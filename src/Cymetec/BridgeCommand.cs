/*
 * Integer-backed enums for platform, device type and resolution; platform None is -1, and both
 * other enums use 0 for All.
 */
using JsonFx.Json;

namespace Cymetec
{
	public enum MobilePlatform : int
	{
		None = -1,
		Ios =  1,
		Android = 2
	}
	public enum MobileDeviceType : int
	{
		All = 0,
		Ipad = 1,
		Iphone = 2,
		IphoneTall = 3,
		Tablet = 4,
		Phone = 5
	}
	
	public enum DeviceResolution: int
	{
	    All = 0,
		Low = 1,
		High = 3,
		Ldpi = 4,
		Mdpi = 5,
		Hdpi = 6,
		Xhdpi = 7
	}
}
