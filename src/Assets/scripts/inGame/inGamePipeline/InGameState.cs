namespace Assets.scripts.inGame.inGamePipeline
{
    /// <summary>
    /// Battle state kept by the cycle controller: NotStarted until the panels run, then Resumed or
    /// Paused, and Completed once a base has fallen.
    /// </summary>
    public enum InGameState
    {
        NotStarted,
        Resumed,
        Paused,
        Completed
    }
}
