using UnityEngine;

/// <summary>
/// Same pattern as EnableCollider, with separate flags so enemy colliders toggle independently.
/// </summary>
public class EnemyCollider : MonoBehaviour
{
    public static bool enableCol;
    public static bool disableCol;
    public Collider col;

    void Start()
    {
        col = transform.gameObject.GetComponent<Collider>();
        col.enabled = false;
    }
    // Update is called once per frame
    void Update()
    {
        // If both flags are set together, the collider ends disabled.
        if (enableCol)
        {
            col.enabled = true;
            enableCol = false;
        }
        if (disableCol)
        {
            col.enabled = false;
            disableCol = false;
        }
    }
}
