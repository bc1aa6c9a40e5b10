/// <summary>
/// Base of the battle's routine managers (unit change, battle clear, connect skills): plain
/// objects that GameManager creates and drives with their Initialize, Update and Destroy.
/// </summary>
public class RoutineManagerBase
{
}
