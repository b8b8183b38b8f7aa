using UnityEngine;

/// <summary>
/// An enemy that a slice or a dash kills.
/// </summary>
public class SamuraiKiller : MonoBehaviour
{
    public void Kill()
    {
        Destroy(gameObject);
    }
}
