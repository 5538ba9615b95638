using UnityEngine;

/// <summary>
/// The yellow soldier, a shooter. At the end of the enemies' turn it turns toward the hero and fires
/// when the hero already lies within variation degrees of where it faces.
/// </summary>
public class EnemyRange : Enemy
{
	[Range(0, 180)]
	public float variation;

	public override void Initialize()
	{
		Type = Types.Yellow;
		base.Initialize();
	}

	/// <summary>
	/// Degrees between the way direction faces and the way to target, with WalkDirection's
	/// convention for facing a cell.
	/// </summary>
	public float CalculateAngle(WalkDirection direction, Cell target)
	{
		float toTarget = Mathf.Atan2(direction.transform.position.y - target.transform.position.y,
			direction.transform.position.x - target.transform.position.x) * Mathf.Rad2Deg + 90f;
		return Mathf.Abs(Mathf.DeltaAngle(direction.transform.eulerAngles.z, toTarget));
	}
}
