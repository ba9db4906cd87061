namespace Objectives
{
/// <summary>
/// An objective of its own, not part of a gate group. SingularID orders it and keys its saved
/// state from 1.
/// </summary>
public interface ISingularObjective
{
	int SingularID { get; }
}
}
