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

		private void swap(int a, int b)
		{
			if (a == b)
			{
				return;
			}

			char c;
			short num = offsets[a];
			c = charset[a];
			offsets[a] = offsets[b];
			charset[a] = charset[b];
			offsets[b] = num;
			charset[b] = c;
		}

		private void quickSort(int a, int b)
		{
			if (a >= b)
			{
				return;
			}

			int num = a;
			int num2 = b;
			char c = charset[(a + b) / 2];
			while (num <= num2)
			{
				while (charset[num] < c)
				{
					num++;
				}
				while (charset[num2] > c)
				{
					num2--;
				}

				if (num <= num2)
				{
					this.swap(num++, num2--);
				}
			}

			this.quickSort(a, num2);
			this.quickSort(num, b);
		}

		private int getKerning(short a, short b)
		{
			return FONT_DATA[(int)fontIndex][(int)FONT_INDEX_DEFAULT_KERNING];
		}

		private int getOffset(char c)
		{
			int i = 0;
			int num = charset.Length;
			while (i < num)
			{
				int num2 = (i + num) / 2;
				if (charset[num2] < c)
				{
					i = num2 + 1;
				}
				else
				{
					num = num2;
				}
			}

			if (i >= charset.Length || charset[i] != c)
			{
				i = -1;
			}

			return i;
		}

		public font(int fn)
		{
			this.spritefonttype = false;
			this.coreFont = null;
			this.fontIndex = (short)fn;
			byte[] array = FONT_WIDTHS[fn];
			this.coreFont = Image.createImage(FONT_PATH + FONT_RESOURCES[2 * (int)this.fontIndex]);
			int width = this.coreFont.getWidth();
			int num = this.coreFont.getHeight();
			this.coreFontOffsets = new short[2, array.Length];
			int i = 0;
			short num2 = (short)i;
			short num3;
			short num4 = num3 = (short)i;
			for (i = (int)num3; i < array.Length; i++)
			{
				if ((int)(num2 + (short)array[i]) > width)
				{
					num2 = 0;
					num4 += 1;
				}
				this.coreFontOffsets[0, i] = num2;
				this.coreFontOffsets[1, i] = num4;
				num2 += (short)array[i];
			}

			num /= (int)(num4 += 1);
			this.fontHeight = (short)num;
			for (i = 0; i < array.Length; i++)
			{
				this.coreFontOffsets[1, i] = (short)(this.coreFontOffsets[1, i] * (short)num);
			}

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

			return FONT_DATA[(int)this.fontIndex][(int)FONT_INDEX_BASELINE];
		}

		public int getHeight()
		{
			if (this.spritefonttype)
			{
				return (int)this.thefont.MeasureString("A").Y + this.lineSpacing;
			}

			return (int)this.fontHeight;
		}

		public void setLineSpacing(int ls)
		{
			this.lineSpacing = ls;
		}

		public void setSpacing(int sp)
		{
			this.thefont.Spacing = (float)sp;
		}

		public int stringWidth(string s)
		{
			if (this.spritefonttype)
			{
				return (int)(this.thefont.MeasureString(s).X + s.Length * this.spacing);
			}

			int length = s.Length;
			int i;
			int num;
			int num2;
			int num3 = num2 = 0;
			short num4 = -1;
			for (i = (int)num3; i < length; i++)
			{
				char c = s.ToCharArray()[i];
				if (c == ' ')
				{
					num2 += (int)FONT_DATA[(int)this.fontIndex][(int)FONT_INDEX_SPACE_WIDTH];
				}
				else
				{
					num = this.getOffset(c);
					short num5;
					if (num < 0)
					{
						num5 = FONT_DATA[(int)this.fontIndex][(int)FONT_INDEX_DEFAULT_CHAR];
					}
					else
					{
						num5 = this.offsets[num];
					}

					if ((int)num4 >= 0)
					{
						num2 += this.getKerning(num4, num5);
					}

					num2 += (int)FONT_WIDTHS[(int)this.fontIndex][(int)num5];
					num4 = num5;
				}
			}

			return num2;
		}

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

			return (int)FONT_DATA[(int)this.fontIndex][(int)FONT_INDEX_SPACE_WIDTH];
		}

		public void drawstring(javax.microedition.lcdui.Graphics g, string s, int xPos, int y)
		{
			this.drawstring(g, s, xPos, y, Vector2.One);
		}

		public void drawstring(javax.microedition.lcdui.Graphics g, string s, int xPos, int y, Vector2 z)
		{
			if (this.spritefonttype)
			{
				g.drawString(s, this.thefont, xPos, y, z);
				return;
			}

			short[] array = (short[])FONT_DATA.GetValue((int)this.fontIndex);
			int num = xPos;
			int x = g.getClipX();
			int y2 = g.getClipY();
			int clipWidth = g.getClipWidth();
			int clipHeight = g.getClipHeight();
			short num2 = -1;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s.ToCharArray()[i];
				if (c == ' ' || c == '_')
				{
					num += (int)array[(int)FONT_INDEX_SPACE_WIDTH];
					num2 = -1;
				}
				else
				{
					int num3 = this.getOffset(c);
					short num4;
					if (num3 < 0)
					{
						num4 = array[(int)FONT_INDEX_DEFAULT_CHAR];
					}
					else
					{
						num4 = this.offsets[num3];
					}

					if ((int)num2 >= 0)
					{
						num += this.getKerning(num2, num4);
					}

					g.setClip(x, y2, clipWidth, clipHeight);
					g.clipRect(num, y, (int)FONT_WIDTHS[(int)this.fontIndex][(int)num4], (int)this.fontHeight);
					g.drawImage(this.coreFont, num - this.coreFontOffsets[0, num4], y - this.coreFontOffsets[1, num4], 20);
					num += (int)FONT_WIDTHS[(int)this.fontIndex][(int)num4];
					num2 = num4;
				}
			}

			g.setClip(x, y2, clipWidth, clipHeight);
		}

		private static short FONT_INDEX_BASELINE = 0;

		private static short FONT_INDEX_SPACE_WIDTH = 1;

		private static short FONT_INDEX_DEFAULT_CHAR = 2;

		private static short FONT_INDEX_DEFAULT_KERNING = 3;

		private static short FONT_INDEX_FONT_RESOURCE_SIZE = 4;

		private static short FONT_INDEX_BORDER_RESOURCE_SIZE = 5;

		private char[] charset;

		private long lastCoreColor = 0L;

		private short fontIndex;

		private short fontHeight;

		private short[] offsets;

		private short[,] coreFontOffsets;

		private short[,] borderFontOffsets;

		private Image coreFont;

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

		private bool spritefonttype;

		private int lineSpacing = 0;

		private int spacing = 0;
	}
}
