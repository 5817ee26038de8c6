/*
 * Packs rectangular segments into a bounding area, then shrinks that area step by step to find a
 * tighter fit. TryFindTightBounds calls TryPack repeatedly. TryPack keeps a list of free
 * rectangles ordered by max(X, Y), places each item first-fit through TryFindFittingSpace, and
 * splits or trims the space it used, keeping that order with InsertSorted and Resort. RentList and
 * ReturnList keep one reusable list behind a weak reference.
 */
using System;
using System.Collections.Generic;

internal static class SegmentAdjuster
{
    /// <summary>
    /// Holds at most one idle list, which the garbage collector may reclaim.
    /// </summary>
    private static WeakReference<List<Segment>> cachedList = null;

    private static readonly object cacheLock = new object();

    /// <summary>
    /// Each successful pass records its extent in bounds and swaps the spans, so items always holds
    /// the latest good layout and the next pass writes into the other buffer. Passes continue while
    /// that extent's area exceeds maxArea. Example: a 100×80 pass using 90×70 = 6300, with maxArea
    /// 5000 and step 4, retries at 86×66.
    /// </summary>
    private static bool TryFindTightBounds(
        List<Segment> free,
        ref Span<Segment> items,
        ref Span<Segment> placed,
        uint width,
        uint height,
        uint step,
        uint maxArea,
        out Segment bounds)
    {
        uint usedWidth = 0;
        uint usedHeight = 0;
        bool first = true;

        bounds = default;

        while ((first || usedWidth * usedHeight > maxArea) &&
               TryPack(
                   free,
                   items,
                   placed,
                   width,
                   height,
                   out usedWidth,
                   out usedHeight))
        {
            bounds.Width = usedWidth;
            bounds.Height = usedHeight;

            Span<Segment> swap = items;
            items = placed;
            placed = swap;

            // The floor of 1 keeps the unsigned subtraction from wrapping around to a huge size.
            width = usedWidth <= step ? 1u : usedWidth - step;
            height = usedHeight <= step ? 1u : usedHeight - step;
            first = false;
        }

        return bounds.Width != 0u && bounds.Height > 0u;
    }

    /// <summary>
    /// Places items in order, without rotation, into a fresh free list covering width×height, and
    /// stops with false at the first item that fits nowhere.
    /// </summary>
    private static bool TryPack(
        List<Segment> free,
        Span<Segment> items,
        Span<Segment> placed,
        uint width,
        uint height,
        out uint usedWidth,
        out uint usedHeight)
    {
        free.Clear();
        free.Add(new Segment(0u, 0u, width, height, 0));

        usedWidth = 0u;
        usedHeight = 0u;

        for (int i = 0; i < items.Length; i++)
        {
            if (!TryFindFittingSpace(in items[i], free, out var index))
            {
                return false;
            }

            Segment space = free[index];

            placed[i] = items[i];
            placed[i].X = space.X;
            placed[i].Y = space.Y;
            usedWidth = Math.Max(usedWidth, placed[i].Right);
            usedHeight = Math.Max(usedHeight, placed[i].Bottom);

            uint widthLeft = space.Width - placed[i].Width;
            uint heightLeft = space.Height - placed[i].Height;

            // When both leftovers are nonzero, the space splits along its longer leftover side.
            // Example: a 6×8 item in a 10×10 space leaves 4 and 2, so the right strip keeps the
            // full height 10 and the strip below is only 6 wide.
            if (widthLeft != 0u && heightLeft != 0u)
            {
                free.RemoveAt(index);

                if (widthLeft > heightLeft)
                {
                    free.InsertSorted(new Segment(placed[i].Right, space.Y, widthLeft, space.Height, 0));
                    free.InsertSorted(new Segment(space.X, placed[i].Bottom, placed[i].Width, heightLeft, 0));
                    continue;
                }

                free.InsertSorted(new Segment(space.X, placed[i].Bottom, space.Width, heightLeft, 0));
                free.InsertSorted(new Segment(placed[i].Right, space.Y, widthLeft, placed[i].Height, 0));
                continue;
            }

            // On an exact width fit the space shrinks from the top. Its key may grow, so Resort
            // moves it.
            if (widthLeft == 0u)
            {
                space.Y += placed[i].Height;
                space.Height = heightLeft;
                free[index] = space;
                Resort(free, index);
                continue;
            }

            space.X += placed[i].Width;
            space.Width = widthLeft;
            free[index] = space;
            Resort(free, index);
        }

        return true;
    }

