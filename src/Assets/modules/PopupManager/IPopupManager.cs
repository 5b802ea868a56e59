/*
 * Contract for opening popups by prefab name, with both per-call callbacks and events for opened,
 * closed and aborted popups; an abort reports the prefab name as a string. Closing takes the
 * concrete Popup type rather than IPopup.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Assets.modules.PopupManager
{
    public interface IPopupManager
    {
        event Action<IPopup> PopupOpenedEvent;
        event Action<IPopup> PopupClosedEvent;
        event Action<string> PopupOpeningAbortedEvent;
        List<IPopup> CurrentPopups { get; }

        void OpenPopup( string popupPrefabName,
                        Action<IPopup> onPopupOpenCallback,
                        Action<IPopup> onPopupClosCallback,
                        Action<string> onPopupOpeningAbortCallback);

        void ClosePopup(Popup popup);
    }
}
