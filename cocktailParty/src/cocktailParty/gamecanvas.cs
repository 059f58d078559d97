/*
 * Runs the canvas side of the game. The constructor sizes the screen, creates sounds, storage and
 * a seeded random source, and starts a thread on this object. paint drives each frame: it draws
 * the buy screen, the main menu (created lazily on its first frame) or the offset play area, then
 * calls userinput. userinput drains the key state gathered by keyPressed and keyReleased and
 * routes it to the menu, an open message box or the pad handling. Static fonts, offsets and
 * purchase flags are shared with the host class, which fills the fonts and sets or clears the
 * flags.
 */
using System;

using javax.microedition.lcdui;
using javax.microedition.lcdui.game;
using java.lang;
using Sasquatch.helpers;
using Sasquatch.helpers.effects;
using com.RP.gui;
using Microsoft.Xna.Framework;
using com.RP.custom.media;
using Sasquatch.fx;

using DateTime = System.DateTime;


namespace COCKTAILPARTY
{
    public class gamecanvas : GameCanvas
    {
        public SaveGameStorage storage;

        public static string errmsg = "";
        /// <summary>
        /// Upper clamp for the pad speed accumulators in userinput; the lower clamp is 1.
        /// </summary>
        private const int MAXPADSPEED = 16;
        private const int OVERBOUND = 40;

        private static string suffix = "";
        /// <summary>
        /// Message box style built by OR-ing the rounded, shadow and button-mode flags.
        /// </summary>
        int mbstyle = messagebox.MB_ROUNDED | messagebox.MB_BOXSHADOW | messagebox.MB_BUTTONMODE;
        public static string endlevelMessage = "";

        public static string errorText = "";
        public static int errorCode = -1;
        public static bool errorMode = false;


        public static int fFPS = 50;
        public static int FPS = fFPS;
        /// <summary>
        /// Computed once at type initialization: 1000 / 50 gives 20 ms, and changing FPS later does
        /// not update it.
        /// </summary>
        private static int loopDelay = 1000 / FPS;
        private static bool running = false;
        public static int loadbar = 0;

        private static string gfxpath = "";
        private static string res = "";
        private static bool paused = false;
        public bool enableBack = false;
        public static bool isTrial;
        bool ContinueGame = false;
        int lastLev = 0;
        bool showend = false;
        javax.microedition.lcdui.Image theEnd;
        bool loading = false;
        java.util.Random randNum;

     

        public static string newdebugval = "";
        private static System.IO.FileStream i = null;
        public static string usedmem = "";



        private static int width_screen;
        private static int height_screen;

        Thread gameThread = null;
        Graphics g;

        private long loopStartTime;
        private long loopEndTime;

        private long lastTime = 0;
        private long lastFPS = 0;
        private long contFPS = 0;
        private long curFPS = 0;
        private long theFPS = 0;
        private int accufps = 0;

        private static long kB = -1;


        /// <summary>
        /// Reference layout size; screenadjust centres it in the real screen through offsetX and
        /// offsetY.
        /// </summary>
        private static short screenW = 1280;
        private static short screenH = 720;
        private static short width_layer = 1080;
        private static short height_layer = 600;
        private int layXpos = 0;
        private int layYpos = 0;
        public static int offsetX = 0;
        public static int offsetY = 0;

        public static com.RP.gui.font smallFont;        
        public static com.RP.gui.font mediumFont; 
        public static com.RP.gui.font controlsFont;
        public static com.RP.gui.font FontAfterDinnerText; 
        public static com.RP.gui.font FontAfterDinnerTitle; 
        public static com.RP.gui.font FontLongDrinkText;    
        public static com.RP.gui.font FontLongDrinkTitle;   
        public static com.RP.gui.font FontPopularText;      
        public static com.RP.gui.font FontPopularTitle;     
        public static com.RP.gui.font FontPreDinnerText;    
        public static com.RP.gui.font FontPreDinnerTitle;   
        public static com.RP.gui.font FontBuyMe;   
        public static com.RP.gui.font FontGameText;   
        public static com.RP.gui.font FontGameTitle;   
        public static com.RP.gui.font FontMenuTitle;
        

