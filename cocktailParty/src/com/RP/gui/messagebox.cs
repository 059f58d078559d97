/*
 * Lays out a string into wrapped rows once, at construction, then draws it frame by frame as a
 * paged or scrolling message box. The box can have border art, a pop-in and pop-out animation,
 * inline colour codes, button symbols and a timeout. The constructor splits the text through
 * compose and derives the page count. paint then draws one frame each call: it grows the box while
 * opening, draws the rows for curPage, and after Close shrinks the box until it hides and returns
 * true, while userinput turns keys into page moves or Close. Several style flags and the timer are
 * static, so constructing or timing one box changes them for every instance.
 */
using System;
using System.Collections.Generic;
using System.Security;
using javax.microedition.lcdui;
using javax.microedition.lcdui.game;

namespace com.RP.gui
{
    public class messagebox
    {
        /// <summary>
        /// Top-left corner and full target size of the box in pixels; boxW may be rounded down in
        /// the constructor to fit whole cornice tiles.
        /// </summary>
        public int boxLeft;
        public int boxTop;
        public int boxW;
        public int boxH;

        /// <summary>
        /// Current drawn width and height; they animate toward boxW/boxH while opening and toward
        /// zero after Close, and start at full size only with MB_MAXIMIZED.
        /// </summary>
        private int cW;
        private int cH;

        private string daText;

        /// <summary>
        /// Inner padding on each side; the constructor adds 3 to the given border sizes.
        /// </summary>
        private int borderH;
        private int borderV;

        /// <summary>
        /// rows holds the laid-out lines with their '^' codes kept and '#' removed; words holds the
        /// tokens compose split the text into.
        /// </summary>
        private java.util.Stack rows = new java.util.Stack();
        private java.util.Stack words = new java.util.Stack();

        private int numWords;
        private int numLines;
        /// <summary>
        /// maxlines is rows per view; numpages counts pages, or in scrolling mode the number of
        /// one-row start positions; curPage indexes either.
        /// </summary>
        private int maxlines;
        private int numpages;
        private int curPage;

        /// <summary>
        /// hide becomes true only once the close animation finishes, after which paint draws
        /// nothing; in_out is true while the box is open or opening and false after Close.
        /// </summary>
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

        /// <summary>
        /// Static, so setTimeout on one box times every instance, and each constructor clears it.
        /// </summary>
        private static long startTime;
        private static long timer;

        private bool nopop;

        /// <summary>
        /// These static flags are overwritten by every constructor, so the newest box decides them
        /// for all instances.
        /// </summary>
        private static bool buttonmode;
        /// <summary>
        /// Style bit flags combined into the constructor's style argument and tested there with a
        /// bitwise AND.
        /// </summary>
        public static int MB_INTERLINE = 1 << 15;
        public static int MB_SCROLL = 1 << 14;
        public static int MB_SHADOWS = 1 << 13;
        public static int MB_ROUNDED = 1 << 12;

        public static int MB_BOXSHADOW = 1 << 8;
        public static int MB_BUTTONMODE = 1 << 9;

        public static int MB_MAXIMIZED = 1 << 10;
        public static int MB_NOBOX = 1 << 11;

        public static int MB_NOPOP = 1 << 4;
        private static bool maximized;
        private static bool nobox;

        /// <summary>
        /// Optional tiled border strips drawn above and below the box; frame 0 is the left cap, 1
        /// the repeated middle, 2 the right cap.
        /// </summary>
        private static Sprite corniceup;
        private static Sprite cornicedown;

        private static Sprite sym; //symbols for buttons : 0 = a, 1 = y

        private int boxshadow_dist;
        private int textshadow_dist;

