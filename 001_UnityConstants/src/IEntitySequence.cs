/// <summary>
/// A single callback an entity implements so it can react when its sequence restarts.
/// </summary>
public interface IEntitySequence
{
    void OnSequenceRestart();
}
