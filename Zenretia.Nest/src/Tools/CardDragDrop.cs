using System;
using System.Linq;
using System.Numerics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Zenretia.Interface;
using Zenretia.Nest.Models;
using Zenretia.Nest.ViewModels;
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
                quoteObject.TypeName == typeof(MkPlace).Name)
            {
                if (PlaceDrop is null)
                {
                    PlaceDrop = new MkPlaceDrag(quoteObject.StartPosition.GetValueOrDefault());
                    Card.RemovePlace = quoteObject.ObjectIDs.Select(Card.Marker.FindPart).Where(x => x is not null).ToList();
                }

                PlaceDrop.Position = Card.Canvas.PointToWorld(e.GetPosition((IInputElement)sender).ToVector2d());

                e.Effects = DragDropEffects.Move;

                e.Handled = true;

                PlaceDrop.IsDirection = Keyboard.IsKeyDown(Key.LeftAlt);

                Main.CurrentWork.Layout.Canvas.Invalidate();
            }
        }

        void IDragDropHandler.DragLeave(object sender, DragEventArgs e)
        {
            PlaceDrop = null;
            Card.RemovePlace = null;
            Main.CurrentWork.Layout?.Canvas.Invalidate();
        }

        void IDragDropHandler.Drop(object sender, DragEventArgs e)
        {
            if (e.Data.TryGetData(typeof(MkDataObject).FullName, out MkDataObject quoteObject))
            {
                if (PlaceDrop is not null)
                {
                    if (Main.CurrentWork.Card.RemovePlace is not null)
                        Main.CurrentWork.Card.RemovePlaceDo();

                    PlaceDrop = null;
                }
            }

            Main.CurrentWork.Layout?.Canvas.Invalidate();
        }
    }
}
