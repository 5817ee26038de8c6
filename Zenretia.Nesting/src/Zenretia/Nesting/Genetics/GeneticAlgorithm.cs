using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenretia.Nesting.Genetics;

/// <summary>
/// Genetic Algorithm for solving the nesting problem.
/// Optimizes piece placement order.
/// </summary>
public class GeneticAlgorithm
{
    // -- Parameters ------------------------------------------
    private readonly Random _rng;
    private readonly int _populationSize;
    private readonly double _mutationRate;
    private readonly List<int> _allIds;

    internal List<Individual> Population;

    private int _evaluationIndex;
    private int _currentGeneration;
    private double _eliteRatio;
    private int _tournamentSize;
    private double _lastGenerationBest;
    private int _stagnationCounter;
    private int _maxStagnantGenerations;
    private double _diversityThreshold;
    private double _localSearchProbability;
    private Individual? _bestEver;
    private Individual? _pendingEvaluation;

    /// <summary>
    /// Initializes a new instance of the GeneticAlgorithm class.
    /// </summary>
    public GeneticAlgorithm(
        List<int>  allIds,
        int        populationSize,
        double     mutationRate,
        double     eliteRatio,
        int        tournamentSize,
        int        maxStagnantGenerations,
        double     diversityThreshold,
        double     localSearchProbability)
    {
        _rng                = new Random(Guid.NewGuid().GetHashCode());
        _lastGenerationBest = double.MinValue;

        if (mutationRate is < 0 or > 1) throw new ArgumentException(nameof(mutationRate));
        if (eliteRatio   is < 0 or > 1) throw new ArgumentException(nameof(eliteRatio));
        if (tournamentSize < 1)         throw new ArgumentException(nameof(tournamentSize));
        if (localSearchProbability is < 0 or > 1)
                                        throw new ArgumentException(nameof(localSearchProbability));

        _allIds = allIds;

        _populationSize        = populationSize;
        _mutationRate          = mutationRate;
        _eliteRatio            = eliteRatio;
        _tournamentSize        = Math.Min(tournamentSize, populationSize);
        _maxStagnantGenerations= maxStagnantGenerations;
        _diversityThreshold    = diversityThreshold;
        _localSearchProbability= localSearchProbability;

        Population             = InitializePopulation();
    }

    // -- Public API ------------------------------------------

    /// <summary>
    /// Gets the current generation number.
    /// </summary>
    public int CurrentGeneration => _currentGeneration;

    /// <summary>
    /// Gets the best individual found so far.
    /// </summary>
    public Individual? BestIndividual => _bestEver;

    /// <summary>
    /// Gets the next individual to evaluate in the current generation.
    /// </summary>
    public Individual? NextIndividual()
    {
        var next = Population.FirstOrDefault(ind => ind.Fitness < 0);
        if (next is null)
        {
            if (_evaluationIndex == 0) return null;
            EvolveGeneration();
            next = Population.FirstOrDefault(ind => ind.Fitness < 0);
        }

        _evaluationIndex++;
        _pendingEvaluation = next;
        return next;
    }

    // -- Initialization --------------------------------------

    private List<Individual> InitializePopulation()
    {
        var population = new List<Individual>();
        var count      = _allIds.Count;

        // Original order and its reverse
        population.Add(Individual.Create(new List<int>(_allIds)));
        if (_populationSize > 1)
        {
            var reversed = new List<int>(_allIds);
            reversed.Reverse();
            population.Add(Individual.Create(reversed));
        }

        // Fully shuffled orders
        var shuffledCount = Math.Max(1, _populationSize / 4);
        for (var i = 0; i < shuffledCount && population.Count < _populationSize; i++)
        {
            var ids = new List<int>(_allIds);
            Shuffle(ids);
            population.Add(Individual.Create(ids));
        }

        // Orders shuffled in one third of the list
        var partialCount = Math.Max(1, _populationSize / 4);
        for (var i = 0; i < partialCount && population.Count < _populationSize; i++)
        {
            var ids     = new List<int>(_allIds);
            var segment = count / 3;
            var third   = _rng.Next(3);
            var start   = third * segment;
            var end     = third == 2 ? count : (third + 1) * segment;

            ShuffleRandomRange(ids, start, end);
            population.Add(Individual.Create(ids));
        }

        // Fill the rest with mutated copies
        while (population.Count < _populationSize)
        {
            var source = population[_rng.Next(population.Count)];
            population.Add(RandomSwapMutation(source));
        }

        return population;
    }

