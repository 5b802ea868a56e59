/*
 * Component with an empty Start, so attaching it has no effect.
 */
using UnityEngine;

public class NetworLogCleaner : MonoBehaviour
{
    void Start()
    {

    }
}
