/// <summary>
/// Battle figures of one control panel, kept current by the cycle controller. Times are in
/// seconds of scaled (battle) time.
/// </summary>
public class InGameStatistic
{
    public InGameStatistic(ControlPanel controlPanel)
    {
        this.controlPanel = controlPanel;
    }

    public ControlPanel controlPanel { get; private set; }

    /// <summary>
    /// Battle time while the game was running (not paused, not finished).
    /// </summary>
    public float InGameTime { get; internal set; }

    /// <summary>
    /// Units of other groups destroyed, and units of this panel's group lost (bases not counted).
    /// </summary>
    public int destroyedEnemyUnits { get; internal set; }
    public int destroyedFriendUnits { get; internal set; }

    /// <summary>
    /// Summed time the panel's skills stood ready and unused (per skill).
    /// </summary>
    public float BoosterIdle { get; internal set; }

    /// <summary>
    /// Time the pet's range weapon was cold (not shot lately), and time it was warm from shooting.
    /// </summary>
    public float PetIdle { get; internal set; }
    public float PetShooting { get; internal set; }

    /// <summary>
    /// Time the resource stood at its limit, so income was wasted.
    /// </summary>
    public float ResourceIdle { get; internal set; }

    /// <summary>
    /// Units built by the panel's creators.
    /// </summary>
    public int BuiltUnits { get; internal set; }

    /// <summary>
    /// Units built per minute of battle.
    /// </summary>
    public float UnitBuildingEstimate { get { return InGameTime > 0 ? BuiltUnits * 60f / InGameTime : 0; } }

    /// <summary>
    /// Mean frame time while the game was running.
    /// </summary>
    public float AvarageDeltaTime { get { return frames > 0 ? deltaTimeSum / frames : 0; } }

    internal void addFrame(float deltaTime)
    {
        InGameTime += deltaTime;
        deltaTimeSum += deltaTime;
        frames++;
    }

    private float deltaTimeSum;
    private int frames;
}
