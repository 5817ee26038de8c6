using System;
using System.Numerics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Zenretia.Interface;
using Zenretia.Nest.Models;
using Zenretia.Nest.ViewModels;
using Zenretia.Nest.Views.UI;
using Zenretia.Numerics;

namespace Zenretia.Nest.Tools
{
    public class CardDragDrop : IDragDropHandler
    {
        private readonly MainViewModel main;
        public MainViewModel Main { get => main; }

        public MkPlaceDrag PlaceDrop;
        public CardViewModel Card { get => Main.CurrentWork.Card; }

        public CardDragDrop(MainViewModel main)
        {
            this.main = main ?? throw new ArgumentNullException(nameof(main));
        }

        void IDragDropHandler.DragEnter(object sender, DragEventArgs e)
        {
            ((IDragDropHandler)this).DragOver(sender, e);
        }

        void IDragDropHandler.DragOver(object sender, DragEventArgs e)
        {
            if (!(Main.CurrentWork.Layout is not null))
                return;

            if (e.Data.TryGetData(typeof(MkDataObject).FullName, out MkDataObject quoteObject) &&
                quoteObject.OriginalValue is not null &&           
                quoteObject.OriginalValue.GetType() == typeof(MkPlace))
            {
                if (PlaceDrop is null)
                {
                    PlaceDrop = (MkPlaceDrag)quoteObject;
                }

                PlaceDrop.Location = new Vector2d(Main.CurrentWork.Layout.LaserLineCutterToMe, e.GetPosition((IInputElement)sender));

                e.Effects = DragDropEffects.Move;

                e.Handled = true;

                PlaceDrop.IsInverse = Keyboard.IsKeyDown(Key.LeftAlt);

                Main.CurrentWork.Layout.TriggerUpdate();
            }
        }

        void IDragDropHandler.DragLeave(object sender, DragEventArgs e)
        {
            PlaceDrop = null;
            Main.CurrentWork.Layout.TriggerUpdate();
        }

        void IDragDropHandler.Drop(object sender, DragEventArgs e)
        {
            if (e.Data.TryGetData(typeof(MkDataObject).FullName, out MkDataObject quoteObject))
            {
                if (PlaceDrop is not null)
                {
                    if(Main.CurrentWork.Card.RemovePlace is not null)
                        Main.CurrentWork.Card.RemovePlaceDo();

                    PlaceDrop = null;
                }
            }

            Main.CurrentWork.Layout.TriggerUpdate();
        }
    }
}
