namespace Zenretia.Cutting.Playing;

public enum CutPlayState
{
    Stop,
    Pause,
    Play,
}