    private void Shuffle(List<int> list)
    {
        for (var i = list.Count - 1; i > 0; i--)
        {
            var j  = _rng.Next(i + 1);

            var ii = list[i];
            var jj = list[j];

            list[i] = jj;
            list[j] = ii;
        }
    }

    private void ShuffleRandomRange(List<int> list, int start, int end)
    {
        for (var i = end - 1; i > start; i--)
        {
            var j  = _rng.Next(start, i + 1);

            var ii = list[i];
            var jj = list[j];

            list[i] = jj;
            list[j] = ii;
        }
    }

    // -- Evolution algorithm ----------------------------------

    private void EvolveGeneration()
    {
        _currentGeneration++;

        var newPop = new List<Individual>();

        Population.Sort();
        var bestCurrentFitness = Population[0].Fitness;

        var diversity = CalculateDiversity();

        // Track the best individual
        if (_bestEver is null || bestCurrentFitness > _bestEver.Fitness)
            _bestEver = Population[0].Clone();

        // Track stagnation
        if (Math.Abs(bestCurrentFitness - _lastGenerationBest) < 0.001)
            _stagnationCounter++;
        else
        {
            _stagnationCounter = 0;
            _lastGenerationBest = bestCurrentFitness;
        }

        // Elitism: top N individuals pass directly to the next generation
        var eliteCount = Math.Max(1, (int)(_populationSize * _eliteRatio));
        for (var i = 0; i < eliteCount && i < Population.Count; i++)
            newPop.Add(Population[i].Clone());

        // Fill the rest of the population
        while (newPop.Count < _populationSize)
        {
            Individual child;

            if (diversity < _diversityThreshold)
            {
                var parent = TournamentSelection();
                child = RandomSwapMutation(parent);
            }
            else
            {
                var parent1 = TournamentSelection();
                Individual parent2;
                var attempts = 0;
                do
                {
                    parent2 = TournamentSelection();
                    attempts++;
                } while (parent1.IsCloseTo(parent2) && attempts < 6);

                child = OrderCrossover(parent1, parent2);
                child = MutateIndividual(child);

                if (newPop.Count < _populationSize / 2 &&
                    _localSearchProbability > 0 &&
                    _rng.NextDouble() < _localSearchProbability)
                    child = LocalSearch(child);
            }

            newPop.Add(child);
        }

        Population = newPop;
    }

    private Individual TournamentSelection()
    {
        Individual? best = null;
        for (var i = 0; i < _tournamentSize; i++)
        {
            var candidate = Population[_rng.Next(Population.Count)];
            if (best is null || candidate.Fitness > best.Fitness)
                best = candidate;
        }

        return best!.Clone();
    }

    private Individual OrderCrossover(Individual p1, Individual p2)
    {
        var n = p1.QtyOrder.Count;

        var start = _rng.Next(n);
        var end   = _rng.Next(n);

        // Initialize result with -1 so Contains works correctly
        var childArr = new int[n];
        Array.Fill(childArr, -1);

        if (start > end) (start, end) = (end, start);

        // Copy segment from parent 1
        for (var i = start; i <= end; i++)
            childArr[i] = p1.QtyOrder[i];

        // (circular) from parent 2 the elements not already included
        var pos    = (end + 1) % n;
        var source = (end + 1) % n;
        for (var i = 0; i < n; i++)
        {
            var k = p2.QtyOrder[source];
            if (!childArr.Contains(k))
            {
                childArr[pos] = k;
                pos = (pos + 1) % n;
            }
            source = (source + 1) % n;
        }

        return Individual.Create(childArr.ToList());
    }

