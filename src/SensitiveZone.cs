using UnityEngine;

/// <summary>
/// A hint zone (tag "SensitiveZone") holding the path of the hint line.
/// </summary>
public class SensitiveZone : MonoBehaviour
{
    [SerializeField] private PathCreator pathCreator;

    public PathCreator PathCreator
    {
        get { return pathCreator; }
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
