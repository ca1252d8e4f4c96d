using UnityEngine;

public class VacuumController : MonoBehaviour
{
    /// <summary>
    /// The vacuum's mouth, a child tagged DestroyCollider; items that reach it are collected.
    /// </summary>
    public Transform mouth;
    public float attractPower = 1;

    public void Move(Vector3 delta)
    {
        transform.position += delta;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Collectable"))
        {
            other.GetComponent<CollectableController>().AttractTo(mouth, attractPower);
        }
    }
}
