using System;
using System.Collections.Generic;
using System.Diagnostics;
using ReactiveUI;
using Zenretia.Nest.Models;
using Zenretia.Nest.Models.Nesting;
using Zenretia.Nest.Models.Swarms.JsonConverters;

namespace Zenretia.Nest.ViewModels;

public partial class NestingViewModel : ReactiveObject
{
    private sealed class SolveCapture
    {
        public NestingViewModel Owner;
        public MkMarker Marker;
        public IReadOnlyList<MkPart> Parts;
        public List<MkPart> PlacedParts;
        public List<MkPart> UnplacedParts;
        public int Generation;
        public int Attempts;
        public NestingStopCriteria StopCriteria;
        public int Retries;
        public Action<int> OnProgress;
        
        internal string Describe()
        {
            try
            {
                return SwarmInputJsonSerializer.ToJson(Owner.swarmInputBuilder.BuildAll(Marker, Parts, PlacedParts, UnplacedParts));
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"{StringLookup.Get("", 58876)}{ex}", StringLookup.Get("", 61213));
                return string.Empty;
            }
        }
        
        internal void SetProgress(int value)
        {
            Owner.swarmProvider.Stop(value);
        }
    }
}
