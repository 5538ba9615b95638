/// <summary>
/// Base for unit states that keep their unit and apply or transition.
/// </summary>
public abstract class UnitState {
    protected Unit _unit;

    public abstract void Apply();

    public abstract void MakeTransition(UnitState state);

    public UnitState(Unit unit) {
        _unit = unit;
    }
}
