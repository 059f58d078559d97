/*
 * End-to-end tests that drive the program's menus with player one's pad keys on the shared game
 * fixture, then read the menu's private fields to check each screen. Expected cocktail lists come
 * from db.xml, so the tests follow the data. Sound is checked by reading the WAV file that the
 * sound output writes. One test launches the program as a separate process and types into it with
 * xdotool. All tests share one game, so each starts by bringing the menu back to a known place.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using com.RP.custom.media;
using com.RP.gui;
using COCKTAILPARTY;
using javax.microedition.lcdui;
using javax.microedition.lcdui.game;
using Xunit;

namespace CocktailParadise.Tests
{
    // One test for each job the program offers, driven by the pad keys of player one
    [Collection("game")]
    public class JobTests
    {
        /// <summary>
        /// The one game shared by every test in the "game" collection, handed in by xUnit.
        /// </summary>
        readonly GameFixture fx;
        public JobTests(GameFixture fx) { this.fx = fx; }

        /// <summary>
        /// Cocktail names from db.xml, sorted by name. A null type takes every cocktail; otherwise
        /// only those whose type element equals it. The tests compare these arrays to the menu
        /// entries in order.
        /// </summary>
        static string[] Names(string type)
        {
            return XElement.Load("db.xml").Descendants("cocktail")
                .Where(c => type == null || c.Element("type").Value == type)
                .Select(c => c.Element("name").Value).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void StartOpensTheWindowShowsTheTitleAndAEntersTheMenu()
        {
            // Runs on the game thread, where the fixture created the window with a 1280 by 720
            // back buffer.
            fx.Do(g =>
            {
                Assert.Equal("Cocktail Paradise", g.Window.Title);
                Assert.Equal(1280, g.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, g.GraphicsDevice.PresentationParameters.BackBufferHeight);
            });
            // Waits out the splash if it is still running, then presses FIRE past the title.
            fx.Ready();
            Assert.NotNull(fx.M<Image>("title"));
            Assert.True(fx.M<bool>("firstKeyPressed"));
        }

        [Fact]
        public void MainMenuCarouselMovesBetweenItsTwelveEntriesAndStopsAtTheEnds()
        {
            fx.ToMain();
            Assert.Equal(12, fx.Entries.Length);
            // LEFT on entry 0 stays at 0, because the carousel does not wrap; RIGHT at entry 11
            // likewise stays at 11.
            fx.Key(GameCanvas.LEFT);
            Assert.Equal(0, fx.Voice);
            fx.Key(GameCanvas.RIGHT);
            Assert.Equal(1, fx.Voice);
            fx.MoveTo(11);
            fx.Key(GameCanvas.RIGHT);
            Assert.Equal(11, fx.Voice);
            Assert.Equal("Quit", fx.Entries[fx.Voice]);
        }

        [Fact]
        public void CategoryListsItsCocktailsByNameAndBGoesBack()
        {
            // Entry 1 opens the PRE-DINNER category, listed in the same sorted order as Names.
            fx.Open(1);
            Assert.Equal(mainmenu.PREDINNER, fx.Mode);
            Assert.Equal(Names("PRE-DINNER"), fx.Entries);
            fx.Key(GameCanvas.RIGHT);
            Assert.Equal(1, fx.Voice);
            fx.Key(GameCanvas.GAME_B);
            Assert.Equal(mainmenu.MAINMENUMODE, fx.Mode);
        }

        [Fact]
        public void RecipeCardShowsTheRecipeXTogglesTextOnlyAndBCloses()
        {
            fx.Open(1);
            // FIRE on the first cocktail of the list opens its recipe card.
            fx.Key(GameCanvas.FIRE);
            Assert.True(fx.M<bool>("showCard"));
            Assert.StartsWith("Pour the Campari", fx.BoxText());
            fx.TextOnly(true);
            // The text-only view puts the ingredient lines first, with '#' between lines and CL
            // measures in the default unit, then the glass, then the method.
            Assert.StartsWith("CL 3.0: Campari#TOP UP: Soda water#CL 3.0: Sweet vermouth##glass: Old fashioned##Pour the Campari", fx.BoxText());
            // GAME_A toggles the text-only view back off.
            fx.Key(GameCanvas.GAME_A);
            Assert.False(fx.M<bool>("textOnly"));
            fx.Key(GameCanvas.GAME_B);
            Assert.False(fx.M<bool>("showCard"));
            Assert.Equal(mainmenu.PREDINNER, fx.Mode);
        }

        [Fact]
        public void RandomPickSpinsStopsOnAWithTheCardAndIsAllowedOnceInTrial()
        {
            // Entry 5 is the random pick: the list spins by itself, so Voice changes while the
            // test waits.
            fx.Open(5);
            Assert.Equal(mainmenu.RANDOMPICK, fx.Mode);
            int before = fx.Voice;
            fx.Wait(300);
            Assert.NotEqual(before, fx.Voice);
            fx.Key(GameCanvas.FIRE);
            Assert.True(fx.M<bool>("showCard"));
            // After FIRE the pick holds still, and its index equals its position in the sorted
            // list of all cocktails.
            int picked = fx.Voice;
            fx.Wait(300);
            Assert.Equal(picked, fx.Voice);
            Assert.Equal(picked, Array.IndexOf(Names(null), fx.Entries[picked]));

            // With the game always in trial, opening it a second time stays on the main menu and
            // shows the buy window.
            fx.Open(5);
            Assert.Equal(mainmenu.MAINMENUMODE, fx.Mode);
            Assert.True(fx.M<bool>("showBuyMeWindow"));
        }

        [Fact]
        public void IngredientSearchListsTheCocktailsHoldingAMarkedIngredient()
        {
            // Entry 6 is the ingredient search.
            fx.Open(6);
            Assert.Equal(mainmenu.QUERYMENUMODE, fx.Mode);
            string[] ingredients = fx.M<string[]>("ingredientsList");
            int gin = Array.IndexOf(ingredients, "Gin");
            while (fx.M<int>("selectionIdx") < gin) fx.Key(GameCanvas.DOWN);
            while (fx.M<int>("selectionIdx") > gin) fx.Key(GameCanvas.UP);
            bool[] marked = fx.M<bool[]>("ingredientsListSelected");
            // Clears every mark through the live array, so no ingredient stays marked from another
            // test; the test unmarks Gin at the end for the same reason.
            Array.Clear(marked, 0, marked.Length);
            fx.Key(GameCanvas.FIRE);
            Assert.True(marked[gin]);
            // GAME_A runs the search over the marked ingredients.
            fx.Key(GameCanvas.GAME_A);
            Assert.Equal(mainmenu.SEARCHMENUMODE, fx.Mode);
            // The result order is not checked, so the entries are sorted before comparing.
            Assert.Equal(new[] { "Dry Martini", "Long Island Iced Tea", "Negroni" }, fx.Entries.OrderBy(n => n));
            fx.Key(GameCanvas.FIRE);
            Assert.True(fx.M<bool>("showCard"));
            Assert.StartsWith("Stir the gin", fx.BoxText());
            marked[gin] = false;
        }

        [Fact]
        public void DrinkingGamesShowTheInstructionsThatScrollAndBCloses()
        {
            // Entry 7 lists the drinking games.
            fx.Open(7);
            Assert.Equal(mainmenu.GAMES, fx.Mode);
            Assert.Equal(new[] { "Circle of Death", "Fuzzy Duck", "Never Have I Ever" }, fx.Entries);
            fx.Key(GameCanvas.FIRE);
            Assert.StartsWith("Spread a deck of cards", fx.BoxText());
            textbox box = fx.M<textbox>("box");
            int pages = Priv.get<int>(box, "numpages");
            Assert.True(pages > 1);
            // One DOWN more than there are pages: scrolling stops at the last page, index pages -
            // 1.
            for (int i = 0; i < pages + 1; i++) fx.Key(GameCanvas.DOWN);
            Assert.Equal(pages - 1, Priv.get<int>(box, "curPage"));
            fx.Key(GameCanvas.UP);
            Assert.Equal(pages - 2, Priv.get<int>(box, "curPage"));
            fx.Key(GameCanvas.GAME_B);
            Assert.False(fx.M<bool>("showCard"));
        }

        [Fact]
        public void SlideshowAdvancesByItselfAndBEndsIt()
        {
            fx.Open(8);
            Assert.Equal(mainmenu.SLIDESHOW, fx.Mode);
            Assert.True(fx.M<bool>("showCard"));
            Assert.Equal(Names(null), fx.Entries);
            Assert.Equal(0, fx.Voice);
            // a slide lasts 8 seconds; the first tick may only turn the direction round
            for (int i = 0; i < 34 && fx.Voice == 0; i++) fx.Wait(500);
            // The slideshow has moved to the next cocktail by itself.
            Assert.Equal(1, fx.Voice);
            fx.Key(GameCanvas.GAME_B);
            Assert.Equal(mainmenu.MAINMENUMODE, fx.Mode);
        }

        [Fact]
        public void OptionsSwitchTheMeasureUnitOfTheCardAndTheSounds()
        {
            // Entry 9 opens the options.
            fx.Open(9);
            Assert.Equal(mainmenu.OPTIONMENUMODE, fx.Mode);
            // Option 1 switches the measure unit, here from EU to US/UK.
            fx.Key(GameCanvas.RIGHT);
            fx.Key(GameCanvas.FIRE);
            Assert.EndsWith("US/UK", fx.Entries[1]);
            // Option 2 switches sounds off; pressing it again turns them back on, so later tests
            // have sound.
            fx.Key(GameCanvas.RIGHT);
            fx.Key(GameCanvas.FIRE);
            Assert.Equal("Sounds OFF", fx.Entries[2]);
            Assert.False(gamesounds.SOUNDSTATE);
            fx.Key(GameCanvas.FIRE);
            Assert.True(gamesounds.SOUNDSTATE);

            fx.Open(1);
            fx.Key(GameCanvas.FIRE);
            fx.TextOnly(true);
            string card = fx.BoxText();
            fx.TextOnly(false);
            // The card now shows FLOZ instead of CL; the 3.0 CL measures show as FLOZ 1.0.
            Assert.StartsWith("FLOZ 1.0: Campari#TOP UP: Soda water#FLOZ 1.0: Sweet vermouth#", card);

            // Switches the unit back to EU, then leaves through option 0.
            fx.Open(9);
            fx.Key(GameCanvas.RIGHT);
            fx.Key(GameCanvas.FIRE);
            Assert.EndsWith("EU", fx.Entries[1]);
            fx.MoveTo(0);
            fx.Key(GameCanvas.FIRE);
            Assert.Equal(mainmenu.MAINMENUMODE, fx.Mode);
        }

        [Fact]
        public void CreditsShowAndBCloses()
        {
            // Entry 10 shows the credits.
            fx.Open(10);
            Assert.True(fx.M<bool>("showCredits"));
            Assert.NotNull(fx.M<Image>("credits"));
            fx.Key(GameCanvas.GAME_B);
            Assert.False(fx.M<bool>("showCredits"));
        }

        /// <summary>
        /// The file the sound output writes to: a WAV with a 44-byte header followed by 16-bit mono
        /// samples. The tests measure new sound by its growth in bytes.
        /// </summary>
        const string WAV = "/tmp/cocktailparadise.wav";

        // the peak and the pitch of what the sound device wrote since the offset (16-bit mono)
        static (int peak, double hertz) Heard(long offset)
        {
            byte[] all = File.ReadAllBytes(WAV);
            // In the standard WAV header, the sample rate sits at byte 24.
            int rate = BitConverter.ToInt32(all, 24);
            // Starts at the given offset, or at 0 if the file is now shorter than that offset.
            // Reading never starts inside the 44-byte header, and the start is rounded down to an
            // even byte so samples stay aligned; for example, offset 1001 reads from 1000.
            int from = (int)(Math.Max(offset <= all.Length ? offset : 0, 44) & ~1L);
            short[] s = new short[(all.Length - from) / 2];
            Buffer.BlockCopy(all, from, s, 0, s.Length * 2);
            int peak = 0, first = -1, last = -1, crossings = 0;
            for (int i = 0; i < s.Length; i++)
            {
                // Samples quieter than 2000 count as silence and take no part in the peak or the
                // crossings.
                if (Math.Abs((int)s[i]) < 2000) continue;
                peak = Math.Max(peak, Math.Abs((int)s[i]));
                if (first < 0) first = i;
                else if ((s[i] > 0) != (s[last] > 0)) crossings++;
                last = i;
            }
            // Two crossings make one period. For example, 130 crossings over 4410 samples at 44100
            // Hz give 65 * 44100 / 4410 = 650 Hz. The pitch is 0 when there are fewer than two
            // loud samples.
            return (peak, last > first ? crossings / 2.0 * rate / (last - first) : 0);
        }

        [Fact]
        public void MenuMovesPlayTheMenuCueWhileSoundsAreOnAndNothingWhenOff()
        {
            fx.ToMain();
            fx.Wait(1000);
            // Notes the file length now, so only sound written after the key press is measured.
            long at = new FileInfo(WAV).Length;
            fx.Key(GameCanvas.RIGHT);
            var (peak, hertz) = Heard(at);
            // The sound reaches the file late, so it is polled up to ten more times, 200 ms apart,
            // until a peak appears.
            for (int i = 0; i < 10 && peak == 0; i++, fx.Wait(200)) (peak, hertz) = Heard(at);
            Assert.True(peak > 5000, "peak " + peak);
            // The menu cue's pitch must lie between 600 and 720 Hz.
            Assert.InRange(hertz, 600, 720);

            // Turns the sounds off directly; the finally turns them back on even if an assertion
            // fails.
            gamesounds.managesounds(false, false);
            try
            {
                fx.Wait(1000);
                at = new FileInfo(WAV).Length;
                fx.Key(GameCanvas.LEFT);
                fx.Wait(800);
                Assert.Equal(0, Heard(at).peak);
            }
            finally { gamesounds.managesounds(true, true); }
        }

        /// <summary>
        /// Runs xdotool with the given arguments and waits for it, which sends real keyboard events
        /// to the focused window.
        /// </summary>
        static void Xdo(string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
                p.WaitForExit();
        }

        /// <summary>
        /// Holds the key for 120 ms, then pauses 300 ms, so the program sees each call as one
        /// separate press.
        /// </summary>
        static void Press(string key)
        {
            Xdo("keydown " + key);
            Thread.Sleep(120);
            Xdo("keyup " + key);
            Thread.Sleep(300);
        }

        [Fact]
        public void TheProgramStartedAsAUserStartsItQuitsFromTheMenuWithTheKeyboard()
        {
            // Starts the built program from the test output folder as a process of its own.
            var start = new ProcessStartInfo("dotnet", "CocktailParadise.dll") { WorkingDirectory = AppContext.BaseDirectory, UseShellExecute = false };
            // Selects OpenAL Soft's null driver, so the child process needs no sound device.
            start.Environment["ALSOFT_DRIVERS"] = "null";
            using (Process p = Process.Start(start))
            {
                try
                {
                    // Waits until the child's window exists, then focuses it so the keys reach it.
                    Xdo("search --sync --pid " + p.Id + " windowfocus --sync");
                    // Seven seconds cover the splash; Return then passes the title.
                    Thread.Sleep(7000);
                    Press("Return");
                    // Eleven presses of Right move from entry 0 to entry 11, Quit. Return selects
                    // it, and the program must then exit with code 0 within 15 seconds.
                    for (int i = 0; i < 11; i++) Press("Right");
                    Press("Return");
                    Assert.True(p.WaitForExit(15000));
                    Assert.Equal(0, p.ExitCode);
                }
                finally { if (!p.HasExited) p.Kill(); }
            }
        }
    }
}
