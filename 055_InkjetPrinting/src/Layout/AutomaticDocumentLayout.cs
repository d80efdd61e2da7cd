/*
 * Tiles a page with as many copies of one print-size rectangle as it can find, and stores those
 * rectangles as the document's page layout. BuildDocument turns the inch sizes in DocumentSettings
 * into hundredths of an inch and calls GetPossibleRecs, which tries the element upright and then
 * turned a quarter turn. For each orientation, GetOneInnerRecDirection places one cell at the
 * top-left corner and asks GetSubRecs for two ways to split the rest into two pieces. It fills
 * each piece by recursing into GetPossibleRecs and keeps the split with more cells, as chosen by
 * GetIndexOfMaxCount.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Inkjet.Printing.Layout
{
    internal class AutomaticDocumentLayout : IDocumentLayout
    {
        #region Implementation of BuildDocument

        /// <summary>
        /// construct document's page layout.
        /// </summary>
        /// <param name="document">Document that needs to layout pages.</param>
        public void BuildDocument(ref Document document)
        {
            // In hundredths of an inch, as Element reads page layouts (the sizes are inches).
            List<RectangleF> pageLayOuts = GetPossibleRecs(new RectangleF(0, 0, document.DocumentSettings.PaperSize.Width * 100, document.DocumentSettings.PaperSize.Height * 100),
                                              new SizeF(document.DocumentSettings.PrintSize.Width * 100, document.DocumentSettings.PrintSize.Height * 100));

            // Earlier layouts are dropped rather than appended to, so calling BuildDocument again
            // leaves only the new cells.
            document.PageLayouts.Clear();
            document.PageLayouts.AddRange(pageLayOuts);
        }

        #endregion Implementation of BuildDocument

        #region Public Static Method

        /// <summary>
        /// Gets all rectangles that can fit into specified rectangle.
        /// </summary>
        /// <param name="recNow">Specified rectangle</param>
        /// <param name="minRecSize">Size of element.</param>
        /// <returns>Reutrns all rectangles that can fit into specified rectangle.</returns>
        public static List<RectangleF> GetPossibleRecs(RectangleF recNow, SizeF minRecSize)
        {
            // An element with both sizes zero would fit in every piece without ever shrinking the
            // remainder, so the recursion stops here with no cells.
            if (minRecSize.Width == 0 && minRecSize.Height == 0)
            {
                return new List<RectangleF>();
            }
            List<RectangleF> possibleHorizontalRecs = GetOneInnerRecDirection(recNow, minRecSize);
            // The second attempt swaps width and height. Example: paper 400×600 with an element
            // 200×300 gives four cells upright but three turned (300×200), so the upright list
            // wins. On a tie the turned list is returned, because the test is strictly greater.
            minRecSize = new SizeF(minRecSize.Height, minRecSize.Width);
            List<RectangleF> possibleVerticalRecs = GetOneInnerRecDirection(recNow, minRecSize);
            if (possibleHorizontalRecs.Count > possibleVerticalRecs.Count)
            {
                return possibleHorizontalRecs;
            }

            return possibleVerticalRecs;
        }
        #endregion Public Static Method

        #region Internal static method
        /// <summary>
        /// Gives an empty list when the element does not fit in recNow.
        /// </summary>
        private static List<RectangleF> GetOneInnerRecDirection(RectangleF recNow, SizeF minRecSize)
            {
            List<RectangleF> resRecs = new List<RectangleF>();
            if (recNow.Width >= minRecSize.Width && recNow.Height >= minRecSize.Height)
            {
                List<List<RectangleF>> tempRecsList = new List<List<RectangleF>>();
                // In the true split, the piece below the cell is only as wide as the cell and the
                // right piece has the full height. Each piece is filled on its own and may itself
                // use the turned orientation.
                List<RectangleF> subRecs = GetSubRecs(recNow, minRecSize, true);
                List<RectangleF> tempRecs = new List<RectangleF>();
                foreach (RectangleF rec in subRecs)
                {
                    List<RectangleF> possibleRecs = GetPossibleRecs(rec, minRecSize);
                    tempRecs.AddRange(possibleRecs);
                }
                tempRecsList.Add(tempRecs);

                // The false split instead gives the lower piece the full width and keeps the right
                // piece only as tall as the cell.
                subRecs = GetSubRecs(recNow, minRecSize, false);
                tempRecs = new List<RectangleF>();
                foreach (RectangleF rec in subRecs)
                {
                    List<RectangleF> possibleRecs = GetPossibleRecs(rec, minRecSize);
                    tempRecs.AddRange(possibleRecs);
                }
                tempRecsList.Add(tempRecs);

                // The corner cell is always listed first, followed by the cells of the better
                // split.
                resRecs.Add(new RectangleF(recNow.Left, recNow.Top, minRecSize.Width, minRecSize.Height));
                // With two candidate lists the index is 0 or 1; equal counts keep the first, the
                // true split.
                int maxIndex = GetIndexOfMaxCount(tempRecsList);
                if (maxIndex >= 0)
                {
                    resRecs.AddRange(tempRecsList[GetIndexOfMaxCount(tempRecsList)]);
                }
            }
            return resRecs;
        }

        /// <summary>
        /// The two pieces never overlap each other or the placed cell. A piece may have zero width
        /// or height, and then no element with positive sizes fits in it, so recursion into it ends
        /// at once.
        /// </summary>
        private static List<RectangleF> GetSubRecs(RectangleF containRec, SizeF containedRecSize, bool verticalFirst)
        {
            if (containRec.Width < containedRecSize.Width || containRec.Height < containedRecSize.Height)
            {
                return new List<RectangleF>();
            }
            // An exact fit leaves no remainder, which ends the recursion for that piece.
            if (containRec.Width == containedRecSize.Width && containRec.Height == containedRecSize.Height)
            {
                return new List<RectangleF>();
            }
            List<RectangleF> resRecs = new List<RectangleF>();
            if (verticalFirst)
            {
                RectangleF rec = new RectangleF(containRec.Left,
                                                containRec.Top + containedRecSize.Height,
                                                containedRecSize.Width, containRec.Height - containedRecSize.Height);
                resRecs.Add(rec);
                rec = new RectangleF(containRec.Left + containedRecSize.Width,
                                     containRec.Top,
                                     containRec.Width - containedRecSize.Width, containRec.Height);
                resRecs.Add(rec);
            }
            else
            {
                RectangleF rec = new RectangleF(containRec.Left,
                                                containRec.Top + containedRecSize.Height,
                                                containRec.Width, containRec.Height - containedRecSize.Height);
                resRecs.Add(rec);
                rec = new RectangleF(containRec.Left + containedRecSize.Width,
                                     containRec.Top,
                                     containRec.Width - containedRecSize.Width, containedRecSize.Height);
                resRecs.Add(rec);
            }

            return resRecs;
        }

        /// <summary>
        /// Returns the index of the first longest list, or -1 for an empty input. Starting
        /// tempCount at -1 lets even a list with zero items be chosen.
        /// </summary>
        private static int GetIndexOfMaxCount(IList<List<RectangleF>> listRecs)
        {
            int res = -1;
            int tempCount = -1;
            for (int i = 0; i < listRecs.Count; i++)
            {
                List<RectangleF> recs = listRecs[i];
                if (recs.Count > tempCount)
                {
                    tempCount = recs.Count;
                    res = i;
                }
            }
            return res;
        }
        #endregion Internal static method
    }
}
