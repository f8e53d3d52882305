/// <summary>
/// The edition the program runs as; DarkNebulaStore copies it from BuildSettings.
/// </summary>
public class ProgramEdition
{
	public enum Platforms
	{
		ANDROID_GOOGLE,
		ANDROID_AMAZON,
		ANDROID_NOOK
	}

	public static Platforms platform;
}