        public static com.RP.custom.media.gamesounds gs;

        public bool menumode = false;

        private Image icone;

        /// <summary>
        /// Press timestamps in milliseconds for two key groups: slot 0 for game-action keys and
        /// slot 1 for all others, with -1 meaning no key of that group is timed.
        /// </summary>
        public long[] keyTiming = { -1, -1 };
        int keySensivity = 120;
        public int bloomSettingsIndex = 6;



        bool changedlg = false;
        static bool sametype = false;

        mainmenu menu;
        messagebox mb;
        
        /// <summary>
        /// keyStatus holds keys currently down, keyBuffer latches every press until readKeyB clears
        /// it, and kCode keeps the last raw key code for userinput.
        /// </summary>
        static int keyStatus;
        static int keyBuffer;
        static int keyTemp;
        static int kCode;
        int kk;

        int totalPoints = 0;
        int lives = 0;
        bool isGlued = false;

        public static byte TRUE = 1, FALSE = 0;

        /// <summary>
        /// BuyMe asks the host's Update to open the marketplace once; showBuyMe keeps the buy
        /// screen up in both paint and Update.
        /// </summary>
        public bool BuyMe = false;
        public bool showBuyMe = false;
        




        Sasquatch.helpers.SaveGame sg;

        bool mouse_dragging;
        int kRel;
        bool RUN;
        bool firsttimego;
        long FIREPRESSEDstart;
        int P1speedAccuDX;
        int P1speedAccuSX;
        int P2speedAccuDX;
        int P2speedAccuSX;
        bool p2joined;
        public bool canBuy;
        public bool okcompro;
        javax.microedition.lcdui.Image buyMe;
        bool updatedata;
        bubblezoom zoom;
        titles tfx;
        Sasquatch.fx.Particles animatedBack;
        Sprite xboxsymbols;
        javax.microedition.lcdui.Image levelend;
        bool firsttimerun;
        bool playingnewrecord;
        bool demomode;
        Sprite numbers;
        int lostBricks;
        int totalBricks;
        bool consensus;

        public static int valposX = 0;
        public static int valposY = 0;
        public static string valpo = "";
        public static int valpo_count = 0;




        byte byRelease = FALSE;

        public gamecanvas(string gpath, string rs)
            :
            base(false)
        {
            // Content lookups made by the host resolve relative to this folder.
            Content.RootDirectory = "Content";

            gfxpath = gpath;
            res = rs;
            // Offsets are set before anything is drawn; paint recomputes them every frame.
            screenadjust();
            running = true;
            paused = false;
            gs = new gamesounds("", this);
            storage = new SaveGameStorage();
            // Starting in menu mode makes the first paint create the main menu.
            menumode = true;

            font.FONT_PATH = gfxpath;

            randNum = new java.util.Random();
            // Seeded from the clock, so each run gets a different sequence.
            randNum.setSeed(java.lang.system.currentTimeMillis());
            #region FONTS

            #endregion
            changedlg = false;

            endlevelMessage = "";

            menu = null;
            mb = null;

            errorMode = false;
            enableBack = true;
            
            // The thread runs this object's run method, so it is started only after every field
            // above is set.
            gameThread = new Thread(this);
            gameThread.start();
            
        }
        #region Save Game Methods


        /// <summary>
        /// Builds a record with zeroed progress and stores it only if storage has been initialized;
        /// updatedata becomes true whether or not anything was written.
        /// </summary>
        private void saveData()
        {
            SaveGame sg = new SaveGame();

            sg.Name = "briks4ever";
            sg.somedata = "";
            sg.Date = DateTime.Now;
            sg.lastLevelPlayed = 0;
            sg.lastModePlayed = 0;
            sg.lastevelPointsGained = 0;
            
            if (storage.isInited())
            {
                storage.Save(sg);
            }
            updatedata = true;
        }

