/*
 * Measures and draws text either through an XNA SpriteFont or through a bitmap font cut from one
 * atlas image, depending on which constructor was used. The bitmap constructor lays the glyph
 * widths out row by row across the atlas to find each glyph's position. It then sorts the
 * character list together with the glyph numbers so getOffset can find a character by binary
 * search. stringWidth and drawstring walk a string the same way: space and '_' advance by the
 * space width, characters not in the list use the default glyph, and a kerning value is added
 * between neighbouring glyphs. The static tables are indexed by font number; FONT_DATA holds the
 * baseline, space width, default glyph and kerning at the positions the FONT_INDEX constants name.
 */
using java.lang;
using java.util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Sasquatch;
using Sasquatch.helpers;
using Image = javax.microedition.lcdui.Image;

namespace com.RP.gui
{
	public class font
	{
		private static byte[][][] FONT_KERNINGS;

		/// <summary>
		/// Moves a character and its glyph number together so the two arrays stay paired while
		/// sorting.
		/// </summary>
		private void swap(int a, int b)
		{
			if (a == b)
			{
				return;
			}

			char c;
			short offset = offsets[a];
			c = charset[a];
			offsets[a] = offsets[b];
			charset[a] = charset[b];
			offsets[b] = offset;
			charset[b] = c;
		}

		/// <summary>
		/// Sorts charset ascending over a..b inclusive around the middle element, carrying offsets
		/// along through swap.
		/// </summary>
		private void quickSort(int a, int b)
		{
			if (a >= b)
			{
				return;
			}

			int i = a;
			int j = b;
			char pivot = charset[(a + b) / 2];
			while (i <= j)
			{
				while (charset[i] < pivot)
				{
					i++;
				}
				while (charset[j] > pivot)
				{
					j--;
				}

				if (i <= j)
				{
					this.swap(i++, j--);
				}
			}

			this.quickSort(a, j);
			this.quickSort(i, b);
		}

		/// <summary>
		/// Returns the kerning value stored in this font's FONT_DATA row.
		/// </summary>
		private int getKerning(short a, short b)
		{
			return FONT_DATA[fontIndex][FONT_INDEX_DEFAULT_KERNING];
		}

		/// <summary>
		/// Binary search for the first position whose character is not below c. It returns that
		/// position in the sorted charset, or -1 when c is absent; callers then read offsets at
		/// that position to get the glyph number.
		/// </summary>
		private int getOffset(char c)
		{
			int i = 0;
			int high = charset.Length;
			while (i < high)
			{
				int mid = (i + high) / 2;
				if (charset[mid] < c)
				{
					i = mid + 1;
				}
				else
				{
					high = mid;
				}
			}

			if (i >= charset.Length || charset[i] != c)
			{
				i = -1;
			}

			return i;
		}

		/// <summary>
		/// Loads atlas resource 2 × fn, an even entry of FONT_RESOURCES, under FONT_PATH. Glyphs
		/// are placed left to right, wrapping to a new row when the next one would pass the image
		/// width: widths 8, 8, 8 on a 20-pixel image give x 0 and 8 on row 0, then x 0 on row 1.
		/// The image height divided by the row count gives the glyph height, and the row numbers
		/// are then turned into pixel y offsets.
		/// </summary>
		public font(int fn)
		{
			this.spritefonttype = false;
			this.coreFont = null;
			this.fontIndex = (short)fn;
			byte[] widths = FONT_WIDTHS[fn];
			this.coreFont = Image.createImage(FONT_PATH + FONT_RESOURCES[2 * this.fontIndex]);
			int width = this.coreFont.getWidth();
			int height = this.coreFont.getHeight();
			this.coreFontOffsets = new short[2, widths.Length];
			int i = 0;
			short x = 0;
			short row = 0;
			for (i = 0; i < widths.Length; i++)
			{
				if (x + widths[i] > width)
				{
					x = 0;
					row += 1;
				}
				this.coreFontOffsets[0, i] = x;
				this.coreFontOffsets[1, i] = row;
				x += widths[i];
			}

			height /= (row += 1);
			this.fontHeight = (short)height;
			for (i = 0; i < widths.Length; i++)
			{
				this.coreFontOffsets[1, i] = (short)(this.coreFontOffsets[1, i] * (short)height);
			}

			// offsets starts as the identity, so after sorting, offsets[k] is the original
			// position of sorted entry k, which is also its index into FONT_WIDTHS and
			// coreFontOffsets.
			int length = FONT_CHARSETS[fn].Length;
			this.charset = new char[length];
			this.offsets = new short[length];
			for (i = 0; i < length; i++)
			{
				this.charset[i] = FONT_CHARSETS[fn].ToCharArray()[i];
				this.offsets[i] = (short)i;
			}

			this.quickSort(0, length - 1);
		}

