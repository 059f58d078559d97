/*
 * Displays wrapped, styled text in a box that is drawn each frame, with paging or scrolling, an
 * optional pop-open and close animation, an auto-close timer and key handling. setBox passes the
 * text to compose, which splits it into words and wraps them into rows; setBox then works out how
 * many rows fit and how many pages or scroll positions exist. paint walks the visible rows one
 * character at a time and interprets the inline '^' codes, while compose has already turned each
 * '#' into a row break. Visibility is driven by in_out: Close or the timer clears it, and paint
 * then shrinks the box and returns true once it is hidden. The timer, its start time and the
 * button, maximized and no-box flags are static, so all instances share them and each constructor
 * resets them.
 */
using System;
using java.lang;
using java.util;
using javax.microedition.lcdui;
using javax.microedition.lcdui.game;
using Sasquatch.helpers;
using COCKTAILPARTY;
using Microsoft.Xna.Framework.Graphics;

namespace com.RP.gui
{
	public class textbox
	{
		private Stack rows = new Stack();

		private Stack words = new Stack();

		public int boxLeft;

		public int boxTop;

		public int boxW;

		public int boxH;

		private int cW = 0;

		private int cH = 0;

		private string daText;

		private int borderH;

		private int borderV;

		private int numWords;

		private int numLines;

		private int maxlines;

		private int numpages;

		private int curPage;

		private bool hide;

		public bool in_out;

		private uint outcolor;

		private uint incolor;

		private uint backcolor;

		private uint shadcolor;

		private uint textcolor;

		private uint textshadow;

		private font boxFont;

		private int arcW;

		private int arcH;

		private int style;

		private bool interline;

		private bool scroll;

		private bool shadows;

		private bool boxshadow;

		private bool rounded;

		private bool nopop;

		private int boxshadow_dist;

		private int textshadow_dist;

		private static long startTime;

		private static long timer;

		private static bool buttonmode;

		private static bool maximized;

		private static bool nobox;

		/// <summary>
		/// Style bits tested in the constructor; they can be ORed together.
		/// </summary>
		public static int MB_INTERLINE = 32768;

		public static int MB_SCROLL = 16384;

		public static int MB_SHADOWS = 8192;

		public static int MB_ROUNDED = 4096;

		public static int MB_BOXSHADOW = 256;

		public static int MB_BUTTONMODE = 512;

		public static int MB_MAXIMIZED = 1024;

		public static int MB_NOBOX = 2048;

		public static int MB_NOPOP = 16;

		private static Sprite sym;

		/// <summary>
		/// Extra pixels between rows, added to the font height in every row-height calculation.
		/// </summary>
		private int interl = 0;

		/// <summary>
		/// Frame counter that paint advances every frame; in button mode it sets how many
		/// continuation dots are drawn.
		/// </summary>
		private int curDotNum;

		/// <summary>
		/// Fixes the style to no-pop plus scroll (16 | 16384), so of the flag fields only scroll
		/// and nopop end up true. It then lays out the text and sets the default colors. Each
		/// border gets 3 extra pixels, and the symbol sprite sheet, cut into 28×25 frames, is
		/// loaded once for all boxes.
		/// </summary>
		public textbox(string Text, int left, int top, int boxw, int boxh, int borderw, int borderh, font f)
		{
			style = (MB_NOPOP | MB_SCROLL);
			if (sym == null)
			{
				sym = new Sprite(Image.createImage("xboxControllerSymbols"), 28, 25);
			}
			boxshadow_dist = 4;
			textshadow_dist = 2;
			boxFont = f;
			boxLeft = left;
			boxTop = top;
			cW = 0;
			cH = 0;
			boxW = boxw;
			boxH = boxh;
			daText = Text;
			borderH = borderw + 3;
			borderV = borderh + 3;
			curPage = 0;
			arcW = 14;
			arcH = 10;
			interline = false;
			scroll = false;
			shadows = false;
			boxshadow = false;
			rounded = false;
			buttonmode = false;
			maximized = false;
			nobox = false;
			nopop = false;
			if ((style & MB_INTERLINE) > 0)
			{
				interline = true;
			}
			if ((style & MB_SCROLL) > 0)
			{
				scroll = true;
			}
			if ((style & MB_SHADOWS) > 0)
			{
				shadows = true;
			}
			if ((style & MB_ROUNDED) > 0)
			{
				rounded = true;
			}
			if ((style & MB_BOXSHADOW) > 0)
			{
				boxshadow = true;
			}
			if ((style & MB_BUTTONMODE) > 0)
			{
				buttonmode = true;
			}
			if ((style & MB_MAXIMIZED) > 0)
			{
				maximized = true;
			}
			if ((style & MB_NOBOX) > 0)
			{
				nobox = true;
			}
			if ((style & MB_NOPOP) > 0)
			{
				nopop = true;
			}
			// Maximized boxes start at full size instead of growing from zero.
			if (maximized)
			{
				cW = boxW;
				cH = boxH;
			}
			// Layout has to come after the flags, because setBox reads scroll and compose reads
			// interline.
			setBox(Text, f, left, top, boxw, boxh);
			textcolor = uint.MaxValue;
			textshadow = 2281753600U;
			shadcolor = 3141813316U;
			backcolor = 2861039871U;
			incolor = 3137387519U;
			outcolor = 0U;
			// Starts in the opening state; while in_out is true, paint grows the box toward
			// boxW×boxH.
			in_out = true;
			hide = false;
			// Clears any timeout left by an earlier box, since these fields are static.
			timer = 0;
			startTime = 0;
		}

