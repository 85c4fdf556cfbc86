// Stand-in for the maker's GUI services (namespace com.torrimex.unipaas.gui): the fonts and colours tables.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;

namespace com.torrimex.unipaas.gui
{
    /// <summary>the fonts table: one font a line, numbered from 1: FACE,SIZE[,STYLE…] (STYLE a FontStyle, e.g. Bold)</summary>
    public class FontsTable
    {
        private readonly List<(string Face, float Size, FontStyle Style)> _fonts = new List<(string, float, FontStyle)>();

        /// <summary>replaces the table by the fonts of the UTF-8 text; each prints as gui: FONT N FACE SIZE STYLE</summary>
        public void FillFrom(byte[] content)
        {
            _fonts.Clear();
            foreach (string[] parts in Lines(content))
            {
                var style = FontStyle.Regular;
                for (int i = 2; i < parts.Length; i++)
                    style |= (FontStyle)Enum.Parse(typeof(FontStyle), parts[i], true);
                float size = float.Parse(parts[1], CultureInfo.InvariantCulture);
                _fonts.Add((parts[0], size, style));
                Commands.Invoke("FONT", _fonts.Count, parts[0], size, style);
            }
        }

        /// <summary>the text's non-empty lines, each split on commas</summary>
        internal static IEnumerable<string[]> Lines(byte[] content)
        {
            return Encoding.UTF8.GetString(content).Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0).Select(line => line.Split(','));
        }
    }

    /// <summary>the colours table: one colour a line, numbered from 1: FOREGROUND,BACKGROUND as RRGGBB</summary>
    public class ColorsTable
    {
        private readonly List<(int Foreground, int Background)> _colors = new List<(int, int)>();

        /// <summary>replaces the table by the colours of the UTF-8 text; each prints as gui: COLOR N RRGGBB RRGGBB</summary>
        public void FillFrom(byte[] content)
        {
            _colors.Clear();
            foreach (string[] parts in FontsTable.Lines(content))
            {
                int foreground = Convert.ToInt32(parts[0], 16), background = Convert.ToInt32(parts[1], 16);
                _colors.Add((foreground, background));
                Commands.Invoke("COLOR", _colors.Count, foreground.ToString("X6"), background.ToString("X6"));
            }
        }
    }
}
