/*
 * Moves an item along an arc into a grid of slots under this object, then counts it and can
 * rescale or destroy it. The item's slot comes from how many children this object has once the
 * item is reparented, so items fill slots in arrival order. CallMoveStack starts the MoveStack
 * coroutine for one item.
 */
using UnityEngine;
using System.Collections;

public class KillStacks : MonoBehaviour {

    public enum StackDirection { Horizontal, Vertical }
    public StackDirection Direction;

    [Range(0f, 3f)]
    public float Speed;

    [Range(0f, 0.2f)]
    public float SlotDistance;

    [Range(1, 10)]
    public int Size;

    [Range(0f, 1f)]
    public float EndScale;

    public bool DestroyOnReach;
    public int KillCount;

    public IEnumerator MoveStack(Transform item, float jumpHeight)
    {
        yield return new WaitForSeconds(0.05f);

        // The default height of 20 becomes -0.4, so the arc bulges toward negative z.
        jumpHeight /= -50;
        item.parent = transform;
        // childCount now includes the item, so childCount - 1 is its zero-based slot index.
        item.SetAsFirstSibling();

        float xPos = 0;
        float yPos = 0;

        switch (Direction)
        {
            case StackDirection.Horizontal:
                xPos = ((transform.childCount - 1) % Size) * SlotDistance;
                // Integer math gives column index % Size and row -(index / Size). For example,
                // Size 3 and index 4 give x = SlotDistance and y = -SlotDistance, the middle slot
                // of the second row.
                yPos = (((transform.childCount - 1) % Size) - (transform.childCount - 1)) / Size * SlotDistance;
                break;
            case StackDirection.Vertical:
                xPos = (((transform.childCount - 1) % Size) - (transform.childCount - 1)) / Size * SlotDistance;
                yPos = -((transform.childCount - 1) % Size) * SlotDistance;
                break;
            default:
                break;
        }

        Vector2 endVector = new Vector2(xPos, yPos);
        // Total path length; it must be nonzero, since t / pathLength below is the arc's progress from 0 to
        // 1.
        float pathLength = Vector2.Distance(item.localPosition, endVector);

        // Only x and y are compared, because the target carries the arc height in z. Each frame
        // moves the item by Time.deltaTime * Speed.
        while (new Vector2(item.transform.localPosition.x, item.transform.localPosition.y) != endVector)
        {            
            float t = pathLength - Vector2.Distance(item.localPosition, endVector);
            // t is the distance covered so far, so the sine is 0 at both ends of the path and
            // reaches jumpHeight halfway.
            float height = Mathf.Sin(t / pathLength * Mathf.PI) * jumpHeight;
            item.localPosition = Vector3.MoveTowards(item.localPosition, new Vector3(endVector.x, endVector.y, height), Time.deltaTime * Speed);
            // With three enemies the item spins one way around x, and with four or more it spins
            // the other way.
            if (AchievementManager.enemyCount == 3)
            {
                item.transform.eulerAngles = new Vector3(Time.time * 850, 0, 0);
            }
            if (AchievementManager.enemyCount >= 4)
            {
                item.transform.eulerAngles = new Vector3(Time.time * -850, 0, 0);
            }
            if (item.name == "Shield")
            {
                item.localScale = Vector3.Lerp(item.localScale * 1.05f, item.localScale, Time.deltaTime * 10);
                GameObject go = item.transform.Find("ShieldBase").gameObject;
                go.SetActive(false);
            }
            if (item.name == "OrangeSoldier" || item.name == "BlueSoldier" || item.name == "YellowSoldier" || item.name == "RedSoldier")
            {
                GameObject go = item.transform.Find("Shadow").gameObject;
                go.SetActive(false);
            }

            yield return 0;
        }

        // Drops the leftover z height so the item settles flat in its slot.
        item.localPosition = new Vector3(endVector.x, endVector.y, 0);

        if (EndScale > 0)
            item.localScale = new Vector3(EndScale, EndScale, EndScale);

        KillCount++;

        if (DestroyOnReach)
            Destroy(item.gameObject);
    }

    public void CallMoveStack(Transform item, float height = 20)
    {
        StartCoroutine(MoveStack(item, height));
    }
}