		public int getHeight()
		{
			return boxH;
		}

		/// <summary>
		/// Replaces the text and geometry and rebuilds the rows; rows is emptied first because
		/// compose only appends. When h is 0, the box height fits the text plus one spare row. In
		/// page mode numpages counts pages; in scroll mode it counts first-row positions. Example:
		/// a box height of 200, borderV of 10 and 20-pixel rows give maxlines 9, so 12 rows make 2
		/// pages, or 4 scroll positions (first row 0 to 3).
		/// </summary>
		public void setBox(string t, font f, int x, int y, int w, int h)
		{
			boxFont = f;
			daText = t;
			boxLeft = x;
			boxTop = y;
			boxW = w;
			boxH = h;
			rows.setSize(0);
			compose(t);
			if (h == 0)
			{
				boxH = (numLines + 1) * (boxFont.getHeight() + interl);
			}
			maxlines = (boxH - borderV * 2) / (boxFont.getHeight() + interl);
			// Keeps at least one row so the page count below never divides by zero.
			if (maxlines == 0)
			{
				maxlines++;
			}
			if (!scroll)
			{
				numpages = numLines / maxlines;
				if (numLines % maxlines > 0)
				{
					numpages++;
					return;
				}
			}
			else
			{
				numpages = numLines + 1 - maxlines;
				if (numpages <= 0)
				{
					numpages = 1;
				}
			}
		}

		public bool getStatus()
		{
			return in_out;
		}

		/// <summary>
		/// Clamps at the last page; in button mode, a step past the last page closes the box
		/// instead.
		/// </summary>
		public void nextPage()
		{
			curPage++;
			if (curPage >= numpages)
			{
				curPage = numpages - 1;
				if (buttonmode)
				{
					Close();
				}
			}
		}

		public void prevPage()
		{
			curPage--;
			if (curPage <= 0)
			{
				curPage = 0;
			}
		}

		/// <summary>
		/// Passing true shows the box: it sets in_out and clears hide so paint draws again. Passing
		/// false starts closing, as Close does.
		/// </summary>
		public void setVisibility(bool hide)
		{
			in_out = hide;
			if (in_out)
			{
				this.hide = false;
			}
		}

		/// <summary>
		/// Strips inline markup from s. '#' is always dropped; with keepcodes false, a '^' drops
		/// itself and the next character, plus one more unless that next character is ':'. Example:
		/// "^a:red#" gives "red" without codes and "^a:red" with keepcodes true.
		/// </summary>
		private string clearstring(string s, bool keepcodes)
		{
			string text = "";
			for (int i = 0; i < s.Length; i++)
			{
				if (s.ToCharArray()[i] == '^' && !keepcodes)
				{
					if (s.ToCharArray()[i + 1] == ':')
					{
						i++;
					}
					else
					{
						i += 2;
					}
				}
				else if (s.ToCharArray()[i] != '#')
				{
					text += s.ToCharArray()[i];
				}
			}
			return text;
		}

