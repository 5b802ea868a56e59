/*
 * Spawns message clouds from a prefab as children of the first NGUI root. At least one UIRoot must
 * exist.
 */
using UnityEngine;

public class MessageCloudFactory : MonoBehaviour
{
    public MessageCloud _messageCloudPrefab;

    public MessageCloud CreateMessageCloud()
    {
        var obj = NGUITools.AddChild(UIRoot.list[0].gameObject, _messageCloudPrefab.gameObject);
        return obj.GetComponent<MessageCloud>();
    }
}
