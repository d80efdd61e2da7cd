/*
 * Maps print and paper size enums to physical sizes in inches and back, and supplies the localized
 * lists of print sizes, paper sizes and paper trays. The three list getters load from
 * LocalizeTypes on first use and keep the result in static fields, so later calls share one list.
 * The printer-specific paper list converts each entry's value to a PaperSizeEnum and turns it into
 * inches with PaperSizeEnumToActualSize. It then scales that to hundredths of an inch and keeps
 * only the sizes PrintManager accepts for that printer. The reverse lookups match exact float
 * sizes in either orientation and fall back to A4, while CompareSizes and the sort helper order
 * sizes and list items.
 */
using System;
using System.Collections.Generic;
using Inkjet.Localization;
using Inkjet.Diagnostics.Logging;
using System.Drawing;
namespace Inkjet.Printing
{
    public class PaperPrintSizes
    {
        #region Static Method

        /// <summary>
        /// Caches filled lazily by the getters below; null means not loaded yet, and once set they
        /// are not reassigned, so every caller gets the same list instance.
        /// </summary>
        private static IList<Item> m_PossiblePrintSizes = null;
        private static IList<Item> m_PossiblePaperSizes = null;
        private static IList<Item> m_PossiblePaperTrays = null;

        /// <summary>
        /// Loads the print size list from LocalizeTypes for PrintSizeEnum on first use; if that
        /// load yields null, the field stays null and the next call tries again.
        /// </summary>
        public static IList<Item> GetAllPossiblePrintSizes()
        {
            if (m_PossiblePrintSizes == null)
            {
                m_PossiblePrintSizes = LocalizeTypes.GetItemsFromXml(typeof(PrintSizeEnum));               
            }
            return m_PossiblePrintSizes;
        }

        /// <summary>
        /// Printer-independent paper list, cached the same way; it is also the result for a null or
        /// empty printer name in the overload below.
        /// </summary>
        public static IList<Item> GetAllPossiblePaperSizes()
        {
            if (m_PossiblePaperSizes == null)
            {
                m_PossiblePaperSizes = LocalizeTypes.GetItemsFromXml(typeof(PaperSizeEnum));
            }
            return m_PossiblePaperSizes;
        }

        /// <summary>
        /// According the printerName, find it's PaperSizes
        /// </summary>
        public static IList<Item> GetAllPossiblePaperSizes(string printerName)
        {
            // A null or empty name skips the printer check and returns the shared cached list.
            if (String.IsNullOrEmpty(printerName))
            {
                return GetAllPossiblePaperSizes();
            }

            // Loaded fresh on every call instead of taken from the cache, so neither the filtered
            // list nor the fallback return is the cached instance.
            List<Item> items = LocalizeTypes.GetItemsFromXml(typeof(PaperSizeEnum)) as List<Item>;
            
            List<Item> supportedPaperSizes = new List<Item>();

            PaperSizeEnum itemValue;
            SizeF size;
            foreach (Item item in items)
            {
                itemValue = (PaperSizeEnum)Enum.ToObject(typeof(PaperSizeEnum), item.Value);
                // A value the switch in PaperSizeEnumToActualSize does not list, such as a
                // borderless member, gets size 0x0 and is checked against the printer as 0x0.
                size = PaperSizeEnumToActualSize(itemValue);
                // Inches to hundredths of an inch: 4x6 becomes 400x600, and A4 at 8.27x11.69
                // becomes about 827x1169 before the printer check.
                size = new SizeF(size.Width * 100F, size.Height * 100F);
                // Entries keep the order of the loaded list; only the ones the printer accepts are
                // kept.
                if (PrintManager.SupportPaperOriginal(printerName, size))
                {
                    supportedPaperSizes.Add(item);
                }
            }

            // When no entry passes, callers still get every paper size rather than an empty list,
            // and a warning naming the printer is logged.
            if (supportedPaperSizes.Count != 0)
            {
                return supportedPaperSizes;
            }
            else
            {
                LoggerManager.Write("Can't get printer(" + printerName + ")'s PaperSizes, uses default paper sizes", LogType.Warning, LogCategory.Debug, typeof(PaperPrintSizes));
                return items;
            }
        }

        /// <summary>
        /// Tray list built from the PaperTray enum, loaded once and cached like the size lists.
        /// </summary>
        public static IList<Item> GetAllPossiblePaperTrays()
        {
            if (m_PossiblePaperTrays == null)
            {
                m_PossiblePaperTrays = LocalizeTypes.GetItemsFromXml(typeof(PaperTray));
            }
            return m_PossiblePaperTrays;
        }