		private void trimTosize(string t, int index)
		{
			int w = 0;
			int index_first = index;
			string text = "";
			int maxright_margin = boxFont.charWidth('.') * 3;
			int maxspace = boxW - borderH * 2 - maxright_margin;
			for (int i = 0; i < t.Length; i++)
			{
				if (t.ToCharArray()[i] != '^')
				{
					w += boxFont.charWidth(t.ToCharArray()[i]);
					text += t.ToCharArray()[i];
				}
				else
				{
					while (t.ToCharArray()[i] != ':')
					{
						text += t.ToCharArray()[i];
						i++;
					}
				}
				if (w >= maxspace)
				{
					if (index == index_first)
					{
						words.setElementAt(text, index_first);
					}
					else
					{
						words.insertElementAt(text, index_first);
					}
					index_first++;
				}
			}
		}

		/// <summary>
		/// Splits the text at spaces, keeping each space at the end of its word, splits each word
		/// again after every '#', and packs the pieces into rows. Widths are measured on the
		/// visible text (curRow2) while the rows keep the markup (curRow), so codes take no room. A
		/// row ends when the next piece would reach the inner width, and also right after any piece
		/// that holds '#'. Example: "Hi#there" becomes the pieces "Hi#" and "there" and the rows
		/// "Hi" and "there".
		/// </summary>
		private void compose(string Text)
		{
			this.words.setSize(0);
			int index = 0;
			int old = 0;
			while (index != -1)
			{
				try
				{
					index = Text.IndexOf(" ", old);
				}
				catch (System.Exception)
				{
					index = -1;
				}
				string thsword;
				if (index != -1)
				{
					thsword = Text.Substring(old, index - old + 1);
				}
				else
				{
					thsword = Text.Substring(old);
				}
				int imageindex = 0;
				int imageindex_old = 0;
				while (imageindex != -1)
				{
					try
					{
						imageindex = thsword.IndexOf("#", imageindex_old);
					}
					catch (System.Exception)
					{
						imageindex = -1;
					}
					if (imageindex != -1)
					{
						this.words.addElement(thsword.Substring(imageindex_old, imageindex - imageindex_old + 1));
					}
					else
					{
						this.words.addElement(thsword.Substring(imageindex_old));
					}
					imageindex_old = imageindex + 1;
				}
				old = index + 1;
			}
			numWords = words.size();
			string curRow = "";
			string curRow2 = "";
			int maxspace = boxW - borderH * 2;
			for (int i = 0; i < words.size(); i++)
			{
				string thsWord = (string)words.elementAt(i);
				string thsWord2 = clearstring(thsWord, true);
				string thsWord3 = clearstring(thsWord, false);
				if ((boxFont.stringWidth(curRow2) + boxFont.stringWidth(thsWord3)) >= maxspace)
				{
					rows.addElement(curRow);
					// Interline mode inserts an empty row after each finished row as a spacer.
					if (interline)
					{
						rows.addElement("");
					}
					curRow = "";
					curRow2 = "";
				}
				curRow += thsWord2;
				curRow2 += thsWord3;
				if (thsWord.IndexOf("#", 0) != -1)
				{
					rows.addElement(curRow);
					if (interline)
					{
						rows.addElement("");
					}
					curRow = "";
					curRow2 = "";
				}
			}
			// Keeps the last, partly filled row; an empty remainder adds no row.
			if (curRow.Length > 0)
			{
				rows.addElement(curRow);
			}
			numLines = rows.size();
		}

		public void setBoxColors(uint outer, uint inner, uint background, uint shadow, uint texcolor, uint texshadow)
		{
			shadcolor = shadow;
			backcolor = background;
			incolor = inner;
			outcolor = outer;
			textcolor = texcolor;
			textshadow = texshadow;
		}

		/// <summary>
		/// Starts a countdown in milliseconds, so 3 seconds gives 3000. While it runs, userinput
		/// ignores keys, and handleTimer closes the box when it expires.
		/// </summary>
		public void setTimeout(int seconds)
		{
			timer = seconds * 1000;
			startTime = java.lang.system.currentTimeMillis();
		}

		/// <summary>
		/// Runs on every paint while the box is not hidden; a timer of 0 means no timeout. On
		/// expiry it zeroes the timer before closing, so the close happens once.
		/// </summary>
		private void handleTimer()
		{
			if (timer <= 0L)
			{
				return;
			}
			if (java.lang.system.currentTimeMillis() - startTime >= timer)
			{
				timer = 0L;
				Close();
			}
		}

