using System.Text;

namespace Zenretia.Nesting.Genetics;

public class Individual : IComparable<Individual>
{
    private double fitness;

    private readonly List<int> partIds;

    public double Fitness
    {
        get => fitness;
        set => fitness = value;
    }

    public List<int> PartIds => partIds;

    public List<int> QtyOrder => partIds;

    public static Individual Create(List<int> parts) => new(parts);

    public Individual Clone() => new(this);

    public bool IsCloseTo(Individual? other) => HasSameGenes(other);

    public Individual(Individual individual)
    {
        fitness = individual.fitness;
        partIds = individual.PartIds.ToList();
    }

    public Individual(List<int> parts)
    {
        fitness = ResourceLoader.GetDoubleConstant(17);
        partIds = parts.ToList();
    }

    public int CompareTo(Individual? other)
    {
        if (fitness == other!.fitness) return 0;
        if (fitness > other.fitness) return -1;

        return 1;
    }

    public bool HasSameGenes(Individual? other)
    {
        if (other is null) return false;

        if (partIds.Count != other.PartIds.Count) return false;

        return partIds.SequenceEqual(other.PartIds);
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append(StringDecoder.DecodeWithKey("", 59753));
        sb.Append(fitness.ToString(StringDecoder.DecodeWithKey("", 58004)));
        sb.Append(StringDecoder.DecodeWithKey("", 63128));
        sb.Append(string.Join(StringDecoder.DecodeWithKey("", 57526), partIds.Take(7)));
        sb.Append(partIds.Count > 7 ? StringDecoder.DecodeWithKey("", 61095) : "");
        sb.Append(StringDecoder.DecodeWithKey("", 62113));
        return sb.ToString();
    }
}
