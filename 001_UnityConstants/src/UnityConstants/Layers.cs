/*
 * Unity layer indices paired with the bit masks used to filter physics queries and raycasts by
 * layer.
 */
namespace UnityConstants
{
public static class Layers
{
	public const int Default = 0;
	public const int TransparentFX = 1;
	public const int Ignore_Raycast = 2;
	public const int Water = 4;
	public const int UI = 5;
	public const int Floor = 8;
	public const int Scene = 9;
	public const int Player = 10;
	public const int Enemy = 11;
	public const int  Object = 12;
	public const int Shield = 13;
	public const int Bridge = 14;
	public const int _2D_UI = 15;

	/// <summary>
	/// Each mask is 1 shifted left by its layer index, so Floor at 8 gives 256; OR masks together
	/// to match several layers at once.
	/// </summary>
	public const int DefaultMask = 1;
	public const int TransparentFXMask = 2;
	public const int Ignore_RaycastMask = 4;
	public const int WaterMask = 16;
	public const int UIMask = 32;
	public const int FloorMask = 256;
	public const int SceneMask = 512;
	public const int PlayerMask = 1024;
	public const int EnemyMask = 2048;
	public const int ObjectMask = 4096;
	public const int ShieldMask = 8192;
	public const int BridgeMask = 16384;
	public const int _2D_UIMask = 32768;
}
}
