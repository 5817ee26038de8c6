/*
 * Turns a JSON string into a SolutionResult or a Solution with default System.Text.Json options;
 * malformed JSON throws JsonException, a null string ArgumentNullException.
 */
using System.Text.Json;
using Zenretia.Nesting.Swarm.Parsers.Structs;

namespace Zenretia.Nesting.Swarm.Parsers;

public static class SolutionJsonParser
{
    public static SolutionResult ParseResult(string SolutionJson)
    {
        return JsonSerializer.Deserialize<SolutionResult>(SolutionJson);
    }

    public static Solution Parse(string SolutionJson)
    {
        return JsonSerializer.Deserialize<Solution>(SolutionJson);
    }
}