    // -- Mutation ---------------------------------------------

    private double AdaptiveMutationRate
    {
        get
        {
            if (_stagnationCounter > _maxStagnantGenerations / 2)
                return Math.Min(_mutationRate * 2.0, 0.5);

            var decay = 1.0 / (1.0 + _currentGeneration * 0.025);
            return _mutationRate * (0.33 + 0.33 * decay);
        }
    }

    private Individual LocalSearch(Individual individual)
    {
        var ind   = individual.Clone();
        var count = ind.QtyOrder.Count;
        var moves = Math.Min(5, count / 2);

        for (var m = 0; m < moves; m++)
        {
            // 2-opt: reverse a random segment
            var start = _rng.Next(count - 1);
            var end   = _rng.Next(start + 1, count);
            var list  = ind.QtyOrder;

            for (var i = 0; i < (end - start + 1) / 2; i++)
            {
                var a = list[start + i];
                var b = list[end - i];
                list[start + i] = b;
                list[end - i]   = a;
            }
        }

        return ind;
    }

    private Individual MutateIndividual(Individual individual)
    {
        var ind          = individual.Clone();
        var modifiedRate = AdaptiveMutationRate;

        for (var i = 0; i < ind.QtyOrder.Count; i++)
        {
            if (!(_rng.NextDouble() < modifiedRate))
                continue;

            var r = _rng.NextDouble();
            if (r < 0.33)
            {
                // Swap with the next element
                var next = i + 1;
                if (next >= ind.QtyOrder.Count)
                    continue;

                var list = ind.QtyOrder;
                var a    = list[next];
                var b    = list[i];
                list[i]    = a;
                list[next] = b;
                continue;
            }

            if (r < 0.66)
            {
                // Move one element to another position
                var target = _rng.Next(ind.QtyOrder.Count);
                if (i == target)
                    continue;

                var value = ind.QtyOrder[i];
                ind.QtyOrder.RemoveAt(i);
                ind.QtyOrder.Insert(target, value);
                continue;
            }

            // Reverse a short segment
            var end = _rng.Next(i + 1, Math.Min(i + 10, ind.QtyOrder.Count));
            for (var j = 0; j < (end - i) / 2; j++)
            {
                var list = ind.QtyOrder;
                var a    = list[end - 1 - j];
                var b    = list[i + j];
                list[i + j]       = a;
                list[end - 1 - j] = b;
            }
        }

        return ind;
    }

    private Individual RandomSwapMutation(Individual individual)
    {
        var ind   = individual.Clone();
        var swaps = Math.Max(2, ind.QtyOrder.Count / 10);

        for (var s = 0; s < swaps; s++)
        {
            var i = _rng.Next(ind.QtyOrder.Count);
            var j = _rng.Next(ind.QtyOrder.Count);
            if (i == j)
                continue;

            var list = ind.QtyOrder;
            var a    = list[j];
            var b    = list[i];
            list[i] = a;
            list[j] = b;
        }

        return ind;
    }

    // -- Diversity control -----------------------------------

    private double CalculateDiversity()
    {
        if (Population.Count < 2) return 1.0;

        var sample = Math.Min(5, Population.Count);
        var similarSum = 0;
        var pairs = 0;

        for (var i = 0; i < sample; i++)
        {
            for (var j = i + 1; j < sample; j++)
            {
                pairs++;
                if (Population[i].IsCloseTo(Population[j]))
                    similarSum++;
            }
        }

        if (pairs <= 0) return 1.0;
        return 1.0 - (double)similarSum / pairs;
    }
}
