/// <summary>
/// Four audio categories, valued zero to three in declaration order.
/// </summary>
public enum GameAudioCategory
{
    Normal, GunShot, Explosion, NoPitch
}
