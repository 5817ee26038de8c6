using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;
using ReactiveUI;
using Zenretia.Nest.Models;
using Zenretia.Nest.Models.Nesting;
using Zenretia.Nest.Models.Swarms.Commons;
using Zenretia.Nest.Models.Swarms.Inputs;
using Zenretia.Nest.Models.Swarms.Managements;
using Zenretia.Nest.ViewModels.Nesting;
using Zenretia.Nesting.Swarm;
using Zenretia.Nesting.Swarm.Natives;
using Zenretia.Nesting.Swarm.Solvers;

namespace Zenretia.Nest.ViewModels;

public partial class NestingViewModel : ReactiveObject
{
	private sealed partial class PhaseSolveScope
	{
		internal partial struct PhaseSolveMachine : IAsyncStateMachine
		{
			void IAsyncStateMachine.MoveNext()
			{
				PhaseSolveScope scope = Parent;
				try
				{
					KeyValuePair<int, SwarmPhaseSolverContext> entry = scope.Contexts[Index];
					var (key, value) = entry;
					int plateId = key;
					SwarmPhaseSolverContext context = value;
					did.odc(context);
					(bool, string?) result = dgo.nzx(scope.Parent.Owner.swarmProvider, plateId, scope.ReportText, true, dgn.nzv(did.odc(context)));
					if (result.Item1)
					{
						string? json = result.Item2;
						if (json != null && json.Length > 0)
						{
							SwarmSolution? solution = JsonSerializer.Deserialize<SwarmSolution>(json);
							if (solution is not null)
								dif.odg(scope.Solutions, plateId, solution);
						}
					}
					else
					{
						(int, string) status = dig.odi(scope.Parent.Owner.swarmProvider, plateId);
						adf.htg($"{status.Item1}{StringLookup.Get("", 62602)}{status.Item2}", StringLookup.Get("", 60981));
					}
				}
				catch (Exception exception)
				{
					State = -2;
					Builder.SetException(exception);
					return;
				}
				State = -2;
				Builder.SetResult();
			}

			[System.Diagnostics.DebuggerHidden]
			void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
			{
				Builder.SetStateMachine(stateMachine);
			}
		}
	}

	private sealed class ResultReporter
	{
		public Zenretia.Nesting.Swarm.Parsers.Structs.SolutionResult SolutionResult;

		public PhaseSolveScope Scope;

		internal void ReportResults()
		{
			NestingViewModel owner = Scope.Parent.Owner;
			SingletonHolder186.mmb(StaticHolder053.ink(SingletonHolder506.nlc(owner)));
			StaticHolder095.iqr(StaticHolder276.jep(MarkerContextProvider.ntt(owner)));
			StaticHolder095.iqr(StaticHolder104.irj(SingletonHolder556.noz(owner)));
			SingletonHolder032.mab(Scope.Parent.Marker);
			SingletonHolder183.mlv(SingletonHolder520.nme(owner), Scope.Parent.Attempts);

			NestingResultViewModel result = SingletonHolder520.nme(owner);
			Zenretia.Nesting.Swarm.Parsers.Structs.Solution solution = dgz.oat(ref SolutionResult);
			SingletonHolder177.mlj(result, dih.odk(ref solution));

			result = SingletonHolder520.nme(owner);
			solution = dgz.oat(ref SolutionResult);
			SingletonHolder178.mll(result, dii.odm(ref solution) + StaticHolder539.jyv(Scope.Parent.Marker));

			dgr.oad(SingletonHolder520.nme(owner), Scope.Parent.Generation);

			MkMarker marker = Scope.Parent.Marker;
			SingletonHolder179.mln(SingletonHolder520.nme(owner),
				marker is null ? 0 : Enumerable.Count(SingletonHolder175.mlf(marker), DelegateCache.Instance.IsPartSelectableE));

			marker = Scope.Parent.Marker;
			SingletonHolder180.mlp(SingletonHolder520.nme(owner),
				marker is null ? 0 : Enumerable.Sum(Enumerable.Where<MkPart>(SingletonHolder172.mkz(marker), DelegateCache.Instance.IsPartFixedStateF), DelegateCache.Instance.GetPartArea));

			marker = Scope.Parent.Marker;
			SingletonHolder181.mlr(SingletonHolder520.nme(owner),
				marker is null ? 0 : Enumerable.Count(SingletonHolder175.mlf(marker), DelegateCache.Instance.IsPartMovableF));

			StaticHolder100.irb(SingletonHolder505.nla(owner));
		}
	}

	private sealed class ParallelSolveRunner
	{
		public int[] SolverIndices;

		public ResultReporter Reporter;

		internal ParallelLoopResult RunParallelForEach()
		{
			int[] source = SolverIndices;
			Action<int> body = Reporter.Scope.Parent.OnProgress ??= new Action<int>(Reporter.Scope.Parent.SetProgress);
			return Parallel.ForEach(source, body);
		}
	}

	private sealed class SolverRunner
	{
		public int SolverIndex;

		public PhaseSolveScope Scope;

		public SolutionCallback? SolutionCallback;

		internal void RunSolver()
		{
			SwarmNestingProvider provider = Scope.Parent.Owner.swarmProvider;
			dij.odo(provider, SolverIndex, (SwarmSolverRunAsMethods)IntConstants.har(22), SolutionCallback ??= new SolutionCallback(OnSolutionReported));

			(int, string) status = dig.odi(Scope.Parent.Owner.swarmProvider, SolverIndex);
			ddd.ntb($"{StringLookup.Get("", 60487)}{status.Item1}{StringLookup.Get("", 63231)}{status.Item2}");
		}

		internal void OnSolutionReported(int kind, float utility, float weight, nint first, nint second)
		{
			dik.odq(Scope, (ReportType)kind, utility, weight, first, second, SolverIndex);
		}
	}

