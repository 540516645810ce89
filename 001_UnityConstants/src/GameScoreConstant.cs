/// <summary>
/// Integer point constants: every soldier kind has a normal value and a larger weakspot value, from
/// 100 and 200 for the assault rifle up to 200 and 350 for the sphere, while each boss has one
/// value from 500 to 2000.
/// </summary>
public static class GameScoreConstant
{
	public const int ScoreSoldierAssaultRifleNormal = 100;
	public const int ScoreSoldierAssaultRifleWeakspot = 200;
	public const int ScoreSoldierAssaultRifleGrenadeNormal = 120;
	public const int ScoreSoldierAssaultRifleGrenadeWeakspot = 250;

	public const int ScoreSoldierSniperRifleNormal = 120;
	public const int ScoreSoldierSniperRifleWeakspot = 250;

	public const int ScoreSoldierRPGNormal = 150;
	public const int ScoreSoldierRPGWeakspot = 300;

	public const int ScoreSoldierSphereNormal = 200;
	public const int ScoreSoldierSphereWeakspot = 350;

	public const int ScoreSoldierRobotNormal = 150;
	public const int ScoreSoldierRobotWeakspot = 300;

	public const int ScoreBossSphere = 500;
	public const int ScoreBossTank = 1000;
	public const int ScoreBossHelicop = 1500;
	public const int ScoreBossPlane = 2000;

}
