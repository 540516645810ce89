/// <summary>
/// A callback that hands an entity a new float time scale value.
/// </summary>
public interface IEntityTimeScaled
{
    void OnTimeScaleUpdate(float _timeScale);
}
