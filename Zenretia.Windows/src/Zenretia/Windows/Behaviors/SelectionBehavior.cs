#region

using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Xaml.Behaviors;

#endregion

namespace Zenretia.Windows.Behaviors;

public class SelectionBehavior : Behavior<Selector>
{
    public static readonly DependencyProperty SelectedItemsProperty =
        DependencyProperty.Register(nameof(SelectedItems),
            typeof(IList),
            typeof(SelectionBehavior),
            new PropertyMetadata(null,
                (
                        d,
                        e) => ((SelectionBehavior)d).ProcessCollectionChanged((e.OldValue as IList)!,
                    (e.NewValue as IList)!)));

    private SelectionBehavior.CollectionSync? selectionSynchronizer;

    public IList SelectedItems
    {
        get => (IList)this.GetValue(SelectedItemsProperty);
        set => this.SetValue(SelectedItemsProperty, value);
    }

    private void ProcessCollectionChanged(
            IList? oldItems,
            IList? newItems)
    {
        if (oldItems != null)
        {
            this.StopSync();
        }

        if (newItems != null)
        {
            if (this.AssociatedObject != null)
            {
                this.StartSync();
            }
        }
    }

    protected override void OnAttached()
    {
        base.OnAttached();
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
    }

    public void StartSync()
    {
        var items = this.GetSelectedItemsCollection();

        if (items != null)
        {
            this.selectionSynchronizer = new CollectionSync(this.SelectedItems, items);
            this.selectionSynchronizer.Synchronize();
        }
    }

    public void StopSync()
    {
        var synchronizer = this.selectionSynchronizer;

        if (synchronizer == null)
        {
            return;
        }

        synchronizer.Unsubscribe();
    }

    public IList? GetSelectedItemsCollection()
    {
        switch (this.AssociatedObject)
        {
            case MultiSelector selector:
                return selector.SelectedItems;
            case ListBox box:
                return box.SelectedItems;
            default:
                throw new InvalidOperationException("Unsupported control type");
        }
    }

    public interface IListItemConverter
    {
        object? Convert(object? masterListItem);

        object? ConvertBack(object? targetListItem);
    }

    internal class CollectionSync : IWeakEventListener
    {
        private static readonly IListItemConverter defaultConverter = new PassThroughConverter();
        private readonly IList masterList;
        private readonly IListItemConverter? itemConverter;
        private readonly IList targetList;

        internal class PassThroughConverter : IListItemConverter
        {
            public object? Convert(object? masterListItem) => masterListItem;
            public object? ConvertBack(object? targetListItem) => targetListItem;
        }

        internal delegate void CollectionChangeHandler(
                IList list,
                NotifyCollectionChangedEventArgs e,
                Converter<object?, object?> targetFilter);

        public CollectionSync(
                IList masterList,
                IList targetList,
                IListItemConverter converter)
        {
            this.masterList = masterList;
            this.itemConverter = converter;
            this.targetList = targetList;
        }

        public CollectionSync(
                IList masterList,
                IList targetList)
                : this(masterList, targetList, CollectionSync.defaultConverter) {}

        public void Synchronize()
        {
            this.AttachSource(this.masterList);
            this.SyncLists(this.masterList, this.targetList, this.Convert);

            if (!this.AreListsSynchornized())
            {
                this.SyncLists(this.targetList, this.masterList, this.ConvertBack);
            }
        }

        public void Unsubscribe()
        {
            this.DetachSource(this.masterList);
            this.DetachSource(this.targetList);
        }

        public bool ReceiveWeakEvent(
                Type managerType,
                object? sender,
                EventArgs e)
        {
            this.OnCollectionChanged((IList)sender!, (NotifyCollectionChangedEventArgs)e);
            return true;
        }

        protected void AttachSource(IList? list)
        {
            if (list is INotifyCollectionChanged changedList)
            {
                CollectionChangedEventManager.AddListener(changedList, this);
            }
        }

