/*
 * Exposes each color of a ColorScheme as a property for use by the UI. Every getter calls the
 * matching scheme method on each read and stores nothing, so the colors returned follow whatever
 * the scheme returns at that moment.
 */
using System.Drawing;

namespace FenroNor.ElriTor {
	public class PaletteColors {
		/// <summary>
		/// Set only by the constructor; if it is null, the first read of any color throws a
		/// NullReferenceException.
		/// </summary>
		ColorScheme _colorScheme;

		public PaletteColors(ColorScheme colorScheme) {
			_colorScheme = colorScheme;
		}

		public Color BackColor {
			// Each property maps one-to-one to the ColorScheme method of the same name.
			get { return _colorScheme.BackColor(); }
		}

		public Color ForeColor {
			get { return _colorScheme.ForeColor(); }
		}

		public Color GroupForeColor {
			get { return _colorScheme.GroupForeColor(); }
		}

		public Color GroupBackColor {
			get { return _colorScheme.GroupBackColor(); }
		}

		public Color ReadOnlyForeColor {
			get { return _colorScheme.ReadOnlyForeColor(); }
		}
		public Color BorderColor {
			get { return _colorScheme.BorderColor(); }
		}

		public Color SplitterColor {
			get { return _colorScheme.SplitterColor(); }
		}

		public Color TreeFocusedRowBackColor {
			get { return _colorScheme.TreeFocusedRowBackColor(); }
		}
		
		public Color TreeSelectedRowBackColor {
			get { return _colorScheme.TreeSelectedRowBackColor(); }
		}

		public Color TextColor {
			get { return _colorScheme.TextColor(); }
		}
		
		public Color SeparatorColor {
			get { return _colorScheme.SeparatorColor(); }
		}

		public Color MouseHoverColor {
			get { return _colorScheme.MouseHoverColor(); }
		}
		
		public Color HiddenColor {
			get { return _colorScheme.HiddenColor(); }
		}

		public Color SelectedColor {
			get { return _colorScheme.SelectedColor(); }
		}

		public Color MouseHoverSelectedColor
		{
			get { return _colorScheme.MouseHoverSelectedColor(); }
		}
		
		public Color DefaultLineColor {
			get { return _colorScheme.DefaultLineColor(); }
		}

		public Color SplitContainerBackColor {
			get { return _colorScheme.SplitContainerBackColor(); }
		}

		public Color ToolbarCheckedButtonBackColor {
			get {return _colorScheme.ToolbarCheckedButtonBackColor(); }
		}

        /// <summary>
        /// Selection colors are read the same way as the rest; none is derived from another color.
        /// </summary>
        public Color SelectionBackColor {
            get { return _colorScheme.SelectionBackColor(); }
        }

        public Color SelectionForeColor {
            get { return _colorScheme.SelectionForeColor(); }
        }
	}
}
