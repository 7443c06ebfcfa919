/*
 * Read-only contract reporting a device's platform, device type and resolution.
 */
using UnityEngine;

namespace Cymetec
{
	public interface AssetDeviceInfo
	{
		MobilePlatform Platform { get; }
		MobileDeviceType MobileDeviceType { get; }
		DeviceResolution DeviceResolution { get; }
	}
}