		/// <summary>
		/// Wraps an XNA SpriteFont; no bitmap tables are loaded, and the methods with a
		/// spritefonttype check take the SpriteFont branch.
		/// </summary>
		public font(SpriteFont f)
		{
			this.thefont = f;
			this.spritefonttype = true;
		}

		public int getBaselinePosition()
		{
			if (this.spritefonttype)
			{
				return this.thefont.LineSpacing;
			}

			return FONT_DATA[this.fontIndex][FONT_INDEX_BASELINE];
		}

		/// <summary>
		/// For sprite fonts, the height is that of "A" plus the line spacing from setLineSpacing;
		/// for bitmap fonts, it is the glyph row height found in the constructor.
		/// </summary>
		public int getHeight()
		{
			if (this.spritefonttype)
			{
				return (int)this.thefont.MeasureString("A").Y + this.lineSpacing;
			}

			return this.fontHeight;
		}

		public void setLineSpacing(int ls)
		{
			this.lineSpacing = ls;
		}

		public void setSpacing(int sp)
		{
			this.thefont.Spacing = sp;
		}

		/// <summary>
		/// For bitmap fonts, the width is the sum of glyph widths plus kerning between glyphs not
		/// separated by a space or '_'. For sprite fonts, it is MeasureString plus the extra
		/// spacing for each character.
		/// </summary>
		public int stringWidth(string s)
		{
			if (this.spritefonttype)
			{
				return (int)(this.thefont.MeasureString(s).X + s.Length * this.spacing);
			}

			int length = s.Length;
			int i;
			int offset;
			int width = 0;
			short prev = -1;
			for (i = 0; i < length; i++)
			{
				char c = s.ToCharArray()[i];
				if (c == ' ' || c == '_')
				{
					width += FONT_DATA[this.fontIndex][FONT_INDEX_SPACE_WIDTH];
					prev = -1;
				}
				else
				{
					offset = this.getOffset(c);
					short index;
					if (offset < 0)
					{
						index = FONT_DATA[this.fontIndex][FONT_INDEX_DEFAULT_CHAR];
					}
					else
					{
						index = this.offsets[offset];
					}

					if (prev >= 0)
					{
						width += this.getKerning(prev, index);
					}

					width += FONT_WIDTHS[this.fontIndex][index];
					prev = index;
				}
			}

			return width;
		}

		/// <summary>
		/// Bitmap fonts measure a one-character string, so no kerning is added.
		/// </summary>
		public int charWidth(char s)
		{
			if (this.spritefonttype)
			{
				return (int)this.thefont.MeasureString("" + s).X;
			}

			return this.stringWidth("" + s);
		}

		public int getSpacing()
		{
			if (this.spritefonttype)
			{
				return (int)this.thefont.Spacing + this.spacing;
			}

			return FONT_DATA[this.fontIndex][FONT_INDEX_SPACE_WIDTH];
		}

		public void drawstring(javax.microedition.lcdui.Graphics g, string s, int xPos, int y)
		{
			this.drawstring(g, s, xPos, y, Vector2.One);
		}