        /// <summary>
        /// Lines are wrapped only here, so changing the text or size needs a new box; the
        /// button-symbol sprite sheet is loaded once and shared.
        /// </summary>
        public messagebox(string Text, int left, int top, int boxw, int boxh, int borderw, int borderh, font f, int style)
        {
            if (messagebox.sym == null)
                sym = new Sprite(Image.createImage("xboxControllerSymbols"), 28, 25);

            boxshadow_dist = 4;
            textshadow_dist = 2;

            if (corniceup != null)
            {
                // Rounds the width down to whole tiles so the cornice strips end flush: with
                // 16-pixel tiles, 100 becomes 96.
                int copiesW = (boxw / corniceup.getWidth());
                boxw = copiesW * corniceup.getWidth();
            }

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

            this.style = style;

            if ((style & MB_INTERLINE) > 0) interline = true;
            if ((style & MB_SCROLL) > 0) scroll = true;
            if ((style & MB_SHADOWS) > 0) shadows = true;
            if ((style & MB_ROUNDED) > 0) rounded = true;
            if ((style & MB_BOXSHADOW) > 0) boxshadow = true;
            if ((style & MB_BUTTONMODE) > 0) buttonmode = true;
            if ((style & MB_MAXIMIZED) > 0) maximized = true;
            if ((style & MB_NOBOX) > 0) nobox = true;

            if ((style & MB_NOPOP) > 0) nopop = true;

            // Cornice art replaces the drop shadow.
            if (corniceup != null)
                boxshadow = false;

            // Skips the pop-in growth by starting at full size.
            if (maximized)
            {
                this.cW = boxW;
                this.cH = boxH;
            }

            // One row is held back from the count that fits; e.g. boxH 100, borderV 8 and a
            // 12-pixel font give 84/12 = 7, minus one is 6 rows.
            maxlines = ((boxH - borderV * 2) / boxFont.getHeight()) - 1; //get the primary lines amont to be drawn per page
            if (maxlines <= 0) maxlines = 1; //If the box height is even less than one lineline

            // compose appends to rows, so it must be emptied before the call.
            rows.setSize(0);
            compose(Text); //Chop into pieces
            if (!scroll)
            {
                // Ceiling division: 14 rows at 6 per page give 2 full pages plus a partial one, so
                // 3.
                numpages = numLines / maxlines;
                if ((numLines % maxlines) > 0) numpages++;
            }
            else
            {
                // Scrolling moves one row per step, so the count is the number of start rows that
                // still fill a view: 14 rows with 6 visible give 9.
                numpages = numLines + 1 - maxlines;
                if (numpages <= 0) numpages = 1;
            }

            textcolor = 0xffffffff;
            textshadow = 0x888888aa;

            shadcolor = 0xbb444444;
            backcolor = 0xaa8800ff;

            incolor = 0xbb00bbff;
            outcolor = 0x00000000;

            in_out = true;
            hide = false;

            // Clears any timeout left by another box, since these fields are static.
            timer = 0;
            startTime = 0;
        }
        /// <summary>
        /// Returns false as soon as Close is called, even while the shrink animation is still
        /// playing.
        /// </summary>
        public bool getStatus()
        {
            return in_out;
        }
        /// <summary>
        /// Clamps at the last page; in button mode, stepping past the end closes the box instead.
        /// </summary>
        public void nextPage()
        {
            curPage++;
            if (curPage >= numpages)
            {
                curPage = numpages - 1;
                if (buttonmode) //if this is button mode, then... this is hte last page, so close...
                {
                    this.Close();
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
        /// The parameter is stored as in_out, so true reopens the box and false acts like Close;
        /// reopening clears hide so paint draws and grows the box again from its current size.
        /// </summary>
        public void setVisibility(bool hide)
        {
            in_out = hide;
            if (in_out) this.hide = false;
        }
        /// <summary>
        /// Removes every '#' and, when keepcodes is false, also strips '^' codes: a caret, its code
        /// letter and the following character are skipped, except '^:', which drops only two
        /// characters. compose stores the code-keeping form in rows and measures widths with the
        /// stripped form.
        /// </summary>
        private string clearstring(string s, bool keepcodes)
        {
            string b = "";
            for (int i = 0; i < s.Length; i++)
            {
                if (s.ToCharArray()[i] == '^' && !keepcodes)
                {
                    if (s.ToCharArray()[i + 1] == ':')
                    {
                        i++;
                    }
                    else
                        i += 2;
                    continue;
                }
                else
                {
                    if (s.ToCharArray()[i] != '#') b = b + s.ToCharArray()[i];
                }
            }
            return b;
        }

        private void trimTosize(string t, int index)
        {
            int w = 0;
            int index_first = index;
            string rv = "";
            int maxright_margin = boxFont.charWidth('.') * 3;
            int maxspace = boxW - borderH * 2 - maxright_margin;

            for (int i = 0; i < t.Length; i++)
            {
                if (t.ToCharArray()[i] == '^')
                {
                    while (t.ToCharArray()[i] != ':')
                    {
                        rv += t.ToCharArray()[i].ToString();
                        i++;
                    }
                }
                else
                {
                    w += boxFont.charWidth(t.ToCharArray()[i]);

                    rv += t.ToCharArray()[i].ToString();
                }

                if (w >= maxspace)
                {
                    if (index == index_first)
                        words.setElementAt(rv, index_first);
                    else
                        words.insertElementAt(rv, index_first);

                    index_first++;
                }
            }
        }

        /// <summary>
        /// Splits the text into words at spaces, each keeping its trailing space, then splits each
        /// word after every '#', so 'ab#cd ' becomes 'ab#' and 'cd '. The tokens are then packed
        /// greedily into rows by the pixel width of their visible text.
        /// </summary>
        private void compose(string Text)
        {
            words.setSize(0);
            //First find all words
            int index = 0;
            int old = 0;
            while (index != -1)
            {
                // A start index past the end of the string throws, which ends the search like a
                // missed match.
                try
                {
                    index = Text.IndexOf(" ", old);
                }catch(System.Exception)
                {
                    index = -1;
                }
                string thsword;

                if (index != -1)
                {
                    thsword = Text.Substring(old, index - old + 1);
                }
                else
                    thsword = Text.Substring(old);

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
                        // The piece keeps its '#', which later forces a line break after it.
                        words.addElement(thsword.Substring(imageindex_old, imageindex - imageindex_old + 1));
                    }
                    else
                        words.addElement(thsword.Substring(imageindex_old));

                    imageindex_old = imageindex + 1;
                }

                old = index + 1;
            }

            numWords = words.size();

            string curRow = "";
            string curRow2 = "";
            // Wrapping width excludes both side paddings.
            int maxspace = boxW - borderH * 2;
            for (int i = 0; i < words.size(); i++)
            {
                string thsWord =  (string)words.elementAt(i);
                // thsWord2 goes into the stored row with its codes intact; thsWord3 is the visible
                // text, used only for measuring.
                string thsWord2 = clearstring(thsWord, true);

                string thsWord3 = clearstring(thsWord, false);

                // Measures the visible row so far plus this word: with a 100-pixel limit, 80 plus
                // 25 is 105, so the row is stored and the word starts a new one. Interline mode
                // adds an empty row after each stored one.
                if (boxFont.stringWidth(curRow2) + boxFont.stringWidth(thsWord3) >= maxspace)//cant put this one in
                {
                    rows.addElement(curRow);
                    if (interline)
                        rows.addElement("");
                    curRow = "";
                    curRow2 = "";
                }
                curRow += thsWord2;
                curRow2 += thsWord3;

                // A token ending in '#' closes its row right after it is added, forcing a line
                // break.
                if ((thsWord).IndexOf("#") != -1) //this one is an image, so make a jump to a new line
                {
                    rows.addElement(curRow);
                    if (interline)
                        rows.addElement("");
                    curRow = "";
                    curRow2 = "";
                }
            }

            // Stores the last partial row; an empty leftover adds nothing.
            if (curRow.Length > 0)
                rows.addElement(curRow);

            numLines = rows.size();
        }
        /// <summary>
        /// Values are only stored and take effect on the next paint.
        /// </summary>
        public void setBoxColors(int outer, int inner, int background, int shadow, int texcolor, int texshadow)
        {
            shadcolor = (uint)shadow;
            backcolor = (uint)background;
            incolor = (uint)inner;
            outcolor = (uint)outer;
            textcolor = (uint)texcolor;
            textshadow = (uint)texshadow;
        }
        /// <summary>
        /// Stores the duration in milliseconds (3 seconds become 3000) and the start time; while it
        /// runs, userinput ignores keys.
        /// </summary>
        public void setTimeout(int seconds)
        {
            timer = seconds * 1000;
            startTime = java.lang.system.currentTimeMillis();
        }
        /// <summary>
        /// Called at the start of each paint; the box closes on the first frame at or after the
        /// deadline, and zeroing the timer lets keys work again.
        /// </summary>
        private void handleTimer()
        {
            if (timer <= 0) return;

            if (java.lang.system.currentTimeMillis() - startTime >= timer)
            {
                timer = 0;
                this.Close();
            }
        }
        /// <summary>
        /// Frame counter cycling 0 to 12; drives the waiting dots and the blinking symbol.
        /// </summary>
        int curDotNum = 0;
        /// <summary>
        /// Draws one frame and returns true only when the box is fully hidden. While the box grows
        /// or shrinks, it returns false before drawing any text, so text appears only at full size.
        /// </summary>
        public bool paint(Graphics g)
        {

            if (hide) return true;

            handleTimer();
            if (!nobox)
            {
                // With no pop animation, the box is always drawn at full size.
                if (nopop)
                {
                    cW = boxW;
                    cH = boxH;
                }

                //draw the box

                if (boxshadow)
                {
                    // The shadow is the same shape offset by boxshadow_dist down and right, drawn
                    // first so the box covers it.
                    g.setColor(shadcolor);
                    if (rounded)
                        g.fillRoundRect(boxLeft + boxshadow_dist, boxTop + boxshadow_dist, cW, cH, arcW, arcH);
                    else
                        g.fillRect(boxLeft + boxshadow_dist, boxTop + boxshadow_dist, cW, cH);
                }

                g.setColor(backcolor);

                if (rounded)
                    g.fillRoundRect(boxLeft, boxTop, cW, cH, arcW, arcH);
                else
                    g.fillRect(boxLeft, boxTop, cW, cH);


                // Outer outline at the box edge, then an inner outline inset by one pixel.
                g.setColor(outcolor);
                if (rounded)
                    g.drawRoundRect(boxLeft, boxTop, cW, cH, arcW, arcH);
                else
                    g.drawRect(boxLeft, boxTop, cW, cH);

                g.setColor(incolor);


                if (rounded)
                    g.drawRoundRect(boxLeft + 1, boxTop + 1, cW - 2, cH - 2, arcW, arcH);
                else
                    g.drawRect(boxLeft + 1, boxTop + 1, cW - 2, cH - 2);

                int copies = 0;
                if (corniceup != null)
                {
                    // Number of middle tiles between the two caps: a 96-pixel box with 16-pixel
                    // tiles gets 4 middles at x offsets 16 to 64 and the right cap at 80.
                    copies = cW / corniceup.getWidth(); copies -= 2;
                }
                if (corniceup != null)
                {
                    // The top strip sits above the box, overlapping its edge by one pixel.
                    corniceup.setPosition(boxLeft, boxTop - corniceup.getHeight() + 1);
                    corniceup.setFrame(0);
                    corniceup.paint(g);

                    for (int i = 0; i < copies; i++)
                    {
                        corniceup.setPosition(boxLeft + (i + 1) * corniceup.getWidth(), boxTop - corniceup.getHeight() + 1);
                        corniceup.setFrame(1);
                        corniceup.paint(g);
                    }

                    corniceup.setPosition(boxLeft + (copies + 1) * corniceup.getWidth(), boxTop - corniceup.getHeight() + 1);
                    corniceup.setFrame(2);
                    corniceup.paint(g);
                }

                if (cornicedown != null)
                {

                    // The bottom strip starts one pixel above the lower edge; its x positions use
                    // corniceup's width, so both strips need the same tile width.
                    cornicedown.setPosition(boxLeft, boxTop + cH - 1);
                    cornicedown.setFrame(0);
                    cornicedown.paint(g);

                    for (int i = 0; i < copies; i++)
                    {
                        cornicedown.setPosition(boxLeft + (i + 1) * corniceup.getWidth(), boxTop + cH - 1);
                        cornicedown.setFrame(1);
                        cornicedown.paint(g);
                    }

                    cornicedown.setPosition(boxLeft + (copies + 1) * corniceup.getWidth(), boxTop + cH - 1);
                    cornicedown.setFrame(2);
                    cornicedown.paint(g);
                }

                if (!nopop)
                {
                    // Opening: each frame closes half the remaining gap while both sizes are more
                    // than 4 short, e.g. 0, 100, 150, 175, 187, 193, 196 for a width of 200.
                    if (in_out == true && boxW - 4 > cW && boxH - 4 > cH)
                    {
                        cW += (boxW - cW) / 2;
                        cH += (boxH - cH) / 2;
                        return false;
                    }

                    // Then snaps to the exact size on one more frame.
                    if (in_out && cW != boxW && cH != boxH)
                    {
                        cW = boxW;
                        cH = boxH;
                        return false;
                    }

                    // Closing: halves the size each frame while both exceed 8, e.g. 200, 100, 50,
                    // 25, 13, 7, then hides on the next frame and reports true.
                    if (in_out == false && cW > 8 && cH > 8)
                    {
                        cW -= (cW) / 2;
                        cH -= (cH) / 2;
                        return false;
                    }
                    if (!in_out)
                    {
                        hide = true;
                        return true;
                    }
                }
            }

            // At most maxlines rows are drawn per frame.
            int lines = numLines;

            if (lines > maxlines)
                lines = maxlines;

            int adv = boxFont.getHeight();
            int idx = 0;

            // Paged mode jumps a whole view per page; scroll mode starts the view at row curPage.
            if (!scroll)
                idx = curPage * maxlines;
            else
                idx = curPage;

            int rowCount = rows.size();
            int spriteadv = 0;

            for (int j = 0; j < lines; j++)
            {
                if (idx + j >= rowCount)
                    break;

                int line_size = 0;
                string line = (string)rows.elementAt(idx + j);

                uint hex_color = textcolor;
                int using_symbol = -1;
                spriteadv = 0;

                int m = 0;

                // Glyphs are drawn one at a time so codes can change colour and symbols can take a
                // glyph's place, with spriteadv tracking the x offset.
                for (int index = line.Length; m < index; m++)
                {
                    char c = line.ToCharArray()[m];

                    // A trailing space is not drawn, and a comma in the second-to-last position
                    // ends the row, so neither it nor the final character is drawn.
                    if (m == index - 1 && c == ' ')
                        break;

                    if (m == index - 2 && c == ',')
                        break;

                    // A colour code lasts only until the next space, which restores the default
                    // text colour.
                    if (c == ' ')
                    {
                        hex_color = textcolor;
                    }
                    else if (c == '^')
                    {
                        // Codes a, b and c set a colour, and 0 to 3 choose a symbol frame; each
                        // code skips three characters, and the character that follows is drawn as
                        // the chosen symbol instead of a glyph.
                        c = line.ToCharArray()[m + 1];
                        if (c == 'a')
                        {
                            hex_color = 0xd07700u;//orange
                        }
                        else if (c == 'b')
                        {
                            hex_color = 0x008888u;//teal
                        }
                        else if (c == 'c')
                        {
                            hex_color = 0x008800u;//green
                        }
                        else if (c == '0') //a button
                        {
                            using_symbol = 0;
                        }
                        else if (c == '1') //y button
                        {
                            using_symbol = 1;
                        }
                        else if (c == '2') //b button
                        {
                            using_symbol = 2;
                        }
                        else if (c == '3') //x button
                        {
                            using_symbol = 3;
                        }
                        else if (c == ':')
                        {

                            // '^:' centres the row: with boxW 200, visible width 80 and borderH 8,
                            // line_size is 60 - 8 = 52, placing the text at boxLeft + 60. m--
                            // makes this code skip only two characters.
                            string t = clearstring(line, false);
                            line_size = (boxW - boxFont.stringWidth(t)) >> 1;
                            line_size -= borderH;
                            m--;
                        }
                        m += 2;
                        continue;
                    }
                    g.setColor(hex_color);

                    // A symbol advances x by the sprite width, a glyph by its character width.
                    if (using_symbol > -1)
                    {
                        sym.setFrame(using_symbol);
                        sym.setPosition(boxLeft + borderH + spriteadv + line_size, boxTop + borderV + adv * j);
                        sym.paint(g);
                        spriteadv += sym.getWidth();
                        using_symbol = -1;
                    }
                    else
                    {
                        boxFont.drawstring(g, c.ToString(), boxLeft + borderH + spriteadv + line_size,
                                            boxTop + borderV + adv * j);
                        spriteadv += boxFont.charWidth(c);
                    }
                }
            }

            // With more than one page, normal mode draws a scrollbar down the right padding;
            // button mode instead animates dots after the last visible row while rows remain
            // beyond the view.
            if (numpages > 1)
            {
                if (!buttonmode)
                {
                    g.setColor(0);
                    g.fillRect(boxLeft + boxW - borderH * 2, boxTop + borderV, borderH * 2, boxH - borderV * 2);
                    // Thumb height is the track split by the page count: an 84-pixel track with 3
                    // pages gives 28, and page 1 starts 28 down.
                    int slidh = (boxH - borderV * 2) / numpages;
                    g.setColor(0xff00ff);
                    g.fillRect(boxLeft + boxW - borderH * 2 + 1, boxTop + borderV + curPage * slidh + 1, borderH * 2 - 2, slidh);
                }
                else if (idx + lines < numLines)
                {
                    // A dot is added every four frames, up to three, placed after the width of the
                    // last row drawn.
                    int dot_size = boxFont.charWidth('.');

                    for (int i = 0; i < this.curDotNum; i++)
                    {
                        g.setColor(0xffffffff);
                        boxFont.drawstring(g, ".", boxLeft + borderH + spriteadv + (i/4) * dot_size, boxTop + borderV + adv * (lines-1));
                    }
                }
            }

            // Frame 1 of the symbol sprite is shown for counter values 8 to 12, so it blinks in 5
            // of every 13 frames.
            if (curDotNum >= 8)
            {
                sym.setFrame(1);
                sym.setPosition(boxLeft + boxW / 2 - borderH - (sym.getWidth() / 2)
                    , boxTop + boxH - borderH - (boxFont.getHeight()) );
                sym.paint(g);
            }

            curDotNum++;
            if (curDotNum > 12)
                curDotNum = 0;

            return false;
        }
        /// <summary>
        /// Keys are ignored while a timeout runs. FIRE closes on the last page and otherwise
        /// advances, UP and DOWN move one page, and GAME_B closes; each handled key resets the game
        /// canvas key buffer.
        /// </summary>
        public void userinput(int kB)
        {
            if (timer > 0)
            {
                return;
            }
            if (kB == GameCanvas.FIRE)
            {
                if (curPage >= numpages - 1)
                    Close();
                else nextPage();

                COCKTAILPARTY.gamecanvas.resetKeybuff();

            }
            else if (kB == GameCanvas.UP)
            {
                prevPage(); COCKTAILPARTY.gamecanvas.resetKeybuff();
            }
            else if (kB == GameCanvas.DOWN)
            {
                nextPage(); COCKTAILPARTY.gamecanvas.resetKeybuff();
            }
            else if (kB == GameCanvas.GAME_B)
            {
                COCKTAILPARTY.gamecanvas.resetKeybuff();
                Close();
            }
        }
        /// <summary>
        /// Only flags the close; the box shrinks and hides over the following paint calls.
        /// </summary>
        public void Close()
        {
            in_out = false;
        }
    }

}
