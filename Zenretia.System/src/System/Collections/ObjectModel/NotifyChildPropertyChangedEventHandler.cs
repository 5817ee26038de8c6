/*
 * Declares the handler signature for child-property-changed events: a possibly null sender plus a
 * NotifyChildPropertyChangedEventArgs.
 */
namespace System.Collections.ObjectModel;

public delegate void NotifyChildPropertyChangedEventHandler(object? sender, NotifyChildPropertyChangedEventArgs e);
