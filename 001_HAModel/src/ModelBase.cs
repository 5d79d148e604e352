/// <summary>
/// A model is a component on its presenter's GameObject, found there by the presenter
/// through its interface. Lifecycle goes through the AllBase hooks (OnAwakeEvent, ...).
/// </summary>
public abstract class ModelBase : AllBase
{
    protected ModelBase() { }
}
