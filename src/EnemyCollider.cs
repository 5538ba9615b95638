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
        // The flags are shared, so the first enemy to see one switches every enemy's collider.
        if (enableCol)
        {
            foreach (EnemyCollider e in FindObjectsOfType<EnemyCollider>()) e.GetComponent<Collider>().enabled = true;
            enableCol = false;
        }
        if (disableCol)
        {
            foreach (EnemyCollider e in FindObjectsOfType<EnemyCollider>()) e.GetComponent<Collider>().enabled = false;
            disableCol = false;
        }
    }
}
