namespace Zenretia.Cutting.Playing;

public enum CutPlayState
{
    Stop,
    Pause,
    Play,
    /// <summary>
    /// Loaded and at its start.
    /// </summary>
    Init,
    /// <summary>
    /// Played to its end.
    /// </summary>
    Ready,
}
