/*
 * Win popup for quick games that uses only the base popup behaviour.
 */
using UnityEngine;

public class QuickGameWinPopup : BaseGameFinishPopup {

}
