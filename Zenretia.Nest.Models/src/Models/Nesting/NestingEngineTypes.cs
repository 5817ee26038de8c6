/*
 * Lists the two nesting engines, Swarm and NFP, with a TypeConverter attached.
 */
using System.ComponentModel;

namespace Zenretia.Nest.Models.Nesting;

[TypeConverter(typeof(EnumToDescriptionConverter))]
public enum NestingEngineTypes:int {
  Swarm,
  NFP
}
