/// <summary>
/// Shared compile-time values: physics layer numbers, audio and fade timings, the 320x480 virtual
/// screen, object tags and collision type names.
/// </summary>
public class Constants
{
	public const int LayerDefault = 0;
	/// <summary>
	/// Unity keeps layers 0 to 7 for its own use, so the custom layers start at 8.
	/// </summary>
	public const int LayerSideWalls = 8;
	public const int LayerVessel = 9;
	public const int LayerBullets = 10;

	public const float MusicFadeTime = 1.5f;
	public const float MusicVolume = 0.6f;
	public const float ScreenFadeInTime = 0.5f;
	public const float ScreenFadeOutTime = 0.5f;
	
	public const int VirtualScreenHeight = 480;
	/// <summary>
	/// Kept equal to half of VirtualScreenHeight, so change both together.
	/// </summary>
	public const int VirtualScreenHeightHalf = 240;
	public const int VirtualScreenWidth = 320;
	public const int VisibleLevelCount = 10;
	
	public const float PI = 3.14159265f;
	
	/// <summary>
	/// Blast multiplies deltaTime by it to turn per-frame speeds into per-second ones.
	/// </summary>
	public const float TargetFPS = 30.0f;

	/// <summary>
	/// Same text as the literal that Bump compares against, so renaming the tag means updating
	/// both.
	/// </summary>
	public const string TagPlayer = "Player";
	public const string TagAbyss = "Abyss";
	public const string TagBullet = "Bullet";
	public const string TagPuck = "Puck";
	public const string TagTurret = "Turret";
	
	public const string CollisionTypeAbyss = "abysscollision";
	public const string CollisionTypeBox = "boxcollision";
	public const string CollisionTypeCircle = "circlecollision";
	public const string CollisionTypeRedEnergy = "redenergysourcecollision";
	public const string CollisionTypeGreenEnergy = "greenenergysourcecollision";
	public const string CollisionTypeBlueEnergy = "blueenergysourcecollision";
	public const string CollisionTypeDeath = "deathcollision";
}