        /// <summary>
        /// 从PrintSizeEnum枚举值 得到 实际大小
        /// </summary>
        public static SizeF PrintSizeEnumToActualSize(PrintSizeEnum printSizeEnum)
        {
            // Width first, height second, in inches, portrait orientation: kPS_4x6 gives 4x6 and
            // kPS_A4 gives 8.27x11.69. Aliases such as Size4x6 or PictureSize share a value with a
            // listed member and so take that member's case.
            switch (printSizeEnum)
            {
                case PrintSizeEnum.kPS_Letter:
                    return new SizeF(8.5f, 11f);
                case PrintSizeEnum.kPS_A4:
                    return new SizeF(8.27f, 11.69f);
                case PrintSizeEnum.kPS_3pt5x5:
                    return new SizeF(3.5f, 5f);
                case PrintSizeEnum.kPS_2x3:
                    return new SizeF(2f, 3f);
                case PrintSizeEnum.kPS_4x6:
                    return new SizeF(4f, 6f);
                case PrintSizeEnum.kPS_4x7:
                    return new SizeF(4f, 7f);
                case PrintSizeEnum.kPS_4x8:
                    return new SizeF(4f, 8f);
                case PrintSizeEnum.kPS_4x12:
                    return new SizeF(4f, 12f);
                case PrintSizeEnum.kPS_5x7:
                    return new SizeF(5f, 7f);
                case PrintSizeEnum.kPS_7x10:
                    return new SizeF(7f, 10f);
                case PrintSizeEnum.kPS_8x10:
                    return new SizeF(8f, 10f);
                case PrintSizeEnum.kPS_A5:
                    return new SizeF(5.83f, 8.27f);
                case PrintSizeEnum.kPS_A6:
                    return new SizeF(4.13f, 5.83f);
                case PrintSizeEnum.kPS_B5:
                    return new SizeF(6.93f, 9.84f);
                case PrintSizeEnum.kPS_Executive:
                    return new SizeF(7.25f, 10.5f);
                case PrintSizeEnum.kPS_Legal:
                    return new SizeF(8.5f, 14f);
                // Unlisted values such as Size4x5 return 0x0, which CompareSizes ranks below any
                // paper with positive sides.
                default:
                    return new SizeF(0f, 0f);                    
            }
        }

        /// <summary>
        /// 从PaperSizeEnum枚举值 得到 实际大小
        /// </summary>
        public static SizeF PaperSizeEnumToActualSize(PaperSizeEnum paperSizeEnum)
        {
            // Same inch table as the print size mapping, minus 2x3 and 3.5x5, which have no
            // PaperSizeEnum member.
            switch (paperSizeEnum)
            {
                case PaperSizeEnum.kPS_Letter:
                    return new SizeF(8.5f, 11f);
                case PaperSizeEnum.kPS_A4:
                    return new SizeF(8.27f, 11.69f);
                case PaperSizeEnum.kPS_4x6:
                    return new SizeF(4f, 6f);
                case PaperSizeEnum.kPS_4x7:
                    return new SizeF(4f, 7f);
                case PaperSizeEnum.kPS_4x8:
                    return new SizeF(4f, 8f);
                case PaperSizeEnum.kPS_4x12:
                    return new SizeF(4f, 12f);
                case PaperSizeEnum.kPS_5x7:
                    return new SizeF(5f, 7f);
                case PaperSizeEnum.kPS_7x10:
                    return new SizeF(7f, 10f);
                case PaperSizeEnum.kPS_8x10:
                    return new SizeF(8f, 10f);
                case PaperSizeEnum.kPS_A5:
                    return new SizeF(5.83f, 8.27f);
                case PaperSizeEnum.kPS_A6:
                    return new SizeF(4.13f, 5.83f);
                case PaperSizeEnum.kPS_B5:
                    return new SizeF(6.93f, 9.84f);
                case PaperSizeEnum.kPS_Executive:
                    return new SizeF(7.25f, 10.5f);
                case PaperSizeEnum.kPS_Legal:
                    return new SizeF(8.5f, 14f);
                // The borderless and SizeNxM members after kPS_Legal land here and yield 0x0.
                default:
                    return new SizeF(0f, 0f);                    
            }
        }