		/// <summary>
		/// Draws one frame and returns true when the box is hidden. Every other frame returns
		/// false, including animation frames that skip the text. It must be called each frame so
		/// that the timer, the pop animation and the dot counter advance.
		/// </summary>
		public bool paint(Graphics g)
		{
			if (hide)
			{
				return true;
			}
			handleTimer();
			if (!nobox)
			{
				// Without the pop animation, the box is always drawn at full size.
				if (nopop)
				{
					cW = boxW;
					cH = boxH;
				}
				if (boxshadow)
				{
					g.setColor(shadcolor);
					if (rounded)
					{
						g.fillRoundRect(boxLeft + boxshadow_dist, boxTop + boxshadow_dist, cW, cH, arcW, arcH);
					}
					else
					{
						g.fillRect(boxLeft + boxshadow_dist, boxTop + boxshadow_dist, cW, cH);
					}
				}
				g.setColor(backcolor);
				if (rounded)
				{
					g.fillRoundRect(boxLeft, boxTop, cW, cH, arcW, arcH);
				}
				else
				{
					g.fillRect(boxLeft, boxTop, cW, cH);
				}
				// Opening halves the remaining gap each frame and snaps to full size once it is
				// within 4 pixels: for a width of 200 starting from 0, the steps are 100, 150,
				// 175, 187, 193, 196, then 200. Closing halves the size until it is 8 or less,
				// then hides the box. Frames that change the size return before any text is drawn.
				if (!nopop)
				{
					if (in_out && boxW - 4 > cW && boxH - 4 > cH)
					{
						cW += (boxW - cW) / 2;
						cH += (boxH - cH) / 2;
						return false;
					}
					if (in_out && cW != boxW && cH != boxH)
					{
						cW = boxW;
						cH = boxH;
						return false;
					}
					if (!in_out && cW > 8 && cH > 8)
					{
						cW -= cW / 2;
						cH -= cH / 2;
						return false;
					}
					if (!in_out)
					{
						hide = true;
						return true;
					}
				}
			}
			int lines = numLines;
			if (lines > maxlines)
			{
				lines = maxlines;
			}
			int adv = boxFont.getHeight() + interl;
			int idx = 0;
			// In page mode, curPage selects a block of maxlines rows; in scroll mode it is the
			// index of the first visible row.
			if (!scroll)
			{
				idx = curPage * maxlines;
			}
			else
			{
				idx = curPage;
			}
			int rowCount = rows.size();
			int spriteadv = 0;
			for (int i = 0; i < lines; i++)
			{
				if (idx + i >= rowCount)
				{
					break;
				}
				int line_size = 0;
				string line = (string)rows.elementAt(idx + i);
				uint hex_shadow = textshadow;
				uint hex_color = textcolor;
				int using_symbol = -1;
				bool highlight = false;
				spriteadv = 0;
				int length = line.Length;
				// Each character is drawn on its own so that colors, highlights and symbols can
				// change mid-row; spriteadv holds the x advance within the row.
				for (int j = 0; j < length; j++)
				{
					char c = line.ToCharArray()[j];
					// A final space is not drawn. A comma in the next-to-last position stops the
					// row there, dropping the comma and the character after it.
					if ((j == length - 1 && c == ' ') || (j == length - 2 && c == ','))
					{
						break;
					}
					// A space ends any color or highlight a code started, so these codes apply to
					// one word.
					if (c == ' ')
					{
						hex_color = textcolor;
						highlight = false;
					}
					else if (c == '^')
					{
						// Codes a, b and c set the text color, d turns on highlighting, 0 to 3
						// pick a symbol frame, and ':' centers the row. A code takes three
						// characters, such as "^a:", skipped by j += 2 plus the loop step; the
						// bare "^:" takes two, hence the j--.
						c = line.ToCharArray()[j + 1];
						if (c == 'a')
						{
							hex_color = 13661952U;
						}
						else if (c == 'b')
						{
							hex_color = 34952U;
						}
						else if (c == 'c')
						{
							hex_color = 52224U;
						}
						else if (c == 'd')
						{
							highlight = true;
						}
						else if (c == '0')
						{
							using_symbol = 0;
						}
						else if (c == '1')
						{
							using_symbol = 1;
						}
						else if (c == '2')
						{
							using_symbol = 2;
						}
						else if (c == '3')
						{
							using_symbol = 3;
						}
						else if (c == ':')
						{
							string t = clearstring(line, false);
							// The offset is half the free width minus the left border, because the
							// border is added again when drawing. Example: boxW 200, text 80 wide
							// and borderH 10 give 50, so the row starts 60 pixels in, which is
							// (200 - 80) / 2.
							line_size = (boxW - boxFont.stringWidth(t) >> 1) - borderH;
							j--;
						}
						j += 2;
						continue;
					}
					g.setColor(hex_color);
					// The character after a symbol code is replaced by the symbol sprite, and the
					// row advances by the sprite's width.
					if (using_symbol > -1)
					{
						sym.setFrame(using_symbol);
						sym.setPosition(boxLeft + borderH + spriteadv + line_size, boxTop + borderV + adv * i);
						sym.paint(g);
						spriteadv += sym.getWidth();
						using_symbol = -1;
					}
					else
					{
						// Highlighting fills the character cell with the text shadow color before
						// the glyph is drawn over it.
						if (highlight)
						{
							g.setColor(hex_shadow);
							g.fillRect(boxLeft + borderH + spriteadv + line_size, boxTop + borderV + adv * i, boxFont.charWidth(c), boxFont.getHeight());
							g.setColor(hex_color);
						}
						boxFont.drawstring(g, ""+c, boxLeft + borderH + spriteadv + line_size, boxTop + borderV + adv * i);
						spriteadv += boxFont.charWidth(c);
					}
				}
			}
			// With more than one page, a normal box draws a scroll bar on the right plus a hint
			// below the box. The thumb height is the inner height divided by numpages, placed at
			// curPage times that height: 180 pixels over 4 pages gives a 45-pixel thumb at 90 for
			// page 2. A button-mode box instead draws animated dots after the last row while more
			// rows remain.
			if (numpages > 1)
			{
				if (!buttonmode)
				{
					int color = g.getColor();
					g.setColor(0);
					g.drawRect(boxLeft + boxW - borderH * 2, boxTop + borderV, borderH * 2, boxH - borderV * 2);
					int slidh = (boxH - borderV * 2) / numpages;
					g.setColor(6710886);
					g.fillRect(boxLeft + boxW - borderH * 2 + 1, boxTop + borderV + curPage * slidh + 1, borderH * 2 - 2, slidh);
					g.setColor(15728640);
					string scrollhint = "(press UP or DOWN  to scroll)";
					boxFont.drawstring(g, scrollhint, boxLeft + (boxW - boxFont.stringWidth(scrollhint)) / 2, boxTop + boxH + boxFont.getHeight());
					g.setColor(color);
				}
				else if (idx + lines < numLines)
				{
					int dot_size = boxFont.charWidth('.');
					for (int k = 0; k < curDotNum; k++)
					{
						g.setColor(uint.MaxValue);
						// Dots sit at k / 4 dot widths, so each group of four overlaps: with
						// curDotNum 12, three dots show, and the count grows as the counter runs.
						boxFont.drawstring(g, ".", boxLeft + borderH + spriteadv + k / 4 * dot_size, boxTop + borderV + adv * (lines - 1));
					}
				}
			}
			// The counter runs from 0 to 12, then wraps to 0.
			curDotNum++;
			if (curDotNum > 12)
			{
				curDotNum = 0;
			}
			return false;
		}

		/// <summary>
		/// Keys are ignored while a timeout runs. FIRE advances only when a later page exists, so
		/// it never closes the box. DOWN on the last page closes a button-mode box through
		/// nextPage, and GAME_B closes any box.
		/// </summary>
		public void userinput(int kB)
		{
			if (timer > 0L)
			{
				return;
			}
			if (kB == GameCanvas.FIRE)
			{
				if (curPage < numpages - 1)
				{
					nextPage();
				}
				gamecanvas.resetKeybuff();
				return;
			}
			if (kB == GameCanvas.UP)
			{
				prevPage();
				gamecanvas.resetKeybuff();
				return;
			}
			if (kB == GameCanvas.DOWN)
			{
				nextPage();
				gamecanvas.resetKeybuff();
				return;
			}
			if (kB == GameCanvas.GAME_B)
			{
				gamecanvas.resetKeybuff();
				Close();
			}
		}

		/// <summary>
		/// Only starts the close; paint then shrinks and hides the box.
		/// </summary>
		public void Close()
		{
			in_out = false;
		}
	}
}
