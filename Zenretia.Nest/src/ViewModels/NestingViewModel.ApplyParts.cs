using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using ReactiveUI;
using Zenretia.Nest.Models;
using Zenretia.Nest.Models.Swarms.Commons;

namespace Zenretia.Nest.ViewModels;
public partial class NestingViewModel : ReactiveObject
{
        public async Task Apply(List<MkPart> parts)
        {
            this.PrepareNesting();
            var marker = this.MainMarker.Duplicate();
            if (marker == null)
            {
                throw new InvalidOperationException(Properties.Resources.MarkerNotSelected);
            }
            if (parts.Count == 0)
            {
                return;
            }
            if (!this.ConfirmStart(parts.Distinct().ToArray()))
            {
                return;
            }

            var stopCriteria = this.CreateStopCriteria();
            this.Progress = 0;
            this.ResultViewModel.Elapsed = TimeSpan.FromSeconds(0);
            this.ResultViewModel.Generation = 0;
            this.ResultViewModel.StopCriteria = stopCriteria;

            this.ResultViewModel.MarkerRemainingPartCount = marker?.Parts.Count(static x => x.IsAvailable) ?? 0;
            this.ResultViewModel.ProductionPartCount = marker?.PartList.Where(static x => x.IsPlaced).Sum(static x => x.Count) ?? 0;
            this.ResultViewModel.RemainingPartCount = marker?.Parts.Count(static x => x.IsPlaced) ?? 0;
            this.ResultViewModel.BestScore = 0;
            this.NestingCanvasViewModel.Clear();

            var slot = -1;
            var solverIndex = -1;
            Stopwatch? clock = new();
            for (var i = 0; i < this.retainedNames.Length; i++)
            {
                Debug.WriteLine("" + this.retainedNames.AsSpan()[i], "");
                var (reserved, reservedSlot) = this.swarmProvider.TryReserve(this.retainedNames.AsSpan()[i]);
                if (reserved)
                {
                    slot = reservedSlot;
                    (_, solverIndex) = this.swarmProvider.GetSlot(slot);
                    break;
                }
            }
            if (slot < 0)
            {
                Debug.WriteLine("", "");
                return;
            }

            var busy = this.CreateBusyIndicator(false);
            try
            {
                try
                {
                    var rotationsById = new Dictionary<long, double>();
                    var partsById = new Dictionary<long, MkPart>();
                    long id = 0;
                    var targetParts = parts;
                    var fixedParts = marker.Stock.GetFixedParts().ToList();
                    foreach (var part in targetParts)
                    {
                        rotationsById.Add(id, part.Angle);
                        partsById.Add(id, part);
                        ++id;
                    }
                    foreach (var part in fixedParts)
                    {
                        rotationsById.Add(id, part.PlacedAngle);
                        partsById.Add(id, part);
                        ++id;
                    }

                    var json = await Task.Run(() => this.ExportOrError(marker, targetParts, fixedParts, stopCriteria, solverIndex));
                    if (json?.Length == 0)
                    {
                        return;
                    }

                    clock.Start();
                    var (solved, result) = await Task.Run(() => this.TrySolve(slot, solverIndex, json));
                    if (!solved || string.IsNullOrEmpty(result))
                    {
                        var (code, message) = this.swarmProvider.GetError(slot);
                        Trace.WriteLine($"{code}{message}", "");
                        return;
                    }

                    var solution = JsonSerializer.Deserialize<SwarmSolution>(result);
                    var items = solution?.Layout?.Items;
                    if (items != null)
                    {
                        foreach (var item in items)
                        {
                            var rotation = rotationsById[item.Id];
                            var part = partsById[item.Id];
                            var position = item.Placement.Position;
                            this.ApplyPlacement(part, rotation, item.Placement.Angle, position.X, position.Y, false);
                            if (!part.IsPlaced)
                            {
                                marker.Remove(part);
                            }
                        }
                    }
                    clock.Stop();

                    await Application.Current.Dispatcher.InvokeAsync(() => this.Report(marker, solution, clock)).Task;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine($"{ex}", "");
                }
            }
            finally
            {
                if (slot >= 0)
                {
                    this.swarmProvider.Release(slot);
                }
                clock = null;
                busy?.Close();
            }
        }
}
