namespace Zenretia.Cutting.Playing;

/// <summary>
/// Plays a cut tree back: the frames of its commands, and how far along them the knife is.
/// </summary>
public class CutPlayer
{
    public IList<CutFrame> Frames { get; }

    public CutPlayState State { get; private set; }

    /// <summary>
    /// The distance played so far.
    /// </summary>
    public double Position { get; private set; }

    public double Length => Frames.Count == 0 ? 0 : Frames[^1].LengthSum;

    public CutPlayer(CutRoot root)
    {
        var frames = new List<CutFrame>();
        var last = CutFrame.Start;
        var isKnifeDown = false;
        foreach (var cmd in root.Cmds())
        {
            if (cmd.IsKnifeDown())
                isKnifeDown = true;
            else if (cmd.IsKnifeUp())
                isKnifeDown = false;
            if (cmd.Point() is CutPoint point)
            {
                last = new CutFrame(point, isKnifeDown, last);
                frames.Add(last);
            }
        }
        Frames = frames;
        State = frames.Count == 0 ? CutPlayState.Stop : CutPlayState.Init;
    }

    public void Play()
    {
        if (State.CanPlay())
            State = CutPlayState.Play;
    }

    public void Pause()
    {
        if (State.CanPause())
            State = CutPlayState.Pause;
    }

    /// <summary>
    /// Stops and goes back to the start.
    /// </summary>
    public void Stop()
    {
        if (State.CanStop())
        {
            State = CutPlayState.Init;
            Position = 0;
        }
    }

    /// <summary>
    /// Moves the knife on by <paramref name="distance"/> while playing; at the end the state is Ready.
    /// </summary>
    public void Advance(double distance)
    {
        if (State != CutPlayState.Play)
            return;
        Position = Math.Min(Length, Position + distance);
        if (Position >= Length)
            State = CutPlayState.Ready;
    }
}
