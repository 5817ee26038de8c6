namespace Zenretia.Cutting.Playing;

public static class CutPlayStateExtensions
{
    public static bool CanPlay(this CutPlayState state)
    {
        return state is CutPlayState.Init or CutPlayState.Pause;
    }

    public static bool CanPause(this CutPlayState state)
    {
        return state is CutPlayState.Play;
    }

    public static bool CanStop(this CutPlayState state)
    {
        return state is CutPlayState.Ready or CutPlayState.Init or CutPlayState.Play or CutPlayState.Pause;
    }
}