        /// <summary>
        /// PrintSizeEnumToActualSize的反函数
        /// </summary>
        public static PrintSizeEnum PrintActualSizeToSizeEnum(SizeF printSize)
        {
            // Each size is tested in portrait and landscape, so both 6x4 and 4x6 give kPS_4x6.
            // Matching uses exact float equality, so only the exact values written here match;
            // 8.3x11.7 matches nothing.
            if (printSize == new SizeF(8.5f, 11f) || printSize == new SizeF(11f, 8.5f))
            {
                return PrintSizeEnum.kPS_Letter;
            }
            if (printSize == new SizeF(8.27f, 11.69f) || printSize == new SizeF(11.69f, 8.27f))
            {
                return PrintSizeEnum.kPS_A4;
            }
            if (printSize == new SizeF(3.5f, 5f) || printSize == new SizeF(5f, 3.5f))
            {
                return PrintSizeEnum.kPS_3pt5x5;
            }
            if (printSize == new SizeF(2f, 3f) || printSize == new SizeF(3f, 2f))
            {
                return PrintSizeEnum.kPS_2x3;
            }
            if (printSize == new SizeF(4f, 6f) || printSize == new SizeF(6f, 4f))
            {
                return PrintSizeEnum.kPS_4x6;
            }
            if (printSize == new SizeF(4f, 7f) || printSize == new SizeF(7f, 4f))
            {
                return PrintSizeEnum.kPS_4x7;
            }
            if (printSize == new SizeF(4f, 8f) || printSize == new SizeF(8f, 4f))
            {
                return PrintSizeEnum.kPS_4x8;
            }
            if (printSize == new SizeF(4f, 12f) || printSize == new SizeF(12f, 4f))
            {
                return PrintSizeEnum.kPS_4x12;
            }
            if (printSize == new SizeF(5f, 7f) || printSize == new SizeF(7f, 5f))
            {
                return PrintSizeEnum.kPS_5x7;
            }
            if (printSize == new SizeF(7f, 10f) || printSize == new SizeF(10f, 7f))
            {
                return PrintSizeEnum.kPS_7x10;
            }
            if (printSize == new SizeF(8f, 10f) || printSize == new SizeF(10f, 8f))
            {
                return PrintSizeEnum.kPS_8x10;
            }
            if (printSize == new SizeF(5.83f, 8.27f) || printSize == new SizeF(8.27f, 5.83f))
            {
                return PrintSizeEnum.kPS_A5;
            }
            if (printSize == new SizeF(4.13f, 5.83f) || printSize == new SizeF(5.83f, 4.13f))
            {
                return PrintSizeEnum.kPS_A6;
            }
            if (printSize == new SizeF(6.93f, 9.84f) || printSize == new SizeF(9.84f, 6.93f))
            {
                return PrintSizeEnum.kPS_B5;
            }
            if (printSize == new SizeF(7.25f, 10.5f) || printSize == new SizeF(10.5f, 7.25f))
            {
                return PrintSizeEnum.kPS_Executive;
            }
            if (printSize == new SizeF(8.5f, 14f) || printSize == new SizeF(14f, 8.5f))
            {
                return PrintSizeEnum.kPS_Legal;
            }
            // Any unmatched size, including 0x0, falls back to A4 instead of signalling failure,
            // so a round trip through PrintSizeEnumToActualSize turns Size4x5 into A4.
            return PrintSizeEnum.kPS_A4;
        }