		/// <summary>
		/// Sprite fonts draw through Graphics with scale z, which bitmap fonts ignore. For each
		/// bitmap glyph, the caller's clip is restored, then narrowed to the glyph's cell at x, y,
		/// and the whole atlas is drawn shifted so that cell lands there; anchor 20 is the MIDP TOP
		/// | LEFT. The original clip is restored at the end.
		/// </summary>
		public void drawstring(javax.microedition.lcdui.Graphics g, string s, int xPos, int y, Vector2 z)
		{
			if (this.spritefonttype)
			{
				g.drawString(s, this.thefont, xPos, y, z);
				return;
			}

			short[] data = FONT_DATA[this.fontIndex];
			int x = xPos;
			int clipX = g.getClipX();
			int clipY = g.getClipY();
			int clipWidth = g.getClipWidth();
			int clipHeight = g.getClipHeight();
			short prev = -1;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s.ToCharArray()[i];
				if (c == ' ' || c == '_')
				{
					x += data[FONT_INDEX_SPACE_WIDTH];
					prev = -1;
				}
				else
				{
					int offset = this.getOffset(c);
					short index;
					if (offset < 0)
					{
						index = data[FONT_INDEX_DEFAULT_CHAR];
					}
					else
					{
						index = this.offsets[offset];
					}

					if (prev >= 0)
					{
						x += this.getKerning(prev, index);
					}

					g.setClip(clipX, clipY, clipWidth, clipHeight);
					g.clipRect(x, y, FONT_WIDTHS[this.fontIndex][index], this.fontHeight);
					g.drawImage(this.coreFont, x - this.coreFontOffsets[0, index], y - this.coreFontOffsets[1, index], 20);
					x += FONT_WIDTHS[this.fontIndex][index];
					prev = index;
				}
			}

			g.setClip(clipX, clipY, clipWidth, clipHeight);
		}

		/// <summary>
		/// Positions inside each FONT_DATA row.
		/// </summary>
		private static short FONT_INDEX_BASELINE = 0;

		private static short FONT_INDEX_SPACE_WIDTH = 1;

		private static short FONT_INDEX_DEFAULT_CHAR = 2;

		private static short FONT_INDEX_DEFAULT_KERNING = 3;

		private static short FONT_INDEX_FONT_RESOURCE_SIZE = 4;

		private static short FONT_INDEX_BORDER_RESOURCE_SIZE = 5;

		/// <summary>
		/// This font's characters sorted ascending, paired index by index with offsets.
		/// </summary>
		private char[] charset;

		private long lastCoreColor = 0L;

		private short fontIndex;

		private short fontHeight;

		private short[] offsets;

		/// <summary>
		/// Pixel x (first index 0) and y (first index 1) of each glyph's cell in the atlas, by
		/// glyph number.
		/// </summary>
		private short[,] coreFontOffsets;

		private short[,] borderFontOffsets;

		private Image coreFont;

		/// <summary>
		/// Characters per font in glyph order; the character at position k has width
		/// FONT_WIDTHS[fn][k].
		/// </summary>
		private static string[] FONT_CHARSETS = new string[]
		{
			"abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZàèéìòù0123456789.,:;!?\"%&/()='+-*\\<>@[]$ÀÁÂÃáâãÇçÉÊêÍíÒÓÔÕóôõÚÜúüÈËëÎÏîïÛÙûŸÿÆŒæœÑñÄäÖöß¡¿",
			"abcdefghijklmnopqrstuvwx¡yzABCDEFGHIJKLMNOPQRSTUVWXYZàèéìòù0123456789.,:;!?\"%&/()='+-*\\<>@#$ÀÁÂÃáâãÇçÉÊêÍíÒÓÔÕóôõÚÜúüÈË¿ëÎÏîïÛÙûŸÿÆŒæœÑñÄäÖöß",
			"abcdefghijklmnopqrstuvwxyzAB¿CDEFGHIJKLMNOPQRSTUVWXYZàèéìòù0123456789.,:;!?\"%&/()='+-*\\<¡>@#$ÀÁÂÃáâãÇçÈÊêÍíÒÓÔÕóôõÚÜúüÉËëÎÏîïÛÙûŸÿÆŒæœÑñÄäÖöß"
		};

		public static short[][] FONT_DATA = new short[][]
		{
			new short[]
			{
				17, 8, 73, 0, -1, -1, 1, 1, 1, 1
			},
			new short[]
			{
				14, 6, 73, 0, -1, -1, 1, 1, 1, 1
			},
			new short[]
			{
				8, 3, 73, -1, -1, -1, 1, 1, 1, 1
			}
		};