        protected void DetachSource(IList? list)
        {
            if (list is INotifyCollectionChanged changedList)
            {
                CollectionChangedEventManager.RemoveListener(changedList, this);
            }
        }

        private void OnAdd(
                IList masterList,
                NotifyCollectionChangedEventArgs args,
                Converter<object?, object?> targetFilter)
        {
            if (args.NewItems is not { Count: > 0 })
            {
                return;
            }

            for (var i = 0; i < args.NewItems.Count; i++)
            {
                var targetIndex = args.NewStartingIndex + i;
                var item = targetFilter(args.NewItems[i])!;

                if (targetIndex > masterList.Count)
                {
                    masterList.Add(item);
                }
                else if (!masterList.Contains(item))
                {
                    masterList.Insert(targetIndex, item);
                }
            }
        }

        private object? Convert(object? item) =>
                this.itemConverter != null ? this.itemConverter.Convert(item) : item;

        private object? ConvertBack(object? item) =>
                this.itemConverter != null ? this.itemConverter.ConvertBack(item) : item;

        private void OnCollectionChanged(
                IList sender,
                NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this.SyncCollectionOperation(this.OnAdd, sender, e);
                    break;
                case NotifyCollectionChangedAction.Move:
                    this.SyncCollectionOperation(this.OnMove, sender, e);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    this.SyncCollectionOperation(this.OnRemove, sender, e);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    this.SyncCollectionOperation(this.OnReplace, sender, e);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    this.InternalResync(sender);
                    break;
            }
        }

        private void OnMove(
                IList masterList,
                NotifyCollectionChangedEventArgs e,
                Converter<object?, object?> targetFilter)
        {
            this.OnRemove(masterList, e, targetFilter);
            this.OnAdd(masterList, e, targetFilter);
        }

        private void OnRemove(
                IList masterList,
                NotifyCollectionChangedEventArgs e,
                Converter<object?, object?> targetFilter)
        {
            foreach (var item in e.OldItems!)
            {
                masterList.Remove(item);
            }
        }

        private void OnReplace(
                IList masterList,
                NotifyCollectionChangedEventArgs e,
                Converter<object?, object?> targetFilter)
        {
            this.OnRemove(masterList, e, targetFilter);
            this.OnAdd(masterList, e, targetFilter);
        }

        private void PerformCollectionChanged(
                IList sender,
                CollectionChangeHandler notificationType,
                NotifyCollectionChangedEventArgs eventArgs,
                Converter<object?, object?> targetFilter)
        {
            this.DetachSource(sender);
            notificationType(sender, eventArgs, targetFilter);
            this.AttachSource(sender);
        }

        private void SyncCollectionOperation(
                CollectionChangeHandler notificationType,
                IList sender,
                NotifyCollectionChangedEventArgs ogEventArgs)
        {
            if (sender == this.masterList)
            {
                this.PerformCollectionChanged(this.targetList,
                    notificationType,
                    ogEventArgs,
                    this.Convert);
            }
            else
            {
                this.PerformCollectionChanged(this.masterList,
                    notificationType,
                    ogEventArgs,
                    this.ConvertBack);
            }
        }

        private void SyncLists(
                IList source,
                IList target,
                Converter<object?, object?> filter)
        {
            this.DetachSource(target);
            target.Clear();

            foreach (var item in source.Cast<object?>())
            {
                target.Add(filter(item));
            }

            this.AttachSource(target);
        }

        private bool AreListsSynchornized() =>
                this.masterList.Cast<object?>()
                    .SequenceEqual(this.targetList.Cast<object?>().Select(this.ConvertBack));

        private void InternalResync(IList collection)
        {
            if (collection == this.masterList)
            {
                this.SyncLists(this.masterList, this.targetList, this.Convert);
            }
            else
            {
                this.SyncLists(this.targetList, this.masterList, this.ConvertBack);
            }
        }
    }
}
