namespace Zenretia.Nest.ViewModels;

public record Named<TValue>(
    string Name,
    TValue Value)
{
    public override string ToString() => Name;
}
