using Zenretia.Nest.Models;
using Zenretia.Nest.Operations;

namespace Zenretia.Nest.ViewModels;

public abstract class ClientViewModel : ReactiveObject
{
  readonly MainViewModel _main;
  public MainViewModel Main => _main;
  public abstract WorkspaceViewModel Workspace { get; }
  public abstract CardViewModel Card { get; }
  public abstract StackViewModel Stack { get; }
  public abstract LayoutViewModel Layout { get; }
  public abstract NestingViewModel Nester { get; }
  public abstract MkMarker Marker { get; }
  public MkProject Project => Main.Project!;
  public abstract UndoHistory History { get; }

  protected ClientViewModel(MainViewModel main)
  {
    _main = main;
  }
}
