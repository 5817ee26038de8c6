namespace Zenretia.Nesting;

/// <summary>
/// The numbers the nesting engine reads by index: the table itself is not in the repository, so
/// each index holds the value its callers need.
/// </summary>
internal static class ResourceLoader
{
    public static double GetDoubleConstant(int index) => index switch
    {
        7 => 30.0,   // centroid and borderland weight (the weights view starts at 30)
        8 => 6.0,    // efficiency weight (the weights view starts at 6)
        9 => 35.0,   // min-x weight (the weights view starts at 35)
        13 => 60.0,  // borderland weight when filling inside
        14 => 15.0,  // centroid and borderland weight when compacting the end
        17 => -1.0,  // fitness of an individual not yet evaluated (NextIndividual looks for Fitness < 0)
        _ => throw new ArgumentOutOfRangeException(nameof(index)),
    };
}

/// <summary>
/// Hidden strings stay hidden: the decoder hands back what it was given.
/// </summary>
internal static class StringDecoder
{
    public static string DecodeWithKey(string text, int key) => text;
}
