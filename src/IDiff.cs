/// <summary>
/// A value that can tell whether another one differs from it.
/// </summary>
public interface IDiff<T>
{
	bool Diff(T diff);
}