    /// <summary>
    /// First-fit in list order, so spaces with a smaller max(X, Y) are preferred.
    /// </summary>
    private static bool TryFindFittingSpace(
        in Segment item,
        List<Segment> free,
        out int index)
    {
        for (int i = 0; i < free.Count; i++)
        {
            if (item.Width <= free[i].Width)
            {
                if (item.Height > free[i].Height)
                {
                    continue;
                }

                index = i;
                return true;
            }
        }

        index = -1;
        return false;
    }

    /// <summary>
    /// Clears the weak target, so a cached list goes to only one caller at a time.
    /// </summary>
    private static List<Segment> RentList(int capacity)
    {
        if (cachedList == null)
        {
            return new List<Segment>(capacity);
        }

        lock (cacheLock)
        {
            if (cachedList.TryGetTarget(out var list))
            {
                cachedList.SetTarget(null);
                return list;
            }

            return new List<Segment>(capacity);
        }
    }

    /// <summary>
    /// Keeps the larger of the cached and returned lists.
    /// </summary>
    private static void ReturnList(List<Segment> list)
    {
        if (cachedList == null)
        {
            cachedList = new WeakReference<List<Segment>>(list);
            return;
        }

        lock (cacheLock)
        {
            if (!cachedList.TryGetTarget(out var current) || current.Capacity < list.Capacity)
            {
                cachedList.SetTarget(list);
            }
        }
    }

    /// <summary>
    /// Binary search on SortKey. On an equal key it inserts just after the matched element.
    /// Example: keys 0,5,9 with new key 7 end at min 2.
    /// </summary>
    private static void InsertSorted(this List<Segment> spots, Segment spot)
    {
        spot.SortKey = Math.Max(spot.X, spot.Y);

        int max = spots.Count - 1;
        int min = 0;

        while (min <= max)
        {
            int middle = (max + min) / 2;
            int comparison = spot.SortKey.CompareTo(spots[middle].SortKey);

            if (comparison == 0)
            {
                min = middle + 1;
                break;
            }

            if (comparison < 0)
            {
                max = middle - 1;
            }
            else
            {
                min = middle + 1;
            }
        }

        spots.Insert(min, spot);
    }

    /// <summary>
    /// Callers only increase the key, so the search starts at index, and the elements in between
    /// shift left by one. Example: keys 2,3,5,8 with index 0 rekeyed to 6 end at min 3 and slot 2,
    /// giving 3,5,6,8.
    /// </summary>
    private static void Resort(List<Segment> spots, int index)
    {
        uint sortKey = Math.Max(spots[index].X, spots[index].Y);

        if (sortKey == spots[index].SortKey)
        {
            return;
        }

        int min = index;
        int max = spots.Count - 1;

        Segment spot = spots[index];
        spot.SortKey = sortKey;

        while (min <= max)
        {
            int middle = (max + min) / 2;
            int comparison = sortKey.CompareTo(spots[middle].SortKey);

            if (comparison == 0)
            {
                min = middle;
                break;
            }

            if (comparison < 0)
            {
                max = middle - 1;
            }
            else
            {
                min = middle + 1;
            }
        }

        min = Math.Min(min - 1, spots.Count - 1);

        for (int i = index; i < min; i++)
        {
            spots[i] = spots[i + 1];
        }

        spots[min] = spot;
    }
}
