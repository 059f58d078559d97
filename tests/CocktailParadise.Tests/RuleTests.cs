/*
 * xUnit tests that drive the game through a shared fixture and check the rules the screens rely
 * on. Some tests send keys and moves to screens and read private fields back through the fixture
 * or the reflection helper. Others build text boxes, message boxes, fonts and pad helpers directly
 * inside the fixture's Do callback. Because the fixture is shared, tests that change game state
 * put it back afterwards.
 */
using System;
using System.Collections;
using System.Linq;
using com.RP.gui;
using COCKTAILPARTY;
using javax.microedition.lcdui;
using javax.microedition.lcdui.game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Sasquatch.helpers.input;
using Xunit;

namespace CocktailParadise.Tests
{
    // The rules the jobs rest on: queries, measures, trial, text boxes, fonts, colours, input
    [Collection("game")]
    public class RuleTests
    {
        /// <summary>
        /// Shared by every test in the "game" collection, so settings and marks left by one test
        /// are seen by the next.
        /// </summary>
        readonly GameFixture fx;
        public RuleTests(GameFixture fx) { this.fx = fx; }

        [Fact]
        public void QueriesListAllCocktailsDistinctIngredientsAndEachMatchOnce()
        {
            fx.Open(4);
            Assert.Equal(mainmenu.ALL, fx.Mode);
            Assert.Equal(12, fx.Entries.Length);
            // Comparing with a sorted copy proves the entries come in ascending order.
            Assert.Equal(fx.Entries.OrderBy(n => n), fx.Entries);

            string[] ingredients = fx.M<string[]>("ingredientsList");
            // Equal to a de-duplicated, sorted copy, so the list has no repeats and is already in
            // order.
            Assert.Equal(ingredients.Distinct().OrderBy(n => n), ingredients);
            Assert.Contains("Soda water", ingredients);

            fx.Open(6);
            bool[] marked = fx.M<bool[]>("ingredientsListSelected");
            // With nothing marked, GAME_A runs the query and it must return no entries.
            Array.Clear(marked, 0, marked.Length);
            fx.Key(GameCanvas.GAME_A);
            Assert.Empty(fx.Entries);

            fx.Open(6);
            marked[Array.IndexOf(ingredients, "Gin")] = true;
            marked[Array.IndexOf(ingredients, "Vodka")] = true;
            fx.Key(GameCanvas.GAME_A);
            // Cleared straight after the query so later tests start with no ingredient marked.
            Array.Clear(marked, 0, marked.Length);
            // Marking both Gin and Vodka must give each cocktail with either spirit exactly once.
            // Sorting first means only the set and the count are checked, not the order.
            Assert.Equal(new[] { "Black Russian", "Dry Martini", "Long Island Iced Tea", "Negroni", "Screwdriver" },
                         fx.Entries.OrderBy(n => n));
        }

        /// <summary>
        /// One call switches the card measures from centilitres to fluid ounces, and a second call
        /// switches them back.
        /// </summary>
        void Unit()
        {
            fx.Open(9);
            fx.MoveTo(1);
            fx.Key(GameCanvas.FIRE);
        }

        /// <summary>
        /// Text-only mode is on only while the box text is read, then turned off again.
        /// </summary>
        string DaiquiriCard()
        {
            fx.Open(0);
            fx.Key(GameCanvas.FIRE);
            fx.TextOnly(true);
            string card = fx.BoxText();
            fx.TextOnly(false);
            return card;
        }

        [Fact]
        public void MeasuresWithACommaDecimalShowInCentilitresAndInFluidOuncesWithOneDecimal()
        {
            // Rows are separated by '#'. Measures are centilitres with one decimal.
            Assert.StartsWith("CL 2.5: Lime juice#CL 1.5: Sugar syrup#CL 4.5: White rum#", DaiquiriCard());
            Unit();
            // One decimal in fluid ounces, at about 0.34 fl oz per cl: 4.5 gives 1.5, 2.5 gives
            // 0.8, and 1.5 gives 0.5. The finally block switches back even if the assertion fails.
            try { Assert.StartsWith("FLOZ 0.8: Lime juice#FLOZ 0.5: Sugar syrup#FLOZ 1.5: White rum#", DaiquiriCard()); }
            finally { Unit(); }
        }

        [Fact]
        public void TrialShowsTheBuyWindowInsteadOfTheThirdCardAndBClosesIt()
        {
            fx.Open(1);
            fx.MoveTo(2);
            fx.Key(GameCanvas.FIRE);
            // The buy window is only checked after two frames have run.
            fx.Frames(2);
            Assert.True(fx.M<bool>("showBuyMeWindow"));
            Assert.False(fx.M<bool>("showCard"));
            // Left must not move the selection while the window is open, so Voice stays at 2.
            fx.Key(GameCanvas.LEFT);
            Assert.Equal(2, fx.Voice);
            fx.Key(GameCanvas.GAME_B);
            Assert.False(fx.M<bool>("showBuyMeWindow"));
            Assert.Equal(mainmenu.PREDINNER, fx.Mode);
        }

        /// <summary>
        /// Reads the textbox's private "rows" stack as strings.
        /// </summary>
        static string[] Rows(object box)
        {
            return Priv.get<java.util.Stack>(box, "rows").Cast<string>().ToArray();
        }

