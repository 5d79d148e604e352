/*
 * Base MonoBehaviour that gives Unity's lifecycle callbacks and Init as empty virtual hooks.
 */
using UnityEngine;

public abstract class ComponentBase : MonoBehaviour
{
    protected virtual void Awake() { }

    protected virtual void OnEnable() { }

    protected virtual void Start() { }

    protected virtual void OnDisable() { }

    public virtual void Init()
    {

    }
}
