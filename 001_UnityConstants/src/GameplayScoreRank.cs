/// <summary>
/// Score ranks where None is zero and D through S are one to five.
/// </summary>
public enum GameplayScoreRank
{
    None = 0,
    D, C, B, A, S
}