        [Fact]
        public void TextBoxWrapsWordsAtItsWidthAndBreaksLinesAtHash()
        {
            fx.Do(g =>
            {
                font f = gamecanvas.smallFont;
                var box = new textbox("", 0, 0, 2, 2, 3, 3, f);
                box.setBox("one two three four five six seven eight nine ten#eleven", f, 0, 0, 200, 0);
                string[] rows = Rows(box);
                Assert.True(rows.Length > 3);
                // Each row, without its trailing spaces or '#', must stay narrower than the 200
                // width less a 12-pixel margin.
                Assert.All(rows, r => Assert.True(f.stringWidth(r.TrimEnd(' ', '#')) < 200 - 12, r));
                Assert.Equal("one two three four five six seven eight nine ten eleven", string.Join(" ", rows.Select(r => r.Trim())));
                // The '#' forces a break, so "ten" ends the second-to-last row and "eleven" stands
                // alone on the last row.
                Assert.Equal("ten", rows[rows.Length - 2].Trim().Split(' ').Last());
                Assert.Equal("eleven", rows[rows.Length - 1]);
            });
        }

        [Fact]
        public void MessageBoxPagesStopAtTheEndsAndButtonModeClosesAfterTheLast()
        {
            fx.Do(g =>
            {
                font f = gamecanvas.smallFont;
                // Thirty '#'-separated lines in a box ten lines tall must need more than two
                // pages.
                string text = string.Join("#", Enumerable.Range(1, 30).Select(i => "line " + i));
                var mb = new messagebox(text, 0, 0, 600, 10 * f.getHeight(), 2, 2, f, 0);
                int pages = Priv.get<int>(mb, "numpages");
                Assert.True(pages > 2);
                // Going back from page 0 stays on page 0.
                mb.prevPage();
                Assert.Equal(0, Priv.get<int>(mb, "curPage"));
                // Paging two past the end stops on the last page, and the default-mode box stays
                // open.
                for (int i = 0; i < pages + 2; i++) mb.nextPage();
                Assert.Equal(pages - 1, Priv.get<int>(mb, "curPage"));
                Assert.True(mb.getStatus());

                var buttons = new messagebox(text, 0, 0, 600, 10 * f.getHeight(), 2, 2, f, messagebox.MB_BUTTONMODE);
                // In button mode, one nextPage past the last page closes the box.
                for (int i = 0; i < pages; i++) buttons.nextPage();
                Assert.False(buttons.getStatus());
            });
        }

        [Fact]
        public void FontMeasuresSpriteFontTextWithItsSpacing()
        {
            fx.Do(g =>
            {
                var f = new font(g.Content.Load<Microsoft.Xna.Framework.Graphics.SpriteFont>("fonts/FontGameText"));
                int w = f.stringWidth("Mojito");
                Assert.True(w > f.stringWidth("Moj") && w < 200);
                f.setSpacing(3);
                // With spacing 3, each of the five gaps between the six letters adds 3, giving w +
                // 15.
                Assert.Equal(w + 5 * 3, f.stringWidth("Mojito"));
            });
        }

        [Fact]
        public void SetColorTakesTheAlphaOfAARRGGBBAndOpaqueWhereItIsZero()
        {
            Graphics gr = Priv.get<Graphics>(fx.Game, "graphics");
            // 0x80 in the top byte becomes ALPHA 128, and getColor returns only the RGB part.
            gr.setColor(0x80FF0000);
            Assert.Equal(0xFF0000, gr.getColor());
            Assert.Equal((byte)128, Priv.get<byte>(gr, "ALPHA"));
            // A zero alpha byte is treated as opaque (255), so plain 0xRRGGBB colours stay
            // visible.
            gr.setColor(0x00123456u);
            Assert.Equal((byte)255, Priv.get<byte>(gr, "ALPHA"));
            // Restores opaque white for later tests.
            gr.setColor(0xFFFFFF);
        }

        [Fact]
        public void PadStatusIsPressedOnceHeldIsNothingAndReleasedOnce()
        {
            fx.Do(g =>
            {
                var pad = new GamePadHelper(PlayerIndex.One);
                var down = new KeyboardState(Keys.Enter, Keys.Right);
                // An empty baseline state is needed so the next update sees a fresh press.
                pad.Update(g, new KeyboardState());
                pad.Update(g, down);
                Assert.Equal(XInputHelper.KeyStatus.Pressed, pad.kbAstatus);
                Assert.Equal(XInputHelper.KeyStatus.Pressed, pad.kbRightstatus);
                Assert.Equal(XInputHelper.KeyStatus.None, pad.kbBstatus);
                // A key held across two updates reports None.
                pad.Update(g, down);
                Assert.Equal(XInputHelper.KeyStatus.None, pad.kbAstatus);
                // The first update after a key goes up reports Released once, and the update after
                // that reports None.
                pad.Update(g, new KeyboardState(Keys.Right));
                Assert.Equal(XInputHelper.KeyStatus.Released, pad.kbAstatus);
                Assert.Equal(XInputHelper.KeyStatus.None, pad.kbRightstatus);
                pad.Update(g, new KeyboardState(Keys.Right));
                Assert.Equal(XInputHelper.KeyStatus.None, pad.kbAstatus);

                var two = new GamePadHelper(PlayerIndex.Two);
                // Player two reports None for A even with the same keys down.
                two.Update(g, down);
                Assert.Equal(XInputHelper.KeyStatus.None, two.kbAstatus);
            });
        }

        [Fact]
        public void KeymapAddReplacesTheBindingOfAButton()
        {
            var map = new Keymap();
            map.Add(GamePadKeys.A, Keys.Enter);
            // A second Add for the same button replaces the first binding.
            map.Add(GamePadKeys.A, Keys.Space);
            Assert.Equal(Keys.Space, map.Get(GamePadKeys.A));
        }
    }
}
