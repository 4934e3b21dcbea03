/// <summary>
/// Kinds of resource the inventory counts; Food is the only one.
/// </summary>
public enum ResourceType
{
	Food
}