        /// <summary>
        /// Returns true and keeps the loaded record when Load succeeds. If Load throws, saveData
        /// writes a default record and false is returned, with updatedata ending false because the
        /// assignment after the catch overrides the true set inside saveData.
        /// </summary>
        public bool loadSavedGame()
        {
            sg = new SaveGame();
            try
            {
                sg = storage.Load(); 
                updatedata = true;
                return true;
            }
            catch (System.Exception e)
            {
                saveData();
            }
            updatedata = false;
            return false;
        }
        #endregion

        /// <summary>
        /// Centres the 1280x720 layout. A 1920x1080 screen gives offsetX (1920-1280)/2 = 320 and
        /// offsetY 180, while a smaller screen gives negative offsets.
        /// </summary>
        private void screenadjust()
        {
            width_screen = getWidth();
            height_screen = getHeight();
            offsetX = (width_screen - screenW) / 2;
            offsetY = (height_screen - screenH) / 2;
        }

        /// <summary>
        /// Pauses only while the game loop is running.
        /// </summary>
        public void hideNotify()
        {
            
            if (running) pause(true);

        }

        /// <summary>
        /// Replaces every cell equal to oldval with newval in place; with oldval 2 and newval 0, a
        /// row {2,1,2} becomes {0,1,0}.
        /// </summary>
        private void updateTileArray(byte oldval, byte newval, byte[,] array)
        {
            int sizeX = array.GetLength(0);
            int sizeY = array.GetLength(1);
            for (int iX = 0; iX < sizeX; iX++)
            {
                for (int iY = 0; iY < sizeY; iY++)
                {
                    if (array[iX, iY] == oldval)
                    {
                        array[iX, iY] = newval;
                    }
                }
            }
        }


        /// <summary>
        /// Returns every key pressed since the last call together with those still held, then
        /// clears the press buffer, so a key pressed and released between two reads is still
        /// reported once.
        /// </summary>
        public long readKeyB()
        {
            long r;

            r = keyBuffer;
            keyBuffer = 0;

            if (keyTiming[0] > 0)
            {
                long timepr = java.lang.system.currentTimeMillis() - keyTiming[0];
                long sens = keySensivity;
            }

            if (keyTiming[1] > 0)
            {
                long timepr = java.lang.system.currentTimeMillis() - keyTiming[1];
                long sens = keySensivity;
            }

            r |= keyStatus;

            return r;
        }
        #region Input Handling
        /// <summary>
        /// Records a press: getMyKey turns the code into a flag bit that is OR-ed into both the
        /// held state and the press buffer.
        /// </summary>
        protected override void keyPressed(int kC)
        {
            int keyValue;
            keyValue = getMyKey(kC);
            int tt = 0;

            // Directional, fire and game A/B keys use timing slot 0; every other key uses slot 1.
            if (kC == FIRE || kC == LEFT || kC == RIGHT ||
                kC == UP || kC == DOWN || kC == GAME_A || kC == GAME_B)
                tt = 0;
            else
                tt = 1;

            kCode = kC;

            // Only the first press of a group is timed, so holding or adding keys keeps the
            // original timestamp until release.
            if (keyTiming[tt] < 0)
                keyTiming[tt] = java.lang.system.currentTimeMillis();

            keyStatus |= keyValue;
            keyBuffer |= keyValue;
            if (kC == FIRE)
                mouse_dragging = true;

        }

        /// <summary>
        /// Releasing any key of a group resets that group's timestamp even if another key of the
        /// group is still held; the flag leaves keyStatus only, and keyBuffer keeps it until
        /// readKeyB.
        /// </summary>
        protected override void keyReleased(int kC)
        {
            int keyValue;
            keyValue = getMyKey(kC);
            if (kC == FIRE || kC == LEFT || kC == RIGHT ||
                kC == UP || kC == DOWN || kC == GAME_A || kC == GAME_B)
            {
                keyTiming[0] = -1;
            }
            else
            {
                keyTiming[1] = -1;
            }

            keyStatus &= ~keyValue;

            if (kC == FIRE)
                mouse_dragging = false;
            
        }


