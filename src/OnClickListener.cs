/*
 * Click callback that receives the clicked GameObject and returns a bool.
 */
using UnityEngine;

public interface OnClickListener {
    bool onClick(GameObject go);           
}
