using System.Diagnostics;
using Zenretia.Nest.Configurations;
using Zenretia.Nest.Models;
using Zenretia.Nest.Models.Nesting;
using Zenretia.Nest.Models.Swarms.Managements;
using Zenretia.Nesting.Swarm.Solvers;

namespace Zenretia.Nest.ViewModels;

public partial class NestingViewModel : ReactiveObject
{
    #region Methods

    private SwarmSolverInitProfile BuildSolverProfile(int workerCount, ulong mode)
    {
        float workerRatio = workerCount / IntConstants.GetFloat(6);
        var categories = new Dictionary<string, Dictionary<string, object>>();

        var general = new Dictionary<string, object>();
        general[StringLookup.Get("", 60324)] = mode;
        general[StringLookup.Get("", 58452)] = IntConstants.GetFloat(13);
        general[StringLookup.Get("", 61590)] = IntConstants.GetFloat(14);
        general[StringLookup.Get("", 59665)] = IntConstants.GetFloat(13);
        general[StringLookup.Get("", 63128)] = IntConstants.GetFloat(13);
        general[StringLookup.Get("", 59209)] = IntConstants.GetFloat(6);
        general[StringLookup.Get("", 60432)] = IntConstants.GetFloat(4);
        general[StringLookup.Get("", 62627)] = IntConstants.GetInt(0);
        general[StringLookup.Get("", 61996)] = IntConstants.GetFloat(0);
        general[StringLookup.Get("", 59723)] = (long)mode == IntConstants.GetInt(6);
        general[StringLookup.Get("", 60023)] = IntConstants.GetInt(12);
        general[StringLookup.Get("", 61697)] = IntConstants.GetFloat(18);
        general[StringLookup.Get("", 59427)] = IntConstants.GetFloat(19);
        general[StringLookup.Get("", 63122)] = IntConstants.GetInt(39);
        general[StringLookup.Get("", 58854)] = IntConstants.GetInt(1);
        general[StringLookup.Get("", 63423)] = IntConstants.GetInt(0);
        general[StringLookup.Get("", 58720)] = IntConstants.GetFloat(20);
        categories.Add(SwarmConstant.SWARM_GENERAL_CONFIG_CATEGORY_NAME, general);

        var exploration = new Dictionary<string, object>();
        exploration[StringLookup.Get("", 57782)] = IntConstants.GetFloat(21);
        exploration[StringLookup.Get("", 58751)] = workerRatio * IntConstants.GetFloat(22);
        exploration[StringLookup.Get("", 61273)] = -1;
        exploration[StringLookup.Get("", 58149)] = IntConstants.GetFloat(23);
        exploration[StringLookup.Get("", 59191)] = IntConstants.GetFloat(23);
        exploration[StringLookup.Get("", 61231)] = IntConstants.GetInt(0);
        exploration[StringLookup.Get("", 63351)] = IntConstants.GetFloat(24);
        exploration[StringLookup.Get("", 62899)] = IntConstants.GetInt(44);
        exploration[StringLookup.Get("", 58010)] = IntConstants.GetFloat(25);
        exploration[StringLookup.Get("", 62281)] = IntConstants.GetFloat(7);
        exploration[StringLookup.Get("", 58153)] = IntConstants.GetInt(0);
        exploration[StringLookup.Get("", 62186)] = IntConstants.GetFloat(26);
        exploration[StringLookup.Get("", 57774)] = IntConstants.GetFloat(27);
        exploration[StringLookup.Get("", 61360)] = IntConstants.GetFloat(17);
        categories.Add(SwarmConstant.SWARM_EXPLORATION_CONFIG_CATEGORY_NAME, exploration);

        var compression = new Dictionary<string, object>();
        compression[StringLookup.Get("", 59536)] = IntConstants.GetFloat(13);
        compression[StringLookup.Get("", 57404)] = IntConstants.GetFloat(28);
        compression[StringLookup.Get("", 58751)] = workerRatio * IntConstants.GetFloat(29);
        compression[StringLookup.Get("", 63157)] = IntConstants.GetInt(0);
        compression[StringLookup.Get("", 57828)] = IntConstants.GetFloat(30);
        categories.Add(SwarmConstant.SWARM_COMPRESSION_CONFIG_CATEGORY_NAME, compression);

        var explorationSeparator = new Dictionary<string, object>();
        explorationSeparator[StringLookup.Get("", 61567)] = IntConstants.GetInt(38);
        explorationSeparator[StringLookup.Get("", 58854)] = IntConstants.GetInt(8);
        explorationSeparator[StringLookup.Get("", 62646)] = IntConstants.GetInt(6);
        explorationSeparator[StringLookup.Get("", 62596)] = IntConstants.GetInt(45);
        explorationSeparator[StringLookup.Get("", 58230)] = IntConstants.GetInt(44);
        explorationSeparator[StringLookup.Get("", 58591)] = IntConstants.GetInt(8);
        explorationSeparator[StringLookup.Get("", 60147)] = IntConstants.GetInt(0);
        explorationSeparator[StringLookup.Get("", 58057)] = IntConstants.GetInt(20);
        explorationSeparator[StringLookup.Get("", 63063)] = IntConstants.GetFloat(31);
        explorationSeparator[StringLookup.Get("", 60568)] = IntConstants.GetFloat(32);
        explorationSeparator[StringLookup.Get("", 57865)] = IntConstants.GetFloat(29);
        categories.Add(SwarmConstant.SWARM_EXPLORATION_SEPARATOR_CONFIG_CATEGORY_NAME, explorationSeparator);

        var compressionSeparator = new Dictionary<string, object>();
        compressionSeparator[StringLookup.Get("", 61567)] = IntConstants.GetInt(38);
        compressionSeparator[StringLookup.Get("", 58854)] = IntConstants.GetInt(8);
        compressionSeparator[StringLookup.Get("", 62646)] = IntConstants.GetInt(6);
        compressionSeparator[StringLookup.Get("", 62596)] = IntConstants.GetInt(45);
        compressionSeparator[StringLookup.Get("", 58230)] = IntConstants.GetInt(44);
        compressionSeparator[StringLookup.Get("", 58591)] = IntConstants.GetInt(8);
        compressionSeparator[StringLookup.Get("", 60147)] = IntConstants.GetInt(0);
        compressionSeparator[StringLookup.Get("", 58057)] = IntConstants.GetInt(20);
        compressionSeparator[StringLookup.Get("", 63063)] = IntConstants.GetFloat(31);
        compressionSeparator[StringLookup.Get("", 60568)] = IntConstants.GetFloat(32);
        compressionSeparator[StringLookup.Get("", 57865)] = IntConstants.GetFloat(29);
        categories.Add(SwarmConstant.SWARM_COMPRESSION_SEPARATOR_CONFIG_CATEGORY_NAME, compressionSeparator);

        var polish = new Dictionary<string, object>();
        polish[StringLookup.Get("", 63200)] = IntConstants.GetInt(1);
        polish[StringLookup.Get("", 58751)] = workerRatio * IntConstants.GetFloat(33);
        polish[StringLookup.Get("", 59698)] = IntConstants.GetInt(6);
        polish[StringLookup.Get("", 61264)] = IntConstants.GetInt(1);
        polish[StringLookup.Get("", 58290)] = IntConstants.GetInt(6);
        polish[StringLookup.Get("", 57446)] = IntConstants.GetInt(1);
        polish[StringLookup.Get("", 61413)] = IntConstants.GetFloat(0);
        polish[StringLookup.Get("", 63355)] = IntConstants.GetInt(0);
        polish[StringLookup.Get("", 61164)] = IntConstants.GetFloat(34);
        polish[StringLookup.Get("", 58127)] = IntConstants.GetInt(32);
        polish[StringLookup.Get("", 61507)] = IntConstants.GetFloat(34);
        polish[StringLookup.Get("", 63041)] = IntConstants.GetInt(45);
        polish[StringLookup.Get("", 57992)] = IntConstants.GetInt(1);
        polish[StringLookup.Get("", 58086)] = IntConstants.GetInt(46);
        polish[StringLookup.Get("", 62153)] = IntConstants.GetFloat(21);
        polish[StringLookup.Get("", 58127)] = IntConstants.GetFloat(35);
        categories.Add(SwarmConstant.SWARM_POLISH_CONFIG_CATEGORY_NAME, polish);

        var rasterNfp = new Dictionary<string, object>();
        rasterNfp[StringLookup.Get("", 63200)] = IntConstants.GetInt(1);
        rasterNfp[StringLookup.Get("", 59045)] = IntConstants.GetFloat(13);
        rasterNfp[StringLookup.Get("", 58926)] = IntConstants.GetInt(47);
        rasterNfp[StringLookup.Get("", 63633)] = IntConstants.GetInt(48);
        rasterNfp[StringLookup.Get("", 62870)] = IntConstants.GetInt(49);
        categories.Add(SwarmConstant.SWARM_RASTERNFP_CONFIG_CATEGORY_NAME, rasterNfp);

        return new SwarmSolverInitProfile(categories);
    }

    private bool FormatAndLogStatus(bool isLast, bool isDone, bool isDoneAndOverUtilized)
    {
        if (!isDone && !isDoneAndOverUtilized)
        {
            Trace.TraceError(
                $"RUN_ALL_SCENARIO: GANTT_VALIDATION_ERROR_5 [IsDone,IsDoneAndOverUtilized]:[{isDone},{isDoneAndOverUtilized}]");
            return false;
        }

        return true;
    }

    #endregion

    private void UpdateEngineFlag(bool value)
    {
        Weights.IsLegacyEngine = value;
    }

    private void SyncSelectedMarker(bool changeOnNestingSetting)
    {
        if (NestingEngine.Current == Options.EngineType)
            return;

        NestingEngine.Current = Options.EngineType;
    }

    private bool IsPartLargerThanMarker(MkPart value)
    {
        var a = value.Bounds;
        var w = Math.Min(a.Width, a.Height);

        a = MkMarkerExtensions.GetBounds(Workspace.Marker);
        return w > Math.Min(a.Width, a.Height);
    }
}