        /// <summary>
        /// Maps a raw key code to one flag bit. The game action's bit is kept only if it is among
        /// the listed fire and direction flags; otherwise the code is compared with both players'
        /// game A/B keys, and anything else yields 0. If getGameAction throws, action 0 is used, so
        /// bit 1 is tested against the mask.
        /// </summary>
        private int getMyKey(int kc)
        {
            int gameAction = 0;
            try
            {
                gameAction = getGameAction(kc);
            }
            catch (System.Exception) { }

            gameAction = (1 << gameAction) & (FIRE_PRESSED | LEFT_PRESSED | RIGHT_PRESSED | UP_PRESSED | DOWN_PRESSED | P2_FIRE_PRESSED | P2_LEFT_PRESSED | P2_RIGHT_PRESSED | P2_UP_PRESSED | P2_DOWN_PRESSED);
            if (gameAction != 0)
                return gameAction;

            if (kc == GAME_A)
                return GAME_A_PRESSED;
            if (kc == GAME_B)
                return GAME_B_PRESSED;
            if (kc == P2_GAME_A)
                return P2_GAME_A_PRESSED;
            if (kc == P2_GAME_B)
                return P2_GAME_B_PRESSED;

            return 0;
        }
        #endregion

        /// <summary>
        /// Runs once per painted frame; readKeyB is called before the running check, so the press
        /// buffer is drained even when the loop is stopped.
        /// </summary>
        private void userinput()
        {
            kB = readKeyB();
            if (!running) return;

            int keyaction = 0;
            long keyactionval = 0;
            // keyactionval is the bit of the last raw key's game action; for example, action 5
            // gives 1 << 5 = 32.
            if (kCode != 0)
            {
                keyaction = getGameAction(kCode);
                keyactionval = (1 << keyaction);
            }

            // The menu, or else an open message box, takes all input for the frame, and kCode is
            // cleared so the same key is not handed over again. In menu mode the menu must already
            // exist, which paint ensures by creating it before this call.
            if (menumode)
            {
                menu.userinput(kB, keyaction);
                kCode = 0;
                return;
            }
            else
            {
                if (mb != null)
                {

                    mb.userinput(keyaction);
                    kCode = 0;
                    return;

                }
            }
                // Pad 1
                bool isKeyRelease = (kB & keyactionval) == 0;
                bool isKeyAB = false;

                // Each frame lowers the accumulators by one and clamps them to 1..16: 20 becomes
                // 16, and 1 stays 1.
                P1speedAccuDX--;
                if (P1speedAccuDX > MAXPADSPEED) P1speedAccuDX = MAXPADSPEED;
                if (P1speedAccuDX < 1) P1speedAccuDX = 1;

                P1speedAccuSX--;
                if (P1speedAccuSX > MAXPADSPEED) P1speedAccuSX = MAXPADSPEED;
                if (P1speedAccuSX < 1) P1speedAccuSX = 1;




                if ((kB & GAME_B_PRESSED) > 0)
                {
                }
                if ((kB & GAME_A_PRESSED) > 0)
                {
                }

                // Left and right sticks are summed, so their combined X decides the horizontal
                // direction tested below.
                Vector2 direction = P1_LSTICK + P1_RSTICK;

                if ((kB & LEFT_PRESSED) > 0)
                {
                    if (direction.X < 0) isKeyAB = true;
                }
                else
                {
                }

                if ((kB & FIRE_PRESSED) > 0)
                {
                    if (P1_RT < 0) isKeyAB = true;
                }

                if ((kB & RIGHT_PRESSED) > 0)
                {
                    if (direction.X > 0) isKeyAB = true;
                }
                else
                {
                }




                if ((kB & UP_PRESSED) > 0)
                {
                }

                if ((kB & DOWN_PRESSED) > 0)
                {
                }


                if ((kB & P2_GAME_A_PRESSED) > 0) { }

                if ((kB & P2_GAME_B_PRESSED) > 0) { }


                if ((kB & P2_LEFT_PRESSED) > 0)
                {
                    if (P1_LT > 0) isKeyAB = true;
                }


                if ((kB & P2_FIRE_PRESSED) > 0) { if(P1_LT < 0) isKeyAB = true; }

                if ((kB & P2_RIGHT_PRESSED) > 0) { }

                if ((kB & P2_UP_PRESSED) > 0) { }

                if ((kB & P2_DOWN_PRESSED) > 0) { }


        }
        #region Quit
        /// <summary>
        /// In trial mode with purchase allowed, loads the buy image and raises showBuyMe, which
        /// paint and the host's Update react to instead of exiting. Otherwise it clears the loop
        /// flags and exits.
        /// </summary>
        public void quitGame()
        {
            if (isTrial && canBuy)
            {
                if (canBuy)
                {
                    buyMe = javax.microedition.lcdui.Image.createImage("buyMe");
                    showBuyMe = true;
                }

            }
            else
            {
                running = false;
                paused = false;
                menumode = false;
                errorMode = false;
                
                this.Exit();
            }
        }

