// Stand-in for NGUI's UIDragDropItem: marks an object the player may drag onto a drop target (see NGUIHost.Drag).
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
}