        /// <summary>
        /// PaperSizeEnumToActualSize的逆函数
        /// </summary>
        public static PaperSizeEnum PaperActualSizeToSizeEnum(SizeF paperSize)
        {
            // Mirrors the print size lookup for paper sizes and again accepts either orientation;
            // 2x3 and 3.5x5 are not tested here.
            if (paperSize == new SizeF(8.5f, 11f) || paperSize == new SizeF(11f, 8.5f))
            {
                return PaperSizeEnum.kPS_Letter;
            }
            if (paperSize == new SizeF(8.27f, 11.69f) || paperSize == new SizeF(11.69f, 8.27f))
            {
                return PaperSizeEnum.kPS_A4;
            }
            if (paperSize == new SizeF(4f, 6f) || paperSize == new SizeF(6f, 4f))
            {
                return PaperSizeEnum.kPS_4x6;
            }
            if (paperSize == new SizeF(4f, 7f) || paperSize == new SizeF(7f, 4f))
            {
                return PaperSizeEnum.kPS_4x7;
            }
            if (paperSize == new SizeF(4f, 8f) || paperSize == new SizeF(8f, 4f))
            {
                return PaperSizeEnum.kPS_4x8;
            }
            if (paperSize == new SizeF(4f, 12f) || paperSize == new SizeF(12f, 4f))
            {
                return PaperSizeEnum.kPS_4x12;
            }
            if (paperSize == new SizeF(5f, 7f) || paperSize == new SizeF(7f, 5f))
            {
                return PaperSizeEnum.kPS_5x7;
            }
            if (paperSize == new SizeF(7f, 10f) || paperSize == new SizeF(10f, 7f))
            {
                return PaperSizeEnum.kPS_7x10;
            }
            if (paperSize == new SizeF(8f, 10f) || paperSize == new SizeF(10f, 8f))
            {
                return PaperSizeEnum.kPS_8x10;
            }
            if (paperSize == new SizeF(5.83f, 8.27f) || paperSize == new SizeF(8.27f, 5.83f))
            {
                return PaperSizeEnum.kPS_A5;
            }
            if (paperSize == new SizeF(4.13f, 5.83f) || paperSize == new SizeF(5.83f, 4.13f))
            {
                return PaperSizeEnum.kPS_A6;
            }
            if (paperSize == new SizeF(6.93f, 9.84f) || paperSize == new SizeF(9.84f, 6.93f))
            {
                return PaperSizeEnum.kPS_B5;
            }
            if (paperSize == new SizeF(7.25f, 10.5f) || paperSize == new SizeF(10.5f, 7.25f))
            {
                return PaperSizeEnum.kPS_Executive;
            }
            if (paperSize == new SizeF(8.5f, 14f) || paperSize == new SizeF(14f, 8.5f))
            {
                return PaperSizeEnum.kPS_Legal;
            }
            // Unmatched paper sizes, for example 3.5x5 or 0x0, also come back as A4.
            return PaperSizeEnum.kPS_A4;
        }

        public static Item PaperActualSizeToItem(SizeF paperSize, IList<Object> items)
        {
            // Only the first element is checked for being an Item whose Value is a SizeF; an empty
            // list or any other first element returns null without searching.
            if (items.Count == 0 ||
                !(items[0] is Item) ||
                !(((Item)items[0]).Value is SizeF))
            {
                return null;
            }
            foreach (Object entry in items)
            {
                Item item = entry as Item;
                // Compares by exact equality with no orientation swap, so a 6x4 input does not
                // match a 4x6 item; the first equal item wins.
                if ((SizeF)item.Value == paperSize)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Fits Comparison&lt;Item&gt;, for example for List&lt;Item&gt;.Sort; it orders items by
        /// their ToString text using the current culture, not by numeric size.
        /// </summary>
        public static int SortBySizeItemString(Item item1, Item item2)
        {
            return item1.ToString().CompareTo(item2.ToString());
        }

        /// <summary>
        /// Compare printSize(in inch) with paperSize(in inch)
        /// </summary>
        /// <returns>if equal return 0, print bigger return 1, print smaller return -1</returns>
        public static int CompareSizes(SizeF printSize, SizeF paperSize)
        {
            // Returns 1 as soon as either side of the print exceeds the paper, without trying the
            // rotated paper: a 5x7 print on 4x8 paper gives 1 because 5 > 4, and a 6x4 print on
            // 4x6 paper also gives 1. Otherwise it returns -1 when both sides fit but are not both
            // equal, for example 4x6 on 8.5x11.
            if (printSize.Width == paperSize.Width &&
                printSize.Height == paperSize.Height)
            {
                return 0;
            }           
            else if (printSize.Width > paperSize.Width ||
                printSize.Height > paperSize.Height)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        #endregion

        #region Static Data
        // Size in inch
        KeyValuePair<SizeEnum, SizeF>[] EnumActualSizeTable = 
            new KeyValuePair<SizeEnum, SizeF>[]
            {
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_2x3, new SizeF(2.0F, 3.0F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_3pt5x5, new SizeF(3.5F, 5.0F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_4x6, new SizeF(4.0F, 6.0F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_4x7, new SizeF(4.0F, 7.0F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_4x8, new SizeF(4.0F, 8.0F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_4x12, new SizeF(4.0F, 12.0F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_5x7, new SizeF(5.0F, 7.0F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_7x10, new SizeF(7.0F, 10.0F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_Letter, new SizeF(8.5F, 11F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_8x10, new SizeF(8.0F, 10.0F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_A4, new SizeF(8.27F, 11.69F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_A5, new SizeF(5.83F, 8.27F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_A6, new SizeF(4.13F, 5.83F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_B5, new SizeF(6.93F, 9.84F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_Executive, new SizeF(7.25F, 10.5F)),
                new KeyValuePair<SizeEnum, SizeF>(SizeEnum.kPS_Legal, new SizeF(8.5F, 14.0F))
            };

        #endregion
    }
}
