/*
 * Relays WPF manipulation starting, delta and completed callbacks to matching public events, so
 * one handler method wired to an element can be observed by any number of subscribers. The methods
 * are virtual, so a subclass can change or suppress the forwarding.
 */
using System.Runtime.CompilerServices;
using ReactiveUI.Primitives;
using Zenretia.Interface;

namespace System.Windows.Input;

public class ManiplationHandler : IManiplationHandler
{
	public virtual void HandleManiplationStaring(object sender, ManipulationStartingEventArgs e)
	{
		// With no subscribers the null-conditional invoke does nothing.
		this.ManiplationStarting?.Invoke(sender, e);
	}

	public virtual void HandleManiplationDelta(object sender, ManipulationDeltaEventArgs e)
	{
		this.ManiplationDelta?.Invoke(sender, e);
	}

	public virtual void HandleManiplationCompleted(object sender, ManipulationCompletedEventArgs e)
	{
		this.ManiplationCompleted?.Invoke(sender, e);
	}

	public event EventHandler<ManipulationStartingEventArgs> ManiplationStarting;

	public event EventHandler<ManipulationDeltaEventArgs> ManiplationDelta;

	public event EventHandler<ManipulationCompletedEventArgs> ManiplationCompleted;
}