		/// <summary>
		/// The atlas name for font n is at index 2n.
		/// </summary>
		private static string[] FONT_RESOURCES = new string[]
		{
			"fontBIG_border",
			null,
			"font_border",
			null,
			"fontsmall_border",
			null
		};

		public static string FONT_PATH = null;

		/// <summary>
		/// Glyph widths in pixels per font, in FONT_CHARSETS order; the constructor also uses them
		/// to lay out the atlas.
		/// </summary>
		private static byte[][] FONT_WIDTHS = new byte[][]
		{
			new byte[]
			{
				8, 8, 8, 8, 8, 6, 9, 8, 5, 5,
				9, 5, 12, 9, 8, 8, 8, 8, 8, 6,
				8, 9, 13, 8, 9, 9, 10, 9, 9, 10,
				8, 8, 10, 9, 4, 8, 11, 9, 13, 10,
				10, 9, 12, 10, 10, 10, 10, 10, 16, 10,
				10, 11, 8, 8, 8, 5, 8, 8, 9, 7,
				9, 9, 10, 9, 9, 9, 9, 9, 4, 4,
				4, 4, 4, 8, 7, 12, 9, 9, 6, 6,
				9, 4, 10, 9, 8, 11, 6, 6, 15, 6,
				6, 10, 10, 10, 10, 10, 8, 8, 8, 9,
				8, 8, 8, 8, 6, 6, 10, 10, 10, 10,
				8, 8, 8, 10, 10, 8, 8, 8, 8, 8,
				6, 6, 6, 6, 10, 10, 8, 10, 9, 13,
				14, 13, 12, 10, 9, 10, 8, 10, 8, 12,
				4, 8
			},
			new byte[]
			{
				7, 8, 7, 8, 8, 6, 8, 8, 5, 5,
				8, 5, 10, 8, 8, 8, 8, 6, 6, 6,
				8, 7, 11, 9, 4, 9, 7, 9, 8, 8,
				9, 7, 7, 9, 9, 4, 7, 9, 8, 11,
				9, 9, 8, 11, 9, 7, 8, 9, 9, 13,
				9, 10, 9, 7, 8, 8, 5, 8, 8, 8,
				6, 7, 8, 8, 7, 8, 8, 8, 8, 4,
				4, 4, 4, 4, 6, 5, 10, 9, 7, 5,
				5, 7, 3, 7, 5, 7, 6, 7, 7, 9,
				12, 8, 9, 9, 9, 9, 7, 7, 7, 8,
				7, 7, 7, 8, 4, 5, 9, 9, 9, 9,
				8, 8, 8, 9, 9, 8, 8, 7, 7, 6,
				8, 5, 6, 5, 6, 9, 9, 8, 10, 9,
				11, 12, 11, 12, 9, 8, 9, 7, 9, 8,
				10
			},
			new byte[]
			{
				5, 6, 5, 6, 5, 4, 6, 6, 4, 4,
				6, 4, 7, 5, 6, 6, 6, 5, 6, 4,
				6, 7, 10, 7, 7, 6, 7, 6, 5, 7,
				7, 6, 6, 7, 6, 3, 5, 6, 6, 7,
				6, 7, 6, 8, 7, 6, 7, 6, 7, 9,
				7, 7, 7, 5, 5, 5, 4, 6, 6, 6,
				4, 5, 5, 6, 5, 6, 6, 6, 6, 3,
				3, 3, 3, 3, 5, 5, 7, 7, 7, 4,
				4, 5, 3, 5, 5, 5, 5, 5, 3, 5,
				9, 8, 7, 7, 7, 7, 7, 5, 5, 6,
				7, 5, 6, 6, 5, 4, 4, 7, 7, 7,
				7, 6, 6, 6, 6, 6, 6, 6, 6, 6,
				5, 5, 5, 5, 5, 6, 6, 6, 7, 7,
				10, 10, 8, 8, 6, 6, 7, 5, 7, 6,
				7
			}
		};

		private SpriteFont thefont;

		/// <summary>
		/// Chooses between the SpriteFont and bitmap paths in the methods that check it.
		/// </summary>
		private bool spritefonttype;

		private int lineSpacing = 0;

		private int spacing = 0;
	}
}
