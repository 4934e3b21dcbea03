/// <summary>
/// An interactable whose kind and reward come from its scriptable object.
/// </summary>
public class InteractableDynamic : InteractableBase
{
	public Interactable_ScriptableObject interactableSO;
}
