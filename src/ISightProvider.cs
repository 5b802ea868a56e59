/*
 * Creates sights from models and exposes the current list, with events for a sight's creation and
 * for all sights being destroyed.
 */
using System;
using System.Collections.Generic;

public interface ISightProvider {
    event Action<Sight> onCreateSightEvent;
    event Action       onAllSightsDestroyEvent;
    List<Sight>  currentSights {get;}
    Sight  createSight(SightModel model);
}
