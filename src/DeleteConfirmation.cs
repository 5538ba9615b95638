/*
 * Fills in the labels of a reset confirmation dialog when it wakes and, once confirmed, wipes
 * saved data through DataManager and returns to the start menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DeleteConfirmation : MonoBehaviour
{
    /// <summary>
    /// Deletes first and only then loads the "_StartMenu" scene, so the menu comes up with the data
    /// already cleared.
    /// </summary>
    public void DeleteAll()
    {
        DataManager.Instance.DeleteAll();
        SceneManager.LoadScene("_StartMenu");
    }

    void Awake()
    {
        // The null check covers only a missing Text component. The named children must exist,
        // because an absent child makes the chained .gameObject throw.
        if (transform.FindChild("Text").gameObject.GetComponent<Text>() != null)
        {
            transform.FindChild("Text").gameObject.GetComponent<Text>().text = "将进行重置游戏：" +
                "\n\n\n\n\n\n" + "您确定要重置游戏吗？";
        }
        if (transform.FindChild("Text (1)").gameObject.GetComponent<Text>() != null)
        {
            transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "\n\n\n删除所有购买的补货并恢复:" +
                "\n将您重置为第1天的开始？";
        }
        if (transform.FindChild("No/Text").gameObject.GetComponent<Text>() != null)
        {
            transform.FindChild("No/Text").gameObject.GetComponent<Text>().text = "不 ";
        }
        if (transform.FindChild("Yes/Text").gameObject.GetComponent<Text>() != null)
        {
            transform.FindChild("Yes/Text").gameObject.GetComponent<Text>().text = "确定 ";
        }
    }
}
