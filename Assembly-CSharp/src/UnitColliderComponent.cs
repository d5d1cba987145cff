/*
 * Holds inspector-assigned references to a MovableUnit and a parent Transform and returns them
 * through getters.
 */
using UnityEngine;

public class UnitColliderComponent : MonoBehaviour
{
    [SerializeField] private MovableUnit _unit;
    [SerializeField] private Transform _parent;

    public MovableUnit GetUnit()
    {
        return _unit;
    }

    public Transform GetParent()
    {
        return _parent;
    }
}
