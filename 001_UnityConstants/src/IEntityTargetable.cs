/// <summary>
/// A pair of calls that assign a VRGameplayTarget to an entity and then clear it.
/// </summary>
public interface IEntityTargetable
{
    void Target(VRGameplayTarget _target);
    void Detarget();
}