	private sealed class SolutionResultReporter
	{
		public Zenretia.Nesting.Swarm.Parsers.Structs.Solution Solution;

		public PhaseSolveScope Scope;

		internal void ReportSolution()
		{
			NestingViewModel owner = Scope.Parent.Owner;
			SingletonHolder186.mmb(StaticHolder053.ink(SingletonHolder506.nlc(owner)));
			StaticHolder095.iqr(StaticHolder276.jep(MarkerContextProvider.ntt(owner)));
			StaticHolder095.iqr(StaticHolder104.irj(SingletonHolder556.noz(owner)));
			SingletonHolder032.mab(Scope.Parent.Marker);
			SingletonHolder183.mlv(SingletonHolder520.nme(owner), Scope.Parent.Attempts);
			SingletonHolder177.mlj(SingletonHolder520.nme(owner), dih.odk(ref Solution));
			SingletonHolder178.mll(SingletonHolder520.nme(owner), dii.odm(ref Solution) + StaticHolder539.jyv(Scope.Parent.Marker));
			dgr.oad(SingletonHolder520.nme(owner), Scope.Parent.Generation);

			MkMarker marker = Scope.Parent.Marker;
			SingletonHolder179.mln(SingletonHolder520.nme(owner),
				marker is null ? 0 : Enumerable.Count(SingletonHolder175.mlf(marker), DelegateCache.Instance.IsPartSelectableF));

			marker = Scope.Parent.Marker;
			SingletonHolder180.mlp(SingletonHolder520.nme(owner),
				marker is null ? 0 : Enumerable.Sum(Enumerable.Where<MkPart>(SingletonHolder172.mkz(marker), DelegateCache.Instance.IsPartFixedStateG), DelegateCache.Instance.GetPartDepthAlt));

			marker = Scope.Parent.Marker;
			SingletonHolder181.mlr(SingletonHolder520.nme(owner),
				marker is null ? 0 : Enumerable.Count(SingletonHolder175.mlf(marker), DelegateCache.Instance.IsPartMovableG));

			StaticHolder100.irb(SingletonHolder505.nla(owner));
		}
	}

	private sealed class NestingContext
	{
		public NestingViewModel Owner;

		public NestingStopCriteria StopCriteria;

		internal (bool, int) EvaluateStopCriteria()
		{
			SwarmNestingProvider provider = Owner.swarmProvider;
			ReadOnlySpan<string> names = dil.ods(ref Owner.retainedNames);
			return din.odw(provider, names[0]);
		}
	}

	private sealed class NestingRunner
	{
		public List<MkPart> SheetParts;

		public List<MkPart> StripParts;

		public List<MkPart> ExtraParts;

		public MkMarker Marker;

		public double Scale;

		public Dictionary<long, MkPart> PartsById;

		public Dictionary<long, double> AreasById;

		public Dictionary<long, int> CountsById;

		public int Width;

		public int SolutionIndex;

		public string Name;

		public bool IsReady;

		public int Count;

		public NestingContext Owner;

		public Action Done;

		internal (Dictionary<long, MkPart>, Dictionary<long, double>, Dictionary<long, int>, string) BuildPartMaps()
		{
			var partsById = new Dictionary<long, MkPart>();
			var areasById = new Dictionary<long, double>();
			long id = 0;

			foreach (MkPart part in SheetParts)
			{
				partsById.Add(id, part);
				areasById.Add(id++, dir.oee(part));
			}

			foreach (MkPart part in StripParts)
			{
				partsById.Add(id, part);
				areasById.Add(id++, dit.oei(part));
			}

			foreach (MkPart part in ExtraParts)
			{
				partsById.Add(id, part);
				areasById.Add(id++, dit.oei(part));
			}

			SwarmInputV2 swarmInput = diu.oek(Owner.Owner.swarmInputBuilder, Marker, SheetParts, StripParts, ExtraParts, Scale, IntConstants.har(0), IntConstants.har(42), new double?(Scale));
			return (partsById, areasById, diw.oeo(div.oem(swarmInput)), dix.oeq(swarmInput));
		}

		[AsyncStateMachine(typeof(RunNestingStateMachine))]
		internal Task SolveAsync(Zenretia.Nesting.Swarm.Parsers.Structs.Solution plate, int phaseId, bool phaseFastMode)
		{
			RunNestingStateMachine stateMachine = default;
			stateMachine.Builder = AsyncTaskMethodBuilder.Create();
			stateMachine.Solution = plate;
			stateMachine.State = -1;
			stateMachine.Owner = this;
			stateMachine.Copies = phaseId;
			stateMachine.Builder.Start(ref stateMachine);
			return stateMachine.Builder.Task;
		}

		internal void FreeSolution()
		{
			PartLqUpdater.ntz(Owner.Owner.swarmProvider, SolutionIndex);
		}

		internal string? GetPartName()
		{
			return diy.oes(Owner.Owner.swarmProvider, SolutionIndex).Item2;
		}

		internal (bool, string?) TryGetSolutionPart()
		{
			return diz.oeu(Owner.Owner.swarmProvider, SolutionIndex);
		}

		internal void ClearSolution()
		{
			dja.oew(Owner.Owner.swarmProvider, SolutionIndex);
		}

		[StructLayout(LayoutKind.Auto)]
		internal partial struct RunNestingStateMachine : IAsyncStateMachine
		{
			public int State;

			public AsyncTaskMethodBuilder Builder;

			public NestingRunner Owner;

			public int Copies;

			public Zenretia.Nesting.Swarm.Parsers.Structs.Solution Solution;

			private PlacementContext Awaiter;

			private int AwaitState;

			private TaskAwaiter TaskAwaiter;
		}
	}
}