        #endregion

        /// <summary>
        /// Returns to the intro menu, clearing key state first so a key held while leaving play is
        /// not read by the menu; it expects paint to have created the menu already.
        /// </summary>
        public void exitGame()
        {
            changedlg = false;
            endlevelMessage = "";
            resetKeybuff();
            menu.restart("intro", "");
            menumode = true;
            mb = null;
                
            errorMode = false;
        }

        #region Pause/Resume

        /// <summary>
        /// pause(true) opens the pause menu only from play, when not already paused and while
        /// running; pause(false) always leaves menu mode.
        /// </summary>
        public void pause(bool pause)
        {
            if (!menumode) {
                if (pause && !paused && running)
                {
                    menu.pausemenu();
                    menumode = true;
                }
            }
            
            if(!pause)
            {
                menumode = false;
            }
        }
        #endregion


        #region TableInterface

        #endregion
        private void tableInterface(Graphics g)
        {
            errorCode = 20004;

            int oldclipX = g.getClipX();
            int oldclipY = g.getClipY();
            int oldclipW = g.getClipWidth();
            int oldclipH = g.getClipHeight();

            g.setClip(oldclipX, oldclipY, oldclipW, oldclipH);


            g.setColor(0xffffffff);
        }

        void handleError(Graphics g)
        {
           
        }

        /// <summary>
        /// The buy screen overrides everything, then pause and error mode; only after those come
        /// the black clear and the menu or play frame.
        /// </summary>
        public override void paint(Graphics g)
        {  
            screenadjust();
            g.setAlpha(1.0f);

            if (showBuyMe)
            {
                // Anchor 20 is the MIDP top-left anchor, TOP 16 OR LEFT 4.
                g.drawImage(buyMe, 0, 0, 20);
                return;
            }
            
            if (paused) return;

            if (errorMode)
            {
                handleError(g);
                return;
            }

            if (!paused)
            {
                g.setColor(0);
                g.fillRect(0, 0, getWidth(), getHeight());

                if (menumode)
                {

                    errorCode = 20001;
                    // The menu is created on the first menu-mode frame and painted from the next
                    // frame on; userinput then hands it the input.
                    if (menu == null) menu = new mainmenu(this);
                    else
                    {
                        menu.paint(g, getWidth(), getHeight());
                    }

                    userinput();
                    return;
                }

                

                // Play content is drawn in layout coordinates shifted by the centring offsets.
                g.setClip(0, 0, width_screen, height_screen);
                g.translate(offsetX, offsetY);

                if (enableBack)
                {
                    this.animatedBack.paint(g);
                }
                
                userinput();
                // userinput may switch to menu mode, in which case the rest of the frame is
                // skipped.
                if (menumode) return;
                errorCode = 90002;
                // Removes the shift again for whatever draws next with this Graphics.
                g.translate(-offsetX, -offsetY);
            }
        }

        #region Thread

        
        public override void run()
        {
            
        }
        #endregion

        /// <summary>
        /// Clears held, latched and last-read key state and the last raw code, so no stale press
        /// survives a mode change.
        /// </summary>
        public static void resetKeybuff()
        {
            keyStatus = 0;
            keyTemp = 0;
            keyBuffer = 0;
            kB = 0;
            kCode = 0;
        }



    }
}
