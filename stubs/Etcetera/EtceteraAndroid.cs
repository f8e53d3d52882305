// Stand-in for the Android push-notification plug-in: there is no push service here, so asking for the
// device's push id always throws.
using System;

public static class EtceteraAndroid
{
	public static string urbanAirshipGetAPID()
	{
		throw new InvalidOperationException("No push service here: there is no push id.");
	}
}
