/*
 * On start, replaces the text of several named child UI Text components under this object with
 * fixed strings.
 */
using UnityEngine;

public class LeafParticles : MonoBehaviour
{

    public void Leafs()
    {
    }
    public void StopLeafs()
    {
    }
    // Use this for initialization
    void Start()
    {
        // FindChild takes slash-separated paths such as "Button (6)/Price (1)" to reach nested
        // children. If any path is missing, .gameObject throws a NullReferenceException and the
        // lines after it are skipped.
        transform.FindChild("PurchaseText").gameObject.GetComponent<UnityEngine.UI.Text>().text = "购买完整的游戏";
        transform.FindChild("Button (6)/Price (1)").gameObject.GetComponent<UnityEngine.UI.Text>().text = "购买";
        transform.FindChild("Button (8)/Price (3)").gameObject.GetComponent<UnityEngine.UI.Text>().text = "购买";
        transform.FindChild("Button (10)/Price (3)").gameObject.GetComponent<UnityEngine.UI.Text>().text = "购买";
        transform.FindChild("Button (7)/Price (2)").gameObject.GetComponent<UnityEngine.UI.Text>().text = "购买";
        transform.FindChild("Button (11)/Price (3)").gameObject.GetComponent<UnityEngine.UI.Text>().text = "购买";
        transform.FindChild("Button (12)/Price (2)").gameObject.GetComponent<UnityEngine.UI.Text>().text = "购买";
        transform.FindChild("Button (13)/Price (1)").gameObject.GetComponent<UnityEngine.UI.Text>().text = "购买";
        transform.FindChild("Button (14)/Price (3)").gameObject.GetComponent<UnityEngine.UI.Text>().text = "购买";
    }
}
