/*
 * Creates a Sight from a SightModel and declares an onCreateSight event that carries no arguments.
 */
using System;

public interface ISightFactoryController {
        event Action onCreateSight;
		Sight createSight(SightModel sightModel);
}
