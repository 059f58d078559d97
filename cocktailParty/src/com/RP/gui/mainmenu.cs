/*
 * Runs the screen of a recipe browser. init picks a mode, loads shared images and calls doQuery,
 * which reads db.xml and games.xml with LINQ to XML and fills the parallel theMenu and MENUICONS
 * arrays for that mode. paint is called once per frame. It first shows a timed logo and a
 * press-to-start title. After that it draws a curved carousel centred on voiceIdx, plus any open
 * recipe or game card, the ingredient picker, the credits or the buy notice, and a strip of button
 * hints. userinput turns action codes and key bits into mode changes, cursor moves and card
 * toggles. It ignores all input until paint ends the logo phase by setting startupTime to -1.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using javax.microedition.lcdui;
using javax.microedition.lcdui.game;
using System.Globalization;
using System.Xml.Linq;
using com.RP.gui;
using COCKTAILPARTY;
using com.RP.custom.media;

namespace com.RP.gui
{
    /// <summary>
    /// Most screen state lives in instance fields. A few static fields are shared by every
    /// instance: the unit choice, the option labels, the fonts, the screen size and the sound
    /// handle.
    /// </summary>
    public class mainmenu
    {
        public const int NULLMENU = -1;
        public const int MAINMENUMODE = 10;
        /// <summary>
        /// PREDINNER through GAMES (0 to 4) are also indexes into CARDS, so these five values must
        /// stay distinct and below 5. The other mode codes only need to differ from them and from
        /// each other.
        /// </summary>
        public const int PREDINNER = 0;
        public const int AFTERDINNER = 1;
        public const int LONGDRINKS = 2;
        public const int POPULARCOCKTAILS = 3;
        public const int OPTIONMENUMODE = 5;
        public const int RECIPEMENUMODE = 6;
        public const int QUERYMENUMODE = 7;
        public const int SEARCHMENUMODE = 8;
        public const int ALL = 9;
        public const int RANDOMPICK = 11;
        /// <summary>
        /// Besides being a mode code, 12 is used by init as the size of the main menu icon array,
        /// which matches the twelve mainMenu entries.
        /// </summary>
        public const int SLIDESHOW = 12;
        public const int GAMES = 4;

        public static font mediumFont = gamecanvas.mediumFont;
        public static font controlsFont = gamecanvas.controlsFont;
        public static font smallFont = gamecanvas.smallFont;

        public static font menuFont = gamecanvas.FontMenuTitle;

        /// <summary>
        /// Index into muSymb and mU. Only 0 and 1 are used. The options handler toggles it, and
        /// because it is static the choice survives new mainmenu instances.
        /// </summary>
        private static int mUselected = 0;
        /// <summary>
        /// Each row holds a symbol, a full name and a region. Only column 0 is printed,
        /// upper-cased, in front of the converted amounts on recipe cards.
        /// </summary>
        private static String[][] muSymb = 
        {
            new String[]{"cl","centiliter","EU"},
            new String[]{"floz","fluid ounce","US-UK"}
        };
        /// <summary>
        /// Factor applied to each parsed amount, row-matched with muSymb. For example, 4 is
        /// multiplied by 0.3381 to give 1.3524, which prints with one decimal as 1.4 when the
        /// second unit is chosen.
        /// </summary>
        private static float[] mU = {1.0f, 0.3381f };

        /// <summary>
        /// While this is non-null, paint draws only the box (after the backgrounds) and userinput
        /// drops every input. paint sets it back to null once the box's own paint returns true.
        /// </summary>
        private static messagebox message = null;

        private static int mbstyle = messagebox.MB_SCROLL;

        ///////////////MENUS CONTENT//////////////////

        private static String[] mainMenu = {
			"POPULAR",
            "PRE-DINNER",
			"AFTER-DINNER",
			"LONG DRINKS",
            "ALL",
            "RANDOM PICK",
            "SEARCH BY INGREDIENT",
            "DRINKING GAMES",
			"SLIDESHOW",
			"Options",
			"Credits",
			"Quit"
        };

        private static String[] pauseMenu = {
            "Resume",
			"Options",
			"Quit"
        };

		/// <summary>
		/// Items 1 and 2 are rewritten in place by init and by the FIRE handler to show the current
		/// unit and sound state. Because the array is static, every instance sees the rewritten
		/// text.
		/// </summary>
		private static string[] optionsMenu = {
			"Back",
			"Unit Measure: EU",
			"Sounds ON"
		};

		/// <summary>
		/// Prefix for the sound label that is rebuilt after each toggle.
		/// </summary>
		private static string tSound = "Sounds";

        private static String[] mainMenuhelptxt = {
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			""
        };

		private static String[] optionMenuhelptxt = {
			"Back to the main menu.",
			"Turn on/off the music and sounds",
			"Turn on/off the background"
        };	
	
		private static String[] theCredits = {
            "#^:^c:COCKTAIL PARADISE" +
            "#^:@2009 Jane Doe" +
            "#^:Ver. 1.0.2" +
            "###^:^c:Code ^c:and ^c:Arts: Jane Doe" +
            "#^:^a:jane.doe@mail.example" +
            "#^:^a:http://diary.example"
		};


		///////////////////////////////////////////////

        private int[] muovi = { 0,1,2,3,4,4,3,2,1,0 };
        private int muovipos = 0;

        /// <summary>
        /// Construction time in milliseconds. Any value other than -1 means the logo phase is still
        /// running: paint then shows the logo and userinput returns at once.
        /// </summary>
        private long startupTime = -1;
		/// <summary>
		/// Prefix for the logo image name. It is empty, so the logo loads from the plain name.
		/// </summary>
		private static string gfxPath = "";

        /// <summary>
        /// Set by newGame. While it is true, paint returns before drawing anything.
        /// </summary>
        private bool hide = false;
        /// <summary>
        /// Shared textbox for card text. Card navigation and search replace it with a new empty
        /// box, so the next card does not reuse the previous box's state.
        /// </summary>
        private textbox box = new textbox(
                        "", 0, 0, 2, 2, 3, 3,
                        smallFont
                        );

        private int DR = 10;
        /// <summary>
        /// Minimum number of milliseconds between automatic steps. init sets 50 for random pick and
        /// 8000 for the slideshow.
        /// </summary>
        private int clickRate = 50;
        /// <summary>
        /// Direction of the automatic back-and-forth walk through the items. It flips at the first
        /// and the last index.
        /// </summary>
        private bool forwardDir = true;

        /// <summary>
        /// The mode that was active before the current one. The options Back item re-enters it, so
        /// options opened from the main menu return there.
        /// </summary>
        private int comingfrom = -1;

        //mainmenu
        private static int width;
        /// <summary>
        /// The screen size is copied from paint's arguments every frame. printButtons reads width
        /// to keep the button strip inside the screen.
        /// </summary>
        private static int height;
        /// <summary>
        /// Carousel origin for the main and options menus. All other modes use cocktailsmenu_X/Y,
        /// which sits 40 px higher.
        /// </summary>
        private int mainmenu_X = 305;
        private int mainmenu_Y = 200;
        private int cocktailsmenu_X = 305;
        private int cocktailsmenu_Y = 160;

        /// <summary>
        /// Anchor of the title text. It is centred on menutitleX plus half the centre item's width.
        /// </summary>
        private int menutitleX = 305;
        private int menutitleY = 80;

        /// <summary>
        /// Baseline y of the selected item's name and of its side arrows in the submenus.
        /// </summary>
        private int nameTxtY = 600;

        /// <summary>
        /// Horizontal offset of the title banner in the submenus. init sets it to -250 and paint
        /// adds 10 per frame, so the banner slides fully in after 25 frames.
        /// </summary>
        private int menuslide = -250;

        //////////

        private String[] theMenu = null;
        /// <summary>
        /// Unique ingredient names in alphabetical order, built once by doQuery.
        /// ingredientsListSelected holds a parallel on/off flag for each name.
        /// </summary>
        private String[] ingredientsList;
        private bool[] ingredientsListSelected;
        /// <summary>
        /// Cursor row in the ingredient list. The up and down handlers keep it between 0 and the
        /// list length minus 1.
        /// </summary>
        private int selectionIdx;
        /// <summary>
        /// Number of rows visible at once in the ingredient window. It also decides when the scroll
        /// arrows appear.
        /// </summary>
        private int howmany = 15;

        /// <summary>
        /// Resting position of the ingredient window. paint adds the slide-in offset wXt to wX.
        /// </summary>
        private int wX = 780;
        private int wY = 150;

        /// <summary>
        /// Distance by which the window's background image sits up and to the left of the first
        /// list row.
        /// </summary>
        private int border = 60;

        private static String[] modehelptxt;
		
        private int menuIdx = 0;
		/// <summary>
		/// Item shown at the centre of the carousel. It picks the card, the label and the FIRE
		/// action. init resets it to 0.
		/// </summary>
		int voiceIdx = 0;
        /// <summary>
        /// Index of the main menu entry, remembered while that menu is shown. The submenus use it
        /// to title themselves with the entry that opened them.
        /// </summary>
        int lastIdx = 0;

        private Image bgImage;
        private Image bgImage2;
        private Image menubar;
        private Image getmoregames;
        private Image backcocktail;
        /// <summary>
        /// Icons parallel to theMenu: carousel item i draws MENUICONS[i]. Its length also bounds
        /// right-key moves and automatic steps.
        /// </summary>
        private Image[] MENUICONS = null;
        /// <summary>
        /// Card backgrounds indexed by the five category constants, loaded once per instance.
        /// </summary>
        private Image[] CARDS = null;
        private Image[] TEXTS = null;
        /// <summary>
        /// Sheet cut into four equal frames. printButtons and the start prompt choose a frame by
        /// button number.
        /// </summary>
        private Sprite xboxsymbols = null;
        /// <summary>
        /// arrows has two frames (left and right). arrows2 has four: two blinking frames for up and
        /// two for down.
        /// </summary>
        private Sprite arrows = null;
        private Sprite arrows2 = null;

        /// <summary>
        /// Current mode code. doQuery reads this field, so init must assign it before calling
        /// doQuery.
        /// </summary>
        private int menumode;

        /////////
        private static java.util.Random randNum;

        //////////
        public static gamesounds gs;
        /// <summary>
        /// Owning canvas, used for key polling, quitting and the purchase flags. Only the
        /// constructor that takes a canvas sets it.
        /// </summary>
        private gamecanvas canvas;

        /// <summary>
        /// Set after the first random pick. In trial mode, a second pick shows the buy notice
        /// instead.
        /// </summary>
        private bool oneTime;
        /// <summary>
        /// Records that the title theme has started, so the title screen starts it only once.
        /// </summary>
        private bool playtheme = false;

        //////////
        private Image ingredientsIMG;

        /// <summary>
        /// Debounce interval for the directional keys. A held key moves the cursor at most once
        /// every 170 ms.
        /// </summary>
        private int pressTime = 170;

        /// <summary>
        /// Stores the start time so the following paint calls show the logo, then enters the given
        /// mode. canvas is left unassigned by this constructor.
        /// </summary>
        public mainmenu(int menumode, int comingfrom)
        {
            startupTime = java.lang.system.currentTimeMillis();

            init(menumode, comingfrom);
        }

        /// <summary>
        /// Keeps the canvas, then starts in the main menu with -1 as the previous mode.
        /// </summary>
        public mainmenu(gamecanvas canvas)
        {
            startupTime = java.lang.system.currentTimeMillis();

            this.canvas = canvas;
            init(MAINMENUMODE, -1);
        }

        /// <summary>
        /// Both strings are ignored; the screen simply returns to the main menu.
        /// </summary>
        public void restart(String a, String b)
        {
            init(MAINMENUMODE, -1);
        }

        public void pausemenu()
        {
        }

        /// <summary>
        /// The recipe and game databases are parsed on first use and kept for the life of the
        /// instance.
        /// </summary>
        private XElement cocktail = null;
        private XElement game = null;
        private Random R;
        private int N;

        private Image splash;
        private Image title;
        private Image controls;

        /// <summary>
        /// Resets per-screen state and enters a mode. The order matters: menumode is stored before
        /// doQuery, which builds theMenu and MENUICONS for the recipe modes. The main and options
        /// branches below then overwrite both arrays with their fixed lists. Every image behind a
        /// null check loads only once per instance.
        /// </summary>
        private void init(int menumode, int comingfrom)
        {
            // Delta is the leftward shift of the button strip. Zeroing it lets printButtons fit
            // the strip again for the new labels.
            Delta = 0;
            // Cleared so that the first card of the new mode loads its own photo.
            photo = null;
            menuslide = -250;

            // Five slots, indexed directly by PREDINNER, AFTERDINNER, LONGDRINKS, POPULARCOCKTAILS
            // and GAMES.
            if (CARDS == null)
            {
                CARDS = new Image[5];
                CARDS[PREDINNER] = Image.createImage("recipes/PRE-DINNER/CARD");
                CARDS[AFTERDINNER] = Image.createImage("recipes/AFTER-DINNER/CARD");
                CARDS[LONGDRINKS] = Image.createImage("recipes/LONG-DRINK/CARD");
                CARDS[POPULARCOCKTAILS] = Image.createImage("recipes/POPULAR/CARD");
                CARDS[GAMES] = Image.createImage("recipes/GAMES/CARD");
            }

            if (ingredientsIMG == null)
            {
                ingredientsIMG = Image.createImage("ingredients");
            }

            splash = null;
            showControls = false;
            this.menumode = menumode;
            this.comingfrom = comingfrom;

            // doQuery runs before the icon loads below. For the main and options menus, the arrays
            // it builds are replaced straight afterwards.
            doQuery();
            //////GAMESOUND///////
            if (gamecanvas.gs != null)
            {
                gs = gamecanvas.gs;
            }

            // Icons follow the order of mainMenu, so icon i matches label i.
            if (menumode == MAINMENUMODE)
            {
                MENUICONS = new Image[SLIDESHOW];
                MENUICONS[0] = Image.createImage(@"icons/popular");
                MENUICONS[1] = Image.createImage(@"icons/predinner");
                MENUICONS[2] = Image.createImage(@"icons/after");
                MENUICONS[3] = Image.createImage(@"icons/long");
                MENUICONS[4] = Image.createImage(@"icons/all");
                MENUICONS[5] = Image.createImage(@"icons/random");
                MENUICONS[6] = Image.createImage(@"icons/search");
                MENUICONS[7] = Image.createImage(@"icons/games");
                MENUICONS[8] = Image.createImage(@"icons/slideshow");
                MENUICONS[9] = Image.createImage(@"icons/options");
                MENUICONS[10] = Image.createImage(@"icons/credits");
                MENUICONS[11] = Image.createImage(@"icons/quit");
            }
            else if (menumode == OPTIONMENUMODE)
            {
                // Three icons, in the order of the three optionsMenu labels.
                MENUICONS = new Image[3];
                MENUICONS[0] = Image.createImage(@"icons/back");
                MENUICONS[1] = Image.createImage(@"icons/measures");
                MENUICONS[2] = Image.createImage(@"icons/sound");
            }

            if (bgImage2 == null)
            {
                bgImage2 = Image.createImage(@"title1");
            }
            if (menubar == null)
            {
                menubar = Image.createImage("menubar");
            }

            if (xboxsymbols == null)
            {
                Image xbp = Image.createImage("xboxControllerSymbols");
                // The sheet holds four frames of equal width side by side.
                xboxsymbols = new Sprite(xbp, xbp.getWidth() / 4, xbp.getHeight());
            }

            if (backcocktail == null)
            {
                backcocktail = Image.createImage(@"icons/backcocktails");
            }

            if (arrows == null)
            {
                Image mex = Image.createImage("arrows");
                // Two side-by-side frames: frame 0 is drawn left of the item name and frame 1
                // right of it.
                arrows = new Sprite(mex, mex.getWidth() / 2, mex.getHeight());

                mex = Image.createImage("arrows2");
                // Four side-by-side frames, paired for the blinking up and down scroll arrows.
                arrows2 = new Sprite(mex, mex.getWidth() / 4, mex.getHeight());
            }


            muovipos = 0;

            switch (menumode)
            {
                case MAINMENUMODE:
                    {
                        showBuyMeWindow = false;
                        theMenu = mainMenu;

                        modehelptxt = mainMenuhelptxt;
                        // Returning to the main menu after the title screen restarts theme 1.
                        // Before the first key press, the title screen starts the theme instead.
                        if (firstKeyPressed)
                        {
                            gs.playTheme(1);
                            playtheme = true;
                        }
                    }

                    break;
                case OPTIONMENUMODE:
                    {
                        theMenu = optionsMenu;
                        modehelptxt = optionMenuhelptxt;
						
						// The labels are refreshed on entry, so they match mUselected and the
						// sound flags even after another instance has changed them.
						if (mUselected == 0)
						{
							optionsMenu[1] = "Meausure Unit: EU";
						}
						else 
						if (mUselected == 1)
						{
							optionsMenu[1] = "Meausure Unit: US/UK";
						}
						
						// The label reads ON only when both music and effects are enabled. Any
						// other combination reads OFF.
						if (gamesounds.MUSICSTATE && gamesounds.SOUNDSTATE)
						{
							optionsMenu[2] = "Sounds ON";
						}
						else
						{
							optionsMenu[2] = "Sounds OFF";
						}
						
                    }
                    break;
                case RANDOMPICK:
                    {
                        R = new Random();
                        R.Next(150);
                        // The highlighted item changes every 50 ms while the random pick cycles,
                        // until FIRE opens a card.
                        clickRate = 50;
                    }
                    break;
                case SLIDESHOW:
                    {
                        // The slideshow opens with a card already showing and moves to the next
                        // item every 8000 ms.
                        showCard = true;
                        clickRate = 8000;
                    }
                    break;
            }

            menuIdx = 0;

            voiceIdx = 0;

            // randNum is static, so only the first init of any instance creates it and seeds it
            // from the clock.
            if (randNum == null)
            {
                randNum = new java.util.Random();
                randNum.setSeed(java.lang.system.currentTimeMillis());
            }

            // Cleared so paint draws again after newGame has hidden the menu.
            hide = false;
        }

        /// <summary>
        /// Builds the item list for the current mode. The LINQ queries are lazy, so each Count()
        /// and foreach below re-runs them against the loaded XML. Category modes keep cocktails
        /// whose type text equals the category name. ALL, random pick and the slideshow keep every
        /// cocktail. The two ingredient modes keep cocktails that contain any selected ingredient.
        /// </summary>
        private void doQuery()
        {
            string TYPE = "";
            bool doQu = false;

            // Modes without a case here (main, options and games) leave TYPE empty. The type
            // filter below then keeps only cocktails whose type element is empty.
            switch (menumode)
            {
                case PREDINNER:
                    TYPE = "PRE-DINNER";
                    break;
                case AFTERDINNER:
                    TYPE = "AFTER-DINNER";
                    break;
                case LONGDRINKS:
                    TYPE = "LONG-DRINK";
                    break;
                case POPULARCOCKTAILS:
                    TYPE = "POPULAR";
                    break;
                case QUERYMENUMODE:
                    TYPE = "ALL";
                    doQu = true;
                    break;
                case SEARCHMENUMODE:
                    TYPE = "ALL";
                    doQu = true;
                    break;
                case ALL:
                    TYPE = "ALL";
                    doQu = false;
                    break;
                case RANDOMPICK:
                    TYPE = "ALL";
                    doQu = false;
                    break;
                case SLIDESHOW:
                    TYPE = "ALL";
                    doQu = false;
                    break;
            }

            if (cocktail == null)
            {
                cocktail = XElement.Load(@"db.xml");
            }
            if (game == null)
            {
                game = XElement.Load(@"games.xml");
            }

            // All games, sorted by name. Only the GAMES branch below reads them.
            var q = from f in game.Descendants("game")
                    orderby f.Element("name").Value
                    select new
                    {
                        Name = (string)f.Element("name"),
                        Description = (string)f.Element("description"),
                        Image = (string)f.Element("img")
                    };

            // Default result: every cocktail, sorted by name. It is replaced below when TYPE names
            // a category.
            var d = from f in cocktail.Descendants("cocktail")
                    orderby f.Element("name").Value
                    select new
                    {
                        Name = (string)f.Element("name"),
                        Description = (string)f.Element("description"),
                        Image = (string)f.Element("img"),
                        Type = (string)f.Element("type")
                    };
            if (TYPE != "ALL")
            {
                d = from f in cocktail.Descendants("cocktail")
                    where f.Element("type").Value == TYPE
                    orderby f.Element("name").Value
                    select new
                    {
                        Name = (string)f.Element("name"),
                        Description = (string)f.Element("description"),
                        Image = (string)f.Element("img"),
                        Type = (string)f.Element("type")
                    };
            }
            // Joins each cocktail with each of its ingredient elements and each ticked name,
            // keeping one row per match. A match on any one ticked name is enough, so ticking more
            // names widens the result.
            if (doQu)
            {
                List<String> selectedIngredients = new List<String>();
                for (int i = 0; i < ingredientsList.Length; i++)
                {
                    if (ingredientsListSelected[i])
                    {
						selectedIngredients.Add(ingredientsList[i]);
                    }
                }
                var p = from f in cocktail.Descendants("cocktail")
                        from c in f.Descendants("ingredient")
						from ii in selectedIngredients
						where ii == c.Value
                        select new
                        {
                            Name = (string)f.Element("name"),
                            Description = (string)f.Element("description"),
                            Image = (string)f.Element("img"),
                            Type = (string)f.Element("type")
                        };

                // Distinct compares the anonymous objects by all four property values. A cocktail
                // whose two ingredients are both ticked gives two joined rows but only one result.
                // These results follow document order, not name order. With nothing ticked the
                // result is empty, and paint then shows a not-found label.
                d = p.Distinct();

            }

            // Both arrays are sized to the match count. In the main and options modes they stay
            // unfilled here, and init replaces them afterwards.
            theMenu = new String[d.Count()];
            MENUICONS = new Image[d.Count()];
            int tt = 0;
            if ((menumode != MAINMENUMODE) && (menumode != GAMES))
            {
                foreach (var f in d)
                {
                    theMenu[tt] = f.Name;
                    // Each icon is tried first under icons/<type>/, then under recipes/<type>/,
                    // and finally as the generic no-image icon.
                    if (f.Image != "")
                    {
                        MENUICONS[tt] = Image.createImage("icons/" + f.Type + "/" + f.Image);
                    }
                    // The null checks move on to the next candidate whenever the previous
                    // createImage call gave null.
                    if (MENUICONS[tt] == null)
                    {
                        MENUICONS[tt] = Image.createImage(@"recipes/" + f.Type + "/" + f.Image);
                    }
                    if (MENUICONS[tt] == null)
                    {
                        MENUICONS[tt] = Image.createImage(@"icons/noimage");
                    }
                    tt++;
                }
            }
            else if (menumode == GAMES)
            {
                // The games mode resizes both arrays to the number of games and fills them from q.
                theMenu = new String[q.Count()];
                MENUICONS = new Image[q.Count()];
                foreach (var f in q)
                {
                    theMenu[tt] = f.Name;
                    if (f.Image != "")
                    {
                        MENUICONS[tt] = Image.createImage("icons/GAMES/" + f.Image);
                    }
                    if (MENUICONS[tt] == null)
                    {
                        MENUICONS[tt] = Image.createImage(@"icons/GAMES/dice");
                    }
                    tt++;
                }
            }

            // Collects every ingredient text from cocktails with a non-empty type, sorted
            // alphabetically. Duplicates remain until the Distinct call below.
            var y = from f in cocktail.Descendants("cocktail")
                    where f.Element("type").Value != ""
                    from c in f.Descendants("ingredient")
                    orderby c.Value
                    select new
                    {
                        Value = c.Value,
                        Name = c.Value
                    };

            // Built only on the first query. Later queries therefore keep the user's ticks aligned
            // with the same names.
            if (ingredientsList == null)
            {
                var x = from f in y
                        select new
                        {
                            Value = f.Value,
                            Name = f.Name
                        };
                // Value and Name hold the same text, so Distinct leaves one entry per ingredient,
                // still in alphabetical order.
                var z = x.Distinct();
                ingredientsList = new String[z.Count()];
                ingredientsListSelected = new bool[z.Count()];
                tt = 0;
                foreach (var f in z)
                {
                        ingredientsList[tt] = f.Name;
                        tt++;
                }
            }
        }

        /// <summary>
        /// First visible row of the ingredient window. paintSelectionWindow moves it by at most one
        /// row per frame to follow selectionIdx.
        /// </summary>
        private int ingredientListStart = 0;

        /// <summary>
        /// Rotation passed to every card and photo draw.
        /// </summary>
        private float rot;
        /// <summary>
        /// Card animation factor. Navigation sets it to 0.1, paint grows it to 1, and it scales
        /// both the size and the opacity of the card and photo.
        /// </summary>
        private float zoom;
        /// <summary>
        /// Cached photo for the card being shown. It is cleared on each move so the next card loads
        /// its own image.
        /// </summary>
        private Image photo;
        private Image credits;
        /// <summary>
        /// Toggled by GAME_A while a card is open. When set, all card text goes into one large box
        /// drawn on the games card background.
        /// </summary>
        private bool textOnly;
        /// <summary>
        /// Remaining slide-in distance of the ingredient window.
        /// </summary>
        private int wXt;

        /// <summary>
        /// Draws one frame in layers. The logo and title phases return early, and so does a modal
        /// message. Otherwise the order is: background, carousel, title and item name, ingredient
        /// window, buy notice, card, credits, button hints, controls. Later layers cover earlier
        /// ones.
        /// </summary>
        public void paint(Graphics g, int Width, int Height)
        {

            if (hide)
            {
                return;
            }
            // Re-enabled on every frame, so key polling is on whenever the menu is drawn.
            canvas.disableKeyPoll = false;
            width = Width;
            height = Height;
            // Outside trial mode, the buy notice is never shown.
            if (!gamecanvas.isTrial)
            {
                showBuyMeWindow = false;
            }
            g.setColor(0xFEFEFEFE);

            // Logo phase: every frame returns from inside this block until startupTime becomes -1.
            if (startupTime != -1)
            {
                if (splash == null)
                {
                    // A failed load leaves splash null, so the next frame retries. The phase
                    // cannot end until the logo loads.
                    try
                    {
                        splash = Image.createImage(gfxPath + "logo");
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // Shift binds more loosely than subtraction, so this computes (width - logo
                    // width) >> 1. With width 1280 and a 400 px logo, 880 >> 1 gives 440.
                    int logoX = width - splash.getWidth() >> 1;
                    int logoY = height - splash.getHeight() >> 1;

                    // The logo stays on screen for 3500 ms after construction.
                    if (java.lang.system.currentTimeMillis() - startupTime < 3500L)
                    {
                        g.setColor(0xFEFEFEFE);
                        g.fillRect(0, 0, width, height);
                        if (bgImage != null)
                        {
                            g.drawImage(bgImage, 0, 0, Graphics.LEFT | Graphics.TOP);
                        }
                        g.drawImage(splash, logoX, logoY, Graphics.LEFT | Graphics.TOP);
                        return;
                    }


                    // Loaded once the logo time is over. Setting startupTime to -1 here ends the
                    // phase and unblocks userinput.
                    title = Image.createImage("title");
                    bgImage = Image.createImage("menuback");
                    startupTime = -1L;
                }
                return;
            }
            splash = null;
            startupTime = -1L;
            if (bgImage != null)
            {
                g.drawImage(bgImage, 0, 0, Graphics.LEFT | Graphics.TOP);
            }

            // Title screen, shown until userinput sees the first FIRE. The theme is started only
            // once.
            if (!firstKeyPressed)
            {
                int logoX = width - title.getWidth() >> 1;

                g.drawImage(title, logoX, 200, Graphics.LEFT | Graphics.TOP);

                if (!playtheme)
                {
                    gs.playTheme(1);
                }
                playtheme = true;
                g.setColor(0xFFFFFF);

                string clicktostart = " TO START";
                // Makes the prompt blink: it is drawn only during the second half of each second.
                if ((java.lang.system.currentTimeMillis() % 1000L) > 500)
                {
                    xboxsymbols.setFrame(0);
                    // The button symbol sits directly left of the centred text, 20 px above the
                    // text line at four fifths of the screen height.
                    xboxsymbols.setPosition((width - smallFont.stringWidth(clicktostart)) / 2 - xboxsymbols.getWidth(),
                                                     (height / 5) * 4 - 20);
                    xboxsymbols.paint(g);
                    smallFont.drawstring(g, clicktostart, (int)((width - smallFont.stringWidth(clicktostart)) / 2), (int)((height / 5) * 4));
                }
                return;
            }
            if (bgImage2 != null)
            {
                // Centred horizontally at the bottom, with its lower 40 px falling below the
                // screen edge.
                g.drawImage(bgImage2, (width - bgImage2.getWidth()) / 2,
                                    height - bgImage2.getHeight()+40,
                                    Graphics.LEFT | Graphics.TOP);
            }

            // A modal message replaces the whole menu until its paint reports that it is finished.
            if (message != null)
            {
                bool cont = message.paint(g);
                if (cont)
                {
                    message = null;
                }
                return;
            }

            int xMenu = 0;
            int yMenu = 0;

            if ((menumode == MAINMENUMODE)
                || (menumode == OPTIONMENUMODE))
            {
                xMenu = mainmenu_X;
                yMenu = mainmenu_Y;
            }
            else
            {
                xMenu = cocktailsmenu_X;
                yMenu = cocktailsmenu_Y;
            }
            int g_X = 0;
            int g_Y = 0;

            // 18 carousel slots, each holding an x offset, a y offset, a scale, an alpha and the
            // item index it shows (-1 for none). Slot 9 (MIDDLE) is the centre; higher slots go
            // right and up, lower slots go left and up.
            int numberOfVoices = 18;
            float[,] PROSPEKTIV = new float[numberOfVoices, 5];


            ////////////////////////
            ///// INIT DELL'ARRAY

            int MIDDLE = numberOfVoices / 2;

            float howBigin = 1;
            int Rv = 800;
            int x = MIDDLE;
            int itemWidth = 30;
            // Base width used to space the slots and to centre the title and the arrows: the first
            // icon's width in the main menu, the frame image's width elsewhere.
            if (menumode == MAINMENUMODE)
            {
                itemWidth = MENUICONS[0].getWidth();
            }
            else
            {
                itemWidth = backcocktail.getWidth();
            }
            // The scale is the height of a circle of radius 800 at offset g_X, divided by 800. It
            // is 1 at the centre, and alpha is 255 times its square. With itemWidth 200, the next
            // slot lies at 200 / 5 * 3 = 120 px with scale sqrt(640000 - 14400) / 800 ≈ 0.989,
            // alpha about 249, and 15 px higher.
            for (int i = x; i < numberOfVoices; i++)
            {
                howBigin = (float)System.Math.Abs(System.Math.Sqrt(Rv * Rv - g_X * g_X) / Rv);

                byte howLightin = (byte)(255 * howBigin * howBigin);

                PROSPEKTIV[i, 0] = g_X;
                PROSPEKTIV[i, 1] = g_Y;
                PROSPEKTIV[i, 2] = howBigin;
                PROSPEKTIV[i, 3] = howLightin;
                PROSPEKTIV[i, 4] = -1;

                g_X = g_X + (int)(itemWidth * howBigin) / 5 * 3;
                g_Y = g_Y - 15;
            }
            // Second pass, starting again from the centre. It fills slots 8 down to 0 and leaves
            // slot 9 as the first pass set it. Left slots step by a quarter of the scaled width
            // and 5 px upward, with alpha 170 times the cube of the scale, so items before the
            // selection sit tighter and dimmer than items after it.
            g_X = 0;
            g_Y = 0;
            // round 1
            for (int i = MIDDLE; i >= 0; i--)
            {
                howBigin = (float)System.Math.Abs(System.Math.Sqrt(Rv * Rv - g_X * g_X) / Rv);

                byte howLightin = (byte)(170 * howBigin * howBigin * howBigin);
                if (MIDDLE != i)
                {
                    PROSPEKTIV[i, 0] = g_X;
                    PROSPEKTIV[i, 1] = g_Y;
                    PROSPEKTIV[i, 2] = howBigin;
                    PROSPEKTIV[i, 3] = howLightin;
                    PROSPEKTIV[i, 4] = -1;
                   
                }
                g_X = g_X - (int)(itemWidth * howBigin) / 4;
                g_Y = g_Y - 5;
            }
	
            /////////////////////////////////////
            // FINE INIT

            int voiceIdxstart = MIDDLE - voiceIdx;
            // Slot i receives item i - (MIDDLE - voiceIdx), so slot 9 always shows voiceIdx. With
            // voiceIdx 3, slots 6 to 17 get items 0 to 11 and slots 0 to 5 stay empty. With
            // voiceIdx 12, slot 0 gets item 3.
            int aux = 0;
            for (int i = voiceIdxstart; i < PROSPEKTIV.GetLength(0); i++)
            {
                if (i >= 0)
                {
                    PROSPEKTIV[i, 4] = (float)(aux);
                }
                aux++;
            }
            /// ora riordino in luce 
            while (true)
            {
                // Draws back to front. Each pass takes the occupied slot with the smallest scale
                // (hm starts at 10, above any scale), draws it and marks it empty. The full-size
                // centre item is therefore drawn last, on top, and the loop ends when no occupied
                // slot remains.
                Single hm = 10f;
                int prosp = -1;
                for (int i = 0; i < PROSPEKTIV.GetLength(0); i++)
                {
                    if ((PROSPEKTIV[i, 2] < hm)
                        && (PROSPEKTIV[i, 4] != -1))
                    {
                        hm = PROSPEKTIV[i, 2];
                        prosp = i;
                    }
                }
                if (prosp == -1)
                {
                    break;
                }
                if (PROSPEKTIV[prosp, 4] != -1)
                {
                    // Slots that point past the last item are skipped, but they are still marked
                    // empty below so the loop ends.
                    if (PROSPEKTIV[prosp, 4] < MENUICONS.Length)
                    {
                        if (MENUICONS[(int)PROSPEKTIV[prosp, 4]] != null)
                        {
                            if (menumode != MAINMENUMODE)
                            {
                                //OPTION
                                if (menumode != OPTIONMENUMODE)
                                {

                                    // Recipe and game lists draw a frame image behind each icon,
                                    // with the slot's scale and alpha.
                                    g.drawImage(backcocktail, (int)PROSPEKTIV[prosp, 0] + xMenu,
                                      (int)PROSPEKTIV[prosp, 1] + yMenu,
                                      Graphics.LEFT | Graphics.TOP,
                                      0, 0, Vector2.Zero,
                                      PROSPEKTIV[prosp, 2], (byte)PROSPEKTIV[prosp, 3]);
                                }
                            }
                            // These offsets centre the icon inside the frame image's size, so
                            // icons of different sizes line up.
                            int menu_icon_xoffset = (backcocktail.getWidth() - MENUICONS[(int)PROSPEKTIV[prosp, 4]].getWidth()) / 2;
                            int menu_icon_yoffset = (backcocktail.getHeight() - MENUICONS[(int)PROSPEKTIV[prosp, 4]].getHeight()) / 2;

                            g.drawImage(MENUICONS[(int)PROSPEKTIV[prosp, 4]],
                            (int)PROSPEKTIV[prosp, 0] + xMenu +
                            menu_icon_xoffset,
                            (int)PROSPEKTIV[prosp, 1] + yMenu +
                            menu_icon_yoffset,
                            Graphics.LEFT | Graphics.TOP,
                            0, 0, Vector2.Zero,
                            PROSPEKTIV[prosp, 2], (byte)PROSPEKTIV[prosp, 3]);
                        }
                    }
                }
                PROSPEKTIV[prosp, 4] = -1;
            }

            // Centres the label on the middle of the centre item.
            if (menumode == MAINMENUMODE)
            {
                menuFont.drawstring(g, mainMenu[voiceIdx], -menuFont.stringWidth(mainMenu[voiceIdx]) / 2
                                     + menutitleX + itemWidth / 2,
                                     menutitleY
                                     );
                // Remembers the highlighted entry so the submenu opened from it can reuse its
                // label.
                lastIdx = voiceIdx;
            }
            else
            {
                // Translucent red banner behind the submenu title, sliding in with menuslide.
                g.setColor(0x99FF0000);
                g.fillRect(menuslide, menutitleY - 5,
                            -menuFont.stringWidth(mainMenu[lastIdx]) / 2 + menutitleX + itemWidth / 2 + menuFont.stringWidth(mainMenu[lastIdx]) + 5,
                            menuFont.getHeight() + 10);
                g.setColor(0xFFFFFF);
                menuFont.drawstring(g, mainMenu[lastIdx], -menuFont.stringWidth(mainMenu[lastIdx]) / 2
                                        + menutitleX + itemWidth / 2 + menuslide,
                                        menutitleY
                                        );
                g.setColor(0xFFFFFF);
                // Adds 10 px per frame until the banner reaches its resting position at 0.
                if (menuslide < 0) menuslide = menuslide + 10;
                String voice = "";
                // An empty list makes the index throw. The catch shows a not-found label and
                // widens itemWidth to that text so the arrows frame it.
                try
                {
                    voice = theMenu[voiceIdx];
                } catch (Exception)
                {
                    voice = "NO RECIPE FOUND";
                    itemWidth = mediumFont.stringWidth(voice);
                }
                // Left and right arrows flank the item name, vertically centred on its text line.
                arrows.setFrame(0);
                arrows.setPosition(menutitleX - arrows.getWidth() / 3*2,
                    nameTxtY-arrows.getHeight() / 2 + mediumFont.getHeight() / 2);
                arrows.paint(g);
                arrows.setFrame(1);
                arrows.setPosition(menutitleX - arrows.getWidth() / 3 + itemWidth,
                    nameTxtY - arrows.getHeight() / 2 + mediumFont.getHeight() / 2);
                arrows.paint(g);
                mediumFont.drawstring(g, voice, -mediumFont.stringWidth(voice) / 2 + menutitleX + itemWidth / 2, nameTxtY);
            }

            // Slides the ingredient window in from the right by 8 px per frame. In other modes wXt
            // is reset to the image width, so the next visit slides in again.
            if (menumode == QUERYMENUMODE)
            {
                if (wXt > 0)
                {
                    wXt = wXt - 8;
                }
                paintSelectionWindow(g, wX + wXt, wY);
            }
            else
            {
                wXt = ingredientsIMG.Width;
            }
            if (showBuyMeWindow && gamecanvas.isTrial)
            {
                paintPleaseBuyWindow(g, 220, 210, 800, 300);
            }

            // A card is drawn only while showCard is set and voiceIdx points at a real item.
            if (showCard && theMenu != null && voiceIdx < theMenu.Length)
            {

                // In trial mode, only items 0 and 1 open as cards, except in the slideshow and
                // random pick. Choosing a later item swaps the card for the buy notice.
                if ((menumode != SLIDESHOW)
                    && (menumode != RANDOMPICK) 
                    && gamecanvas.isTrial && voiceIdx > 1)
                {
                    showBuyMeWindow = true;
                    showCard = false;
                }
                else
                if (menumode != GAMES)
                {
                    // Finds the shown cocktail by name. Description here comes from the
                    // instructions element, unlike doQuery, which reads the description element.
                    var q = from f in cocktail.Descendants("cocktail")
                            where f.Element("name").Value == theMenu[voiceIdx]
                            orderby f.Element("name").Value
                            select new
                            {
                                Name = (string)f.Element("name"),
                                Description = (string)f.Element("instructions"),
                                Image = (string)f.Element("img"),
                                Type = (string)f.Element("type"),
                                Glass = (string)f.Element("glass")
                            };

                    // Ingredient texts of the shown cocktail, sorted alphabetically, each with its
                    // qu attribute as the measure.
                    var o = from f in cocktail.Descendants("cocktail")
                            where f.Element("name").Value == theMenu[voiceIdx]
                            from c in f.Descendants("ingredient")
                            orderby c.Value
                            select new
                            {
                                Name = c.Value,
                                Measure = c.Attribute("qu")
                            };

                    // The default layout, using the after-dinner card, applies to any type that
                    // the switch below does not name.
                    int pcard = AFTERDINNER;
                    font f1 = gamecanvas.FontPreDinnerTitle;
                    font f2 = gamecanvas.FontPreDinnerText;
                    int X = 80;
                    int Y = 60;
                    int ntitleX = 0;
                    int ntitleY = 0;
                    int instructionX = 0;
                    int instructionY = 0;
                    int ingX = 0;
                    int ingY = 0;
                    int ingW = 0;
                    int instructionW = 0;
                    int instructionH = 0;
                    int glassW = 0;
                    int glassX = 0;
                    int photoX = 0;
                    int photoY = 0;
                    uint blkcol = 0xB2FCDCA8;
                    uint blkcol2 = 0x88FEFEFE;
                    ntitleX = 35;
                    ntitleY = 35;
                    photoX = 750;
                    photoY = 560;


                    ingX = 35;
                    ingY = 80;
                    ingW = 360;
                    glassX = 35;
                    glassW = 330;
                    
                    instructionX = 35;
                    instructionY = 60;
                    instructionW = 330;

                    // Pre-dinner and popular cards move the instructions to a right-hand column
                    // and the photo further left. The other cards widen their text boxes.
                    switch (q.First().Type)
                    {
                        case ("PRE-DINNER"):
                            pcard = PREDINNER;
                            blkcol = 0xDFFCDCA8;
                            instructionX = 660;
                            instructionY = 100;
                            photoX = 522;
                            f1 = gamecanvas.FontPreDinnerTitle;
                            f2 = gamecanvas.FontPreDinnerText;
                            break;
                        case ("AFTER-DINNER"):
                            pcard = AFTERDINNER;
                            blkcol = 0xD2485799;
                            glassW = 350;
                            instructionW = 475;
                            ingW = 460;
                            f1 = gamecanvas.FontAfterDinnerTitle;
                            f2 = gamecanvas.FontAfterDinnerText;
                            break;
                        case ("LONG-DRINK"):
                            pcard = LONGDRINKS;
                            blkcol = 0xDFFEFEFE;
                            ingW = 450;
                            glassW = 390;
                            instructionW = 520;
                            f1 = gamecanvas.FontLongDrinkTitle;
                            f2 = gamecanvas.FontPreDinnerText;
                            break;
                        case ("POPULAR"):
                            pcard = POPULARCOCKTAILS;
                            instructionX = 660;
                            instructionY = 100;
                            photoX = 522;
                            blkcol = 0xCF476A07;
                            f1 = gamecanvas.FontPopularTitle;
                            f2 = gamecanvas.FontPopularText;
                            break;
                    };
                    // The text-only view ignores the type and uses the games card, its fonts, a
                    // near-transparent text background and one large instruction box.
                    if (textOnly)
                    {
                        blkcol = 0x01FFFFFF;
                        f1 = gamecanvas.FontGameTitle;
                        f2 = gamecanvas.FontGameText;

                        ntitleX = 500;
                        ntitleY = 20;

                        photoX = 750;
                        photoY = 560;

                        instructionX = 80;
                        instructionY = 100;
                        instructionW = 890;
                        instructionH = 390;
                    }
                    // Clamped in case the step below overshot 1 on the previous frame.
                    if (zoom > 1) zoom = 1f;
                    if (textOnly)
                    {
                        pcard = GAMES;
                    }
                    // Adds half the card size to X and Y and passes the same half size as the
                    // origin, so the zoom happens around the card's centre. Opacity is 254 times
                    // zoom.
                    g.drawImage(CARDS[pcard], X + CARDS[pcard].Width / 2, Y + CARDS[pcard].Height / 2,
                                        Graphics.LEFT | Graphics.TOP, 0,
                                    (int)rot, new Vector2(CARDS[pcard].Width / 2, CARDS[pcard].Height / 2), zoom, (byte)(254 * zoom));

                    if (!textOnly)
                    {
                        // Loaded once per card from recipes/<type>/<img>. If that gives null, a
                        // generic no-image photo is used.
                        if (photo == null)
                        {
                            photo = Image.createImage("recipes/" + q.First().Type + "/" + q.First().Image);
                        }
                        if (photo == null)
                        {
                            photo = Image.createImage("recipes/noimage");
                        }
                        
                        g.drawImage(photo, X + photoX, +Y + photoY - photo.Height / 2,
                                            Graphics.LEFT | Graphics.TOP, 0,
                                        (int)rot, new Vector2(photo.Width / 2, photo.Height / 2), zoom, (byte)(254 * zoom));
                    }
                    // From 0.1, the step of 0.03 per frame takes about 30 frames to reach 1. The
                    // title and text appear only once zoom has been clamped to 1.
                    if (zoom < 1)
                    {
                        zoom = zoom + 0.03f;
                    }
                    else
                    {
                        zoom = 1;

                        if (!textOnly)
                        {
                            f1.drawstring(g, q.First().Name, X + ntitleX, Y + ntitleY);
                        }
                        else
                        {
                            f1.drawstring(g, q.First().Name, X + ntitleX-f1.stringWidth(q.First().Name)/2, Y + ntitleY);
                        }
                        String ings = "";

                        // Builds one '#'-terminated line per ingredient, converting numeric
                        // measures to the chosen unit.
                        foreach (var f in o)
                        {
                            float a =0;
                            bool fl = false;
                            string fs = f.Measure.Value;
                            try
                            {
                                a = Single.Parse(fs, NumberStyles.Float, CultureInfo.InvariantCulture);
                                fl = true;
                            }
                            catch (Exception)
                            {
                                // Amounts are parsed with the invariant culture. If that fails and
                                // the text contains a comma, it is retried with a point, so "1,5"
                                // is read as 1.5. Anything still unparsable is printed as written.
                                if (fs.Contains(","))
                                {
                                    fs = fs.Replace(",", ".");
                                    try
                                    {
                                        a = Single.Parse(fs, NumberStyles.Float, CultureInfo.InvariantCulture);
                                        fl = true;
                                    }
                                    catch (Exception)
                                    {
                                        fl = false;
                                    }
                                }
                                else fl = false;
                            }
                            if (fl)
                            {

                                // With the first unit, a measure of "4" for gin gives "CL 4.0:
                                // gin#". With the second unit it gives "FLOZ 1.4: gin#".
                                ings = ings + muSymb[mUselected][0].ToUpper()+" "
                                    +(a*mU[mUselected]).ToString("F1")+": "+f.Name + "#";
                            }
                            else
                            {
                                // Non-numeric measures keep their own text, upper-cased: "dash"
                                // gives "DASH: bitters#".
                                ings = ings + f.Measure.Value.ToUpper() + ": " + f.Name + "#";
                            }
                        }

                        if (!textOnly)
                        {
                            // The slideshow shows only the card, the photo and the name, with no
                            // text boxes.
                            if (menumode != SLIDESHOW)
                            {
                                int addY = 0;
                                box.setBoxColors(0xFEFEFEFE, 0xFEFEFEFE, blkcol, 0xFEFEFEFE, 0xFEFEFEFE, blkcol2);
                                box.setBox(ings, f2, X + ingX, Y + ingY, ingW, 0);
                                box.paint(g);

                                // The glass box is placed 10 px below the ingredient box. The box
                                // reports its height after setBox, so the next position depends on
                                // the wrapped text.
                                addY = ingY + box.getHeight() + 10;

                                box.setBox("GLASS: " + q.First().Glass, f2, X + glassX, Y + addY, glassW, 0);
                                box.paint(g);

                                // Pre-dinner and popular cards put the instructions at a fixed y
                                // in their right-hand column. All other cards stack them 10 px
                                // below the glass box.
                                switch (pcard)
                                {
                                    case PREDINNER:
                                    case POPULARCOCKTAILS: addY = instructionY; break;
                                    default: addY = addY + box.getHeight() + 10; break;
                                }

                                box.setBox(q.First().Description, f2, X + instructionX, Y + addY, instructionW, 0);
                                box.paint(g);
                            }
                        }
                        else
                        {
                            // Combines the ingredients, the glass and the instructions into one
                            // text for the single fixed-size box.
                            String inst = ings + "#glass: " + q.First().Glass + "##" + q.First().Description;
                            box.setBoxColors(0xFEFEFEFE, 0xFEFEFEFE, blkcol, 0xFEFEFEFE, 0xFEFEFEFE, 0xFEFEFEFE);
                            box.setBox(inst, f2, X + instructionX, Y + instructionY, instructionW, instructionH);
                            box.paint(g);
                        }
                    }
                }
                else// GAMES MENU
                {
                      // Game cards look the game up by name in games.xml. The description comes
                      // from its instructions element.
                      var q = from f in game.Descendants("game")
                            where f.Element("name").Value == theMenu[voiceIdx]
                            orderby f.Element("name").Value
                            select new
                            {
                                Name = (string)f.Element("name"),
                                Description = (string)f.Element("instructions"),
                                Image = (string)f.Element("img"),
                            };

                    int pcard = GAMES;
                    font f1 = gamecanvas.FontGameTitle;
                    font f2 = gamecanvas.FontGameText;
                    int X = 80;
                    int Y = 60;
                    int ntitleX = 0;
                    int ntitleY = 0;
                    int instructionX = 0;
                    int instructionY = 0;
                    int instructionW = 0;
                    int instructionH = 0;
                    int photoX = 0;
                    int photoY = 0;
                    uint blkcol = 0x01FFFFFF;
                    
                    if (zoom > 1) zoom = 1f;
                    
                    // The name is centred horizontally over the card.
                    ntitleX = CARDS[pcard].Width / 2;
                    ntitleY = 20;

                    photoX = 770;
                    photoY = 550;

                    instructionX = 80;
                    instructionY = 100;
                    instructionW = 890;
                    instructionH = 390;
                   
                    g.drawImage(CARDS[pcard], X + CARDS[pcard].Width / 2, Y + CARDS[pcard].Height / 2,
                                       Graphics.LEFT | Graphics.TOP, 0,
                                   (int)rot, new Vector2(CARDS[pcard].Width / 2, CARDS[pcard].Height / 2), zoom, (byte)(254 * zoom));

                    // The photo comes only from recipes/GAMES/. If that gives null, the card is
                    // drawn without a photo.
                    if (photo == null)
                    {
                           photo = Image.createImage("recipes/GAMES/" + q.First().Image);
                    }
                    
                    if (photo != null)
                    {
                        g.drawImage(photo, X + photoX, +Y + photoY - photo.Height / 2,
                                            Graphics.LEFT | Graphics.TOP, 0,
                                        (int)rot, new Vector2(photo.Width / 2, photo.Height / 2), zoom, (byte)(180 * zoom));
                    }
                    
                    if (zoom < 1)
                    {
                        zoom = zoom + 0.03f;
                    }
                    else
                    {
                        zoom = 1;
                        f1.drawstring(g, q.First().Name, X + ntitleX - f1.stringWidth(q.First().Name) / 2, Y + ntitleY);

                        box.setBoxColors(0xFEFEFEFE, 0xFEFEFEFE, blkcol, 0xFEFEFEFE, 0xFEFEFEFE, 0xFEFEFEFE);
                        box.setBox(q.First().Description, f2, X + instructionX, Y + instructionY, instructionW, instructionH);
                        box.paint(g);
                    }
                }
            }
            else
            {
                // Clears the card flag whenever there is no valid item to show.
                showCard = false;
            }

            // The credits image, overlaid with lines of text. Each line is centred across the
            // image width after the start is shifted 120 px right, and each sits a fixed gap below
            // the previous one.
            if (showCredits)
            {
                int xStart = 240, yStart = 100;

                if (credits == null)
                {
                    credits = Image.createImage("credits");
                }
 
                int W = credits.getWidth();
                g.drawImage(credits, xStart, yStart, Graphics.LEFT | Graphics.TOP);
                g.setColor(0xFF000000);
                xStart = xStart + 120;
                yStart = yStart + 40;

                string line = "Cocktail Paradise v. 1.1.0";
                smallFont.drawstring(g, line, xStart + (W - smallFont.stringWidth(line)) / 2, yStart);
                yStart = yStart + 60;
                line = "created by";
                smallFont.drawstring(g, line, xStart + (W - smallFont.stringWidth(line)) / 2, yStart);
                yStart = yStart + 40;
                line = "Jane Doe";
                smallFont.drawstring(g, line, xStart + (W - smallFont.stringWidth(line)) / 2, yStart);
                yStart = yStart + 30;
                line = "jane.doe@mail.example";
                smallFont.drawstring(g, line, xStart + (W - smallFont.stringWidth(line)) / 2, yStart);
                yStart = yStart + 70;
                line = "cocktails images sources";
                smallFont.drawstring(g, line, xStart + (W - smallFont.stringWidth(line)) / 2, yStart);
                yStart = yStart + 40;
                line = "http://www.istockphoto.com";
                smallFont.drawstring(g, line, xStart + (W - smallFont.stringWidth(line)) / 2, yStart);
                yStart = yStart + 30;
                line = "http://www.bigstockphoto.com";
                smallFont.drawstring(g, line, xStart + (W - smallFont.stringWidth(line)) / 2, yStart);
                g.setColor(0xFFFFFFFF);
            }

            // Only one set of hints is drawn, chosen in this priority order: ingredient picker,
            // bare main menu, game card, recipe card, credits, buy notice, search list, random
            // pick, and finally the default select/back pair.
            if (menumode == QUERYMENUMODE)
            {
                printButtons(g, new int[] {
                0,1,2
                }, new String[]{
                    "SELECT/CANCEL","BACK", "CONFIRM AND CLOSE"
                }, width - 100, height - 80
                );
            }
            else
                if (menumode == MAINMENUMODE && !showCredits && !showBuyMeWindow)
                {
                    printButtons(g, new int[] {
                0}, new String[]{
                    "SELECT"}, width - 100, height - 80
                    );
                }
                else
                    if (showCard && menumode == GAMES)
                    {
                        printButtons(g, new int[] {
                1}, new String[]{
                    "CLOSE INSTRUCTIONS"}, width - 100, height - 80
                        );
                    }
                    else
                        if (showCard)
                        {
                            if (menumode == SLIDESHOW)
                            {
                                printButtons(g, new int[] {
                1}, new String[]{
                    "CLOSE SLIDESHOW"}, width - 100, height - 80
                                );
                            }
                            else if (textOnly)
                            {
                                printButtons(g, new int[] {
                1,2}, new String[]{
                    "CLOSE RECIPE", "NORMAL VIEW"}, width - 100, height - 80
                                    );
                            }
                            else
                            {
                                printButtons(g, new int[] {
                1,2}, new String[]{
                    "CLOSE RECIPE", "TEXT ONLY"}, width - 100, height - 80
                                    );
                            }
                        }
                        else
                            if (showCredits)
                            {
                                printButtons(g, new int[] {
                1}, new String[]{
                    "CLOSE"}, width - 100, height - 80
                                );
                            }
                            else
                                if (showBuyMeWindow)
                                {
                                    // The buy button is offered only when the canvas reports that
                                    // buying is possible.
                                    if (canvas.canBuy)
                                    {
                                        printButtons(g, new int[] {
                1,2}, new String[]{
                    "CONTINUE", "BUY (200MP)"}, width - 100, height - 80
                                        );
                                    }
                                    else
                                    {
                                        printButtons(g, new int[] {
                1}, new String[]{
                    "CONTINUE"}, width - 100, height - 80
                                        );
                                    }
                                }
                                else if (menumode == SEARCHMENUMODE && !showCard)
                                {
                                    printButtons(g, new int[] {
                1}, new String[]{
                    "BACK"}, width - 100, height - 80
                                    );
                                }
                                else if (menumode == RANDOMPICK && !showCard)
                                {
                                    printButtons(g, new int[] {
                0,1}, new String[]{
                    "STOP","BACK"}, width - 100, height - 80
                                    );
                                }
                                else
                                {
                                    printButtons(g, new int[] {
                0,1}, new String[]{
                    "SELECT", "BACK"}, width - 100, height - 80
                                    );
                                }

            // Controls overlay, centred on the screen, with its heading 70 px below the overlay's
            // top.
            if (showControls)
            {
                if (controls == null)
                {
                    controls = Image.createImage("controls");
                }

                g.setColor(0xffffff);
                g.drawImage(controls, (width - controls.getWidth()) / 2,
                                    (height - controls.getHeight()) / 2,
                                    Graphics.LEFT | Graphics.TOP);

                controlsFont.drawstring(g, "CONTROLS", (width - controlsFont.stringWidth("CONTROLS")) / 2,
                    (height - controls.getHeight()) / 2 + 70);
            }

            // Restores a full-screen clip for whatever draws next.
            g.setClip(0, 0, width, height);
        }

        /// <summary>
        /// All three arguments are ignored; the call only hides the menu from paint.
        /// </summary>
        private void newGame(int mode, int lev, bool load)
        {
            hide = true;
        }

        private bool StorageInit_requested = false;
        private bool showCard = false;
        private bool showCredits = false;
        private bool showBuyMeWindow = false;


        /// <summary>
        /// Draws the ingredient picker with its top-left row at (X, Y). Ticked rows and the cursor
        /// row get coloured bars, and blinking arrows show when more rows exist above or below.
        /// </summary>
        private void paintSelectionWindow(Graphics g, int X, int Y)
        {
            g.drawImage(ingredientsIMG, X - border, Y - border, Graphics.LEFT | Graphics.TOP);

            // The up arrow appears once the cursor is at row 15 or later, and blinks by switching
            // frames every half second.
            if ((selectionIdx) >= howmany)
            {
                if ((java.lang.system.currentTimeMillis() % 1000L) < 500)
                {
                    arrows2.setFrame(0);
                }
                else
                {
                    arrows2.setFrame(1);
                }
                arrows2.setPosition(X + (ingredientsIMG.getWidth() / 2) - arrows2.getWidth() / 2 - border,
                                            Y - border);
                arrows2.paint(g);
            }
            // The down arrow appears while the cursor is more than 15 rows before the end of the
            // list.
            if (selectionIdx < ingredientsList.Length - howmany)
            {
                if ((java.lang.system.currentTimeMillis() % 1000L) < 500)
                {
                    arrows2.setFrame(2);
                }
                else
                {
                    arrows2.setFrame(3);
                }

                arrows2.setPosition(X + (ingredientsIMG.getWidth() / 2) - arrows2.getWidth() / 2 - border,
                                            Y + ingredientsIMG.getHeight() - arrows2.getHeight() - border);
                arrows2.paint(g);
            }

            int a = 0;

            // Moves the window by one row per frame toward the cursor. With 15 rows and a start of
            // 0, moving the cursor to 15 makes the start 1, so rows 1 to 15 are shown.
            if (selectionIdx >= (ingredientListStart + howmany))
            {
                ingredientListStart++;
            }
            if (selectionIdx < (ingredientListStart))
            {
                ingredientListStart--;
            }

            // Draws up to 15 rows and stops early at the end of the list.
            for (int i = ingredientListStart; i < (ingredientListStart + howmany); i++)
            {

                if (i >= ingredientsList.Length)
                {
                    return;
                }
                string s = ingredientsList[i];

                // A ticked row gets a translucent yellow bar. The cursor row gets a translucent
                // red bar drawn over it, so a ticked cursor row shows both.
                g.setColor(0x99FEFE00);
                if (ingredientsListSelected[i])
                {
                    g.fillRect(X, Y + a, 450, smallFont.getHeight());
                }
                g.setColor(0x99FE0000);
                if (i == selectionIdx)
                {
                    g.fillRect(X, Y + a, 450, smallFont.getHeight());
                }
                g.setColor(0xFFFFFFFF);
                smallFont.drawstring(g, s, X, Y + a);
                a = a + smallFont.getHeight();
                g.setColor(0xFFFFFFFF);

            }
        }
        /// <summary>
        /// Grey translucent panel with two centred lines, one font height above and below its
        /// vertical middle.
        /// </summary>
        private void paintPleaseBuyWindow(Graphics g, int X, int Y, int W, int H)
        {
            g.setColor(0x80555555);
            g.fillRect(X, Y, W, H);
            string s1 = "PLEASE BUY THE COMPLETE VERSION";
            g.setColor(0xFFFFFFFF);
            smallFont.drawstring(g, s1, X + (W - smallFont.stringWidth(s1)) / 2, Y + H / 2 - smallFont.getHeight());
            s1 = "TO SEE MORE COCKTAILS OR DRINKING GAMES";
            smallFont.drawstring(g, s1, X + (W - smallFont.stringWidth(s1)) / 2, Y + H / 2 + smallFont.getHeight());
            g.setColor(0xFFFFFFFF);
        }

        private int Delta = 0;
        /// <summary>
        /// Lays out each symbol, then 8 px, the label, and 30 px. For example, with width 1280 the
        /// strip starts at 1180; a 40 px symbol and an 80 px label end it at 1338, beyond 1230, so
        /// Delta drops by 4 per frame until it reaches -108 after 27 frames.
        /// </summary>
        private void printButtons(Graphics g, int[] butt, String[] txt, int X, int Y)
        {
                // butt and txt are parallel: butt[i] is the symbol frame drawn before the label
                // txt[i].
                for (int i = 0; i < butt.Length; i++)
                {
                    string s = txt[i];
                    xboxsymbols.setFrame(butt[i]);
                    xboxsymbols.setPosition(X + Delta, Y);
                    xboxsymbols.paint(g);
                    X = X + xboxsymbols.getWidth() + 8;
                    smallFont.drawstring(g, s, X + Delta,
                                            Y + (xboxsymbols.getHeight() - smallFont.getHeight()) / 2);

                    X = X + smallFont.stringWidth(s) + 30;
                }
                // Shifts the strip left a little on each frame until its end fits within 50 px of
                // the right edge. Once it fits, Delta stays where it is.
                if (X + Delta > (width - 50))
                {
                    Delta -= 4;
                }
        }

        private long leftPressedTime = 0;
        private long rightPressedTime = 0;
        private long upPressedTime = 0;
        private long downPressedTime = 0;
        private bool firstKeyPressed = false;
        private bool showControls;
        private int gamemode;

        /// <summary>
        /// Handles one input event. gac is the game action of a press, and code carries the
        /// held-key bits. Each block below can return early, and an init in one block changes
        /// menumode for the blocks after it in the same call.
        /// </summary>
        public void userinput(long code, int gac)
        {
            if (startupTime != -1)
            {
                return;
            }
            // On the title screen, only FIRE counts. It ends the title, plays effect 2, and is
            // consumed by that.
            if (!firstKeyPressed)
            {
                if (gac == GameCanvas.FIRE)
                {
                    firstKeyPressed = true;
                    gs.playSoundFX(2);
                }
                return;
            }
            if (message != null) return;

            int fix = 1;

            // Back closes any overlay. It returns to the main menu when a submenu has no card or
            // buy notice open, and always in random pick and the slideshow, passing the old mode
            // as comingfrom.
            if (gac == GameCanvas.GAME_B)
            {
                showCredits = false;
                showControls = false;
                Delta = 0;
                gs.playSoundFX(3);
                showCredits = false;
                if ( ((menumode != MAINMENUMODE)
                        && !showCard
                        && !showBuyMeWindow)
                        || 
                        ((menumode == RANDOMPICK || menumode == SLIDESHOW))
                        )
                {
                    init(MAINMENUMODE, menumode);
                }
                showBuyMeWindow = false;
                showCard = false;
            }
            // In the options menu, the second player's fire also selects. FIRE does nothing while
            // the credits or the buy notice are shown.
            if (gac == GameCanvas.FIRE || (gac == GameCanvas.P2_FIRE && menumode == OPTIONMENUMODE))
            {
                if (showCredits)
                {
                    return;
                }
                if (showBuyMeWindow)
                {
                    return;
                }
                gs.playSoundFX(1);
                switch (menumode)
                {
                    // Entries map to modes in mainMenu order, with entry 0 opening
                    // POPULARCOCKTAILS. Only one branch runs per press: each init resets voiceIdx
                    // to 0, and the zero check comes first, so all later checks fail. menumode is
                    // read before init changes it, so comingfrom becomes MAINMENUMODE.
                    case (MAINMENUMODE):
                        {
                            if (voiceIdx == PREDINNER)
                            {
                                init(POPULARCOCKTAILS, menumode);
                            }
                            if (voiceIdx == 1)
                            {
                                init(PREDINNER, menumode);
                            }
                            if (voiceIdx == 2)
                            {
                                init(AFTERDINNER, menumode);
                            }
                            if (voiceIdx == 3)
                            {
                                init(LONGDRINKS, menumode);
                            }
                            if (voiceIdx == 4)
                            {
                                init(ALL, menumode);
                            }
                            if (voiceIdx == 5)
                            {
                                // Trial mode allows one random pick per instance. After that, the
                                // buy notice is shown instead.
                                if (oneTime && gamecanvas.isTrial)
                                {
                                    showBuyMeWindow = true;
                                    return;
                                }
                                init(RANDOMPICK, menumode);
                                oneTime = true;
                            }
                            if (voiceIdx == 6)
                            {
                                init(QUERYMENUMODE, menumode);
                            }
                            if (voiceIdx == 7)
                            {
                                init(GAMES, menumode);
                            }
                            if (voiceIdx == 8)
                            {
                                init(SLIDESHOW, menumode);
                            }
                            if (voiceIdx == 9)
                            {
                                init(OPTIONMENUMODE, menumode);
                            }
                            if (voiceIdx == 10)
                            {
                                showCredits = true;
                            }
                            if (voiceIdx == 11)
                            {
                                canvas.quitGame();
                            }
                        }
                        break;
                    case (OPTIONMENUMODE):
                        {
                            // Back re-enters the mode that opened the options and clears
                            // comingfrom.
                            if (voiceIdx == 0)
                            {
                                init(comingfrom, -1);
                            }
                            // Cycles the unit between 0 and 1 and updates the label to match.
                            if (voiceIdx == 1)
                            {
                                mUselected = mUselected + 1;
                                if (mUselected > 1)
                                {
                                    mUselected = 0;
                                }
						
								if (mUselected == 0)
								{
									optionsMenu[1] = "Meausure Unit: EU";
								}
								else 
								if (mUselected == 1)
								{
									optionsMenu[1] = "Meausure Unit: US/UK";
								}
                            }
                            if (voiceIdx == 2)
                            {
                                // Inverts both the music and the effects flag. The label reads ON
                                // only when both end up enabled.
                                gamesounds.managesounds(!gamesounds.MUSICSTATE, !gamesounds.SOUNDSTATE);
                                if (gamesounds.MUSICSTATE && gamesounds.SOUNDSTATE)
                                {
                                    optionsMenu[2] = tSound+" ON";
                                } 
                                else
                                {
								   optionsMenu[2] = tSound+" OFF";
                                }
                            }
                        }
                        break;
                    case (QUERYMENUMODE):
                        {
                            // Toggles the cursor row, then queries again so the carousel behind
                            // the picker shows the new matches straight away.
                            ingredientsListSelected[selectionIdx] = !ingredientsListSelected[selectionIdx];
                            doQuery();
                        }
                        break;
                    case (SEARCHMENUMODE):
                        {
                            // Search results open a card with a fresh text box.
                            box = new textbox(
                                "", 0, 0, 2, 2, 3, 3,
                                smallFont
                                );
                            showCard = true;
                        }
                        break;
                    case (GAMES):
                        {
                            showCard = true;
                        }
                        break;
                    // Recipe modes open the card at zoom 0.1, so it grows in over the next frames.
                    case (PREDINNER):
                        {
                            showCard = true;
                            zoom = 0.1f;
                        }
                        break;
                    case (AFTERDINNER):
                        {
                            showCard = true;
                            zoom = 0.1f;
                        }
                        break;
                    case (LONGDRINKS):
                        {
                            showCard = true;
                            zoom = 0.1f;
                        }
                        break;
                    case (POPULARCOCKTAILS):
                        {
                            showCard = true;
                            zoom = 0.1f;
                        }
                        break;
                    case (ALL):
                        {
                            showCard = true;
                            zoom = 0.1f;
                        }
                        break;
                    // Opening the card also stops the cycling, because the automatic stepping
                    // below runs only while no card is shown.
                    case (RANDOMPICK):
                        {
                            showCard = true;
                            zoom = 0.1f;
                        }
                        break;
                }
            }


            if (gac == GameCanvas.GAME_A)
            {
                // In the ingredient picker, A closes the picker and lists the matching cocktails
                // in search mode. The ticks are kept, because the ingredient list is never
                // rebuilt.
                if (menumode == QUERYMENUMODE)
                {
                    init(SEARCHMENUMODE, menumode);
                    return;
                }
                // With a card open, A switches between the normal and the text-only view.
                if (showCard)
                {
                    if (textOnly)
                    {
                        textOnly = false;
                    }
                    else
                    {
                        textOnly = true;
                    }
                }
                // In trial mode, when no card is open (for example while the buy notice shows), A
                // sets the canvas's purchase request, provided buying is possible.
                if (!gamecanvas.isTrial)
                {
                    return;
                }
                if (showCard && !showBuyMeWindow)
                {
                    return;
                }
                if (canvas.canBuy)
                {
                    canvas.BuyMe = true;
                }
            }
	



            // Up and down move the picker cursor only in the ingredient picker, within 0 and the
            // last row.
            if (((code & GameCanvas.UP_PRESSED) != 0) && (menumode == QUERYMENUMODE))
            {
                // A press within 170 ms of the last accepted one returns from the whole method,
                // skipping every handler below.
                if ((java.lang.system.currentTimeMillis() > (upPressedTime + pressTime)))
                {
                    upPressedTime = java.lang.system.currentTimeMillis();
                }
                else return;

                if (menumode == QUERYMENUMODE)
                {
                    if (selectionIdx > 0)
                    {
                        gs.playSoundFX(0);
                        selectionIdx--;
                    }
                }
            } else if (((code & GameCanvas.DOWN_PRESSED) != 0) && (menumode == QUERYMENUMODE))
            {
                if ((java.lang.system.currentTimeMillis() > (downPressedTime + pressTime)))
                {
                    downPressedTime = java.lang.system.currentTimeMillis();
                }
                else return;
                if (menumode == QUERYMENUMODE)
                {
                    if (selectionIdx < (ingredientsListSelected.Length-1))
                    {
                        gs.playSoundFX(0);
                        selectionIdx++;
                    }
                }
            }

            // Right is ignored over the credits, the buy notice and in random pick. Otherwise it
            // is debounced like up and down and moves to the next item, also while a card is open.
            if (((code & GameCanvas.RIGHT_PRESSED) != 0))
            {
                if (showCredits)
                {
                    return;
                }
                if (showBuyMeWindow)
                {
                    return;
                }
                if (menumode == RANDOMPICK)
                {
                    return;
                }
                if (java.lang.system.currentTimeMillis() > (rightPressedTime + pressTime))
                {
                    rightPressedTime = java.lang.system.currentTimeMillis();

                }
                else return;
                // Allows moving up to index MENUICONS.Length - 1.
                if (voiceIdx < (MENUICONS.Length - fix))
                {
                    // Each move resets the text box, the photo cache and the zoom, so the new card
                    // loads its own content and animates in.
                    box = new textbox(
                                "", 0, 0, 2, 2, 3, 3,
                                smallFont
                                );
                    photo = null;
                    zoom = 0.1f;
                    voiceIdx++;
                    gs.playSoundFX(0);
                }
            }
            else
                if (((code & GameCanvas.LEFT_PRESSED) != 0))
                {
                    if (showCredits)
                    {
                        return;
                    }
                    if (showBuyMeWindow)
                    {
                        return;
                    }
                    if (menumode == RANDOMPICK)
                    {
                        return;
                    }

                    if ((java.lang.system.currentTimeMillis() > (leftPressedTime + pressTime)))
                    {
                        leftPressedTime = java.lang.system.currentTimeMillis();

                    }
                    else return;

                    if (voiceIdx > 0)
                    {
                        photo = null;
                        box = new textbox(
                                "", 0, 0, 2, 2, 3, 3,
                                smallFont
                                );
                        zoom = 0.1f;
                        voiceIdx--;
                        gs.playSoundFX(0);
                    }
                }

            // Game cards and the text-only view forward the game action to the text box, which has
            // a fixed height in both.
            if ((menumode == GAMES || textOnly))
            {
                if (box != null)
                {
                    box.userinput(gac);
                }
            }
            // Automatic stepping runs on each call in random pick while no card is open, and
            // always in the slideshow. It shares rightPressedTime with the right-key debounce, at
            // least clickRate ms apart.
            if (((menumode == RANDOMPICK && !showCard)) || (menumode == SLIDESHOW))
            {
                if ((java.lang.system.currentTimeMillis() > (rightPressedTime + clickRate)))
                {
                    rightPressedTime = java.lang.system.currentTimeMillis();
                }
                else return;

                // Walks back and forth between the first and last item. With four items the order
                // is 0, 1, 2, 3, then 2, 1, 0, then 1 again, with the direction flipping at each
                // end.
                if (forwardDir)
                {
                    if (voiceIdx < (MENUICONS.Length - fix))
                    {
                        voiceIdx++;
                        if (menumode == RANDOMPICK)
                        {
                            gs.playSoundFX(0);
                        }
                    }
                }
                if (!forwardDir)
                {
                    if (voiceIdx > 0)
                    {
                        voiceIdx--;
                        if (menumode == RANDOMPICK)
                        {
                            gs.playSoundFX(0);
                        }
                    }
                }

                if (forwardDir)
                {
                    if (voiceIdx == (MENUICONS.Length - fix))
                    {
                        forwardDir = false;
                    }
                }
                if (!forwardDir)
                {
                    if (voiceIdx == 0)
                    {
                        forwardDir = true;
                    }
                }

				                // Each step clears the photo and restarts the zoom, so a slideshow
				                // card reloads and grows in again.
				                photo = null;
								zoom = 0.1f;

            }
        }
    }
}
