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

		private int interl = 0;

		private int curDotNum;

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
			if ((style & 16384) > 0)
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
			if (maximized)
			{
				cW = boxW;
				cH = boxH;
			}
			setBox(Text, f, left, top, boxw, boxh);
			textcolor = uint.MaxValue;
			textshadow = 2281753600U;
			shadcolor = 3141813316U;
			backcolor = 2861039871U;
			incolor = 3137387519U;
			outcolor = 0U;
			in_out = true;
			hide = false;
			timer = (long)0;
			startTime = (long)0;
		}

		public int getHeight()
		{
			return boxH;
		}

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

		public void setVisibility(bool hide)
		{
			in_out = hide;
			if (in_out)
			{
				this.hide = false;
			}
		}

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
			int num = 0;
			int num2 = index;
			string text = "";
			int num3 = boxFont.charWidth('.') * 3;
			int num4 = boxW - borderH * 2 - num3;
			for (int i = 0; i < t.Length; i++)
			{
				if (t.ToCharArray()[i] != '^')
				{
					num += boxFont.charWidth(t.ToCharArray()[i]);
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
				if (num >= num4)
				{
					if (index == num2)
					{
						words.setElementAt(text, num2);
					}
					else
					{
						words.insertElementAt(text, num2);
					}
					num2++;
				}
			}
		}

		private void compose(string Text)
		{
			this.words.setSize(0);
			int num = 0;
			int num2 = 0;
			while (num != -1)
			{
				try
				{
					num = Text.IndexOf(" ", num2);
				}
				catch (System.Exception)
				{
					num = -1;
				}
				string obj;
				if (num != -1)
				{
					obj = Text.Substring(num2, num - num2 + 1);
				}
				else
				{
					obj = Text.Substring(num2);
				}
				int num3 = 0;
				int num4 = 0;
				while (num3 != -1)
				{
					try
					{
						num3 = obj.IndexOf("#", num4);
					}
					catch (System.Exception)
					{
						num3 = -1;
					}
					if (num3 != -1)
					{
						this.words.addElement(obj.Substring(num4, num3 - num4 + 1));
					}
					else
					{
						this.words.addElement(obj.Substring(num4));
					}
					num4 = num3 + 1;
				}
				num2 = num + 1;
			}
			numWords = words.size();
			string text = "";
			string text2 = "";
			int num5 = boxW - borderH * 2;
			for (int i = 0; i < words.size(); i++)
			{
				string text3 = (string)words.elementAt(i);
				string text4 = clearstring(text3, true);
				string text5 = clearstring(text3, false);
				if ((boxFont.stringWidth(text2) + boxFont.stringWidth(text5)) >= num5)
				{
					rows.addElement(text);
					if (interline)
					{
						rows.addElement("");
					}
					text = "";
					text2 = "";
				}
				text += text4;
				text2 += text5;
				if (text3.IndexOf("#", 0) != -1)
				{
					rows.addElement(text);
					if (interline)
					{
						rows.addElement("");
					}
					text = "";
					text2 = "";
				}
			}
			if (text.Length > 0)
			{
				rows.addElement(text);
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

		public void setTimeout(int seconds)
		{
			timer = seconds * 1000;
			startTime = java.lang.system.currentTimeMillis();
		}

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

		public bool paint(Graphics g)
		{
			if (hide)
			{
				return true;
			}
			handleTimer();
			if (!nobox)
			{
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
			int num = numLines;
			if (num > maxlines)
			{
				num = maxlines;
			}
			int num2 = boxFont.getHeight() + interl;
			int num3 = 0;
			if (!scroll)
			{
				num3 = curPage * maxlines;
			}
			else
			{
				num3 = curPage;
			}
			int size = rows.size();
			int num8 = 0;
			for (int i = 0; i < num; i++)
			{
				if (num3 + i >= size)
				{
					break;
				}
				int num4 = 0;
				string text = (string)rows.elementAt(num3 + i);
				uint num5 = textshadow;
				uint num6 = textcolor;
				int num7 = -1;
				bool flag = false;
				num8 = 0;
				int length = text.Length;
				for (int j = 0; j < length; j++)
				{
					char c = text.ToCharArray()[j];
					if ((j == length - 1 && c == ' ') || (j == length - 2 && c == ','))
					{
						break;
					}
					if (c == ' ')
					{
						num6 = textcolor;
						flag = false;
					}
					else if (c == '^')
					{
						c = text.ToCharArray()[j + 1];
						if (c == 'a')
						{
							num6 = 13661952U;
						}
						else if (c == 'b')
						{
							num6 = 34952U;
						}
						else if (c == 'c')
						{
							num6 = 52224U;
						}
						else if (c == 'd')
						{
							flag = true;
						}
						else if (c == '0')
						{
							num7 = 0;
						}
						else if (c == '1')
						{
							num7 = 1;
						}
						else if (c == '2')
						{
							num7 = 2;
						}
						else if (c == '3')
						{
							num7 = 3;
						}
						else if (c == ':')
						{
							string text2 = clearstring(text, false);
							num4 = (boxW - boxFont.stringWidth(text2) >> 1) - borderH;
							j--;
						}
						j += 2;
						continue;
					}
					g.setColor(num6);
					if (num7 > -1)
					{
						sym.setFrame(num7);
						sym.setPosition(boxLeft + borderH + num8 + num4, boxTop + borderV + num2 * i);
						sym.paint(g);
						num8 += sym.getWidth();
						num7 = -1;
					}
					else
					{
						if (flag)
						{
							g.setColor(num5);
							g.fillRect(boxLeft + borderH + num8 + num4, boxTop + borderV + num2 * i, boxFont.charWidth(c), boxFont.getHeight());
							g.setColor(num6);
						}
						boxFont.drawstring(g, ""+c, boxLeft + borderH + num8 + num4, boxTop + borderV + num2 * i);
						num8 += boxFont.charWidth(c);
					}
				}
			}
			if (numpages > 1)
			{
				if (!buttonmode)
				{
					int color = g.getColor();
					g.setColor(0);
					g.drawRect(boxLeft + boxW - borderH * 2, boxTop + borderV, borderH * 2, boxH - borderV * 2);
					int num9 = (boxH - borderV * 2) / numpages;
					g.setColor(6710886);
					g.fillRect(boxLeft + boxW - borderH * 2 + 1, boxTop + borderV + curPage * num9 + 1, borderH * 2 - 2, num9);
					g.setColor(15728640);
					string text3 = "(press UP or DOWN  to scroll)";
					boxFont.drawstring(g, text3, boxLeft + (boxW - boxFont.stringWidth(text3)) / 2, boxTop + boxH + boxFont.getHeight());
					g.setColor(color);
				}
				else if (num3 + num < numLines)
				{
					int num10 = boxFont.charWidth('.');
					for (int k = 0; k < curDotNum; k++)
					{
						g.setColor(uint.MaxValue);
						boxFont.drawstring(g, ".", boxLeft + borderH + num8 + k / 4 * num10, boxTop + borderV + num2 * (num - 1));
					}
				}
			}
			curDotNum++;
			if (curDotNum > 12)
			{
				curDotNum = 0;
			}
			return false;
		}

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

		public void Close()
		{
			in_out = false;
		}
	}
}
