// Stands in for NaturalOrientation, the device plugin that tells a device's natural orientation:
// this device is a landscape one.
public static class NaturalOrientation
{
	public enum DeviceOrientation { Unknown, Portrait, Landscape }

	public static DeviceOrientation GetDeviceDefaultOrientation()
	{
		return DeviceOrientation.Landscape;
	}
}
