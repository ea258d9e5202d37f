/*
 * Two orderings for Piece lists: by difficulty in either direction, or by opus and then by number
 * within the same opus.
 */
using System;
using System.Collections.Generic;
using MyZenbevan.Model;

namespace Zenbevan.Helper
{
    class DifficultyComparer : IComparer<Piece>
    {
        int style;     // 0 descending,   1 ascending
        public DifficultyComparer(int style)
        {
            this.style = style;
        }

        public int Compare(Piece x, Piece y)
        {
            // Any positive style swaps the arguments and so reverses the order, while zero or a
            // negative style sorts descending.
            if (style > 0)
            {
                Piece z = y;
                y = x;
                x = z;
            }

            // For difficulties 5 and 3 this returns -1, so 5 comes first; with style 1 the swap
            // yields 1 and 3 comes first.
            if (x.difficulty > y.difficulty)
            {
                return -1;
            }
            if (x.difficulty < y.difficulty)
            {
                return 1;
            }
            else
                return 0;
        }
    }

    class OpusComparer : IComparer<Piece>
    {
        public int Compare(Piece x, Piece y)
        {
            // Equal opus strings fall back to num in ascending order.
            if (x.opus == y.opus)
            {
                if (x.num > y.num)
                    return 1;
                else if (x.num < y.num)
                    return -1;
                else
                    return 0;
            }

            // Differing opus strings use culture-sensitive string comparison, which places a null
            // opus before any text.
            return String.Compare(x.opus, y.opus);
        }
    }
}
