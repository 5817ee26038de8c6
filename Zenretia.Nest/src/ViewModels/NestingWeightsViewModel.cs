using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Zenretia.Nesting;

namespace Zenretia.Nest.ViewModels
{
    public partial class NestingWeightsViewModel : ReactiveObject
    {
        [Reactive]
        private double _efficiency;
        
        [Reactive]
        private double _minX;
        
        [Reactive]
        private double _centroid;
        
        [Reactive]
        private double _borderland;

        /// <summary>
        /// Whether the weights serve the built-in engine (the genetic algorithm of NestSolver).
        /// </summary>
        [Reactive]
        private bool _isLegacyEngine;
        
        public NestingWeightsViewModel()
        {
            Efficiency = 6;
            MinX = 35;
            Centroid = 30;
            Borderland = 30;
        }

        public NestWeights GetWeights()
        {
            return new NestWeights
            {
                Efficiency = Efficiency,
                MinX = MinX,
                Centroid = Centroid,
                Borderland = Borderland
            };
        }
    }
}
