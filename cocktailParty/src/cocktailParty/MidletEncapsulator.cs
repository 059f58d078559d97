/*
 * Hosts the XNA game loop around the gamecanvas canvas. The constructor fixes the time step and
 * adds gamer services. Initialize builds the audio engine, sound bank and wave bank, then hands
 * the bank to Player. LoadContent fills the canvas's static font slots and registers named
 * textures with Image. Each Update refreshes a once-per-second frame count, trial and purchase
 * state and presence, handles the buy prompt, pumps the audio engine and then defers to the
 * canvas.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using javax.microedition.lcdui;
using COCKTAILPARTY;
using javax.microedition.media;
using javax.microedition.lcdui.game;

using Microsoft.Xna.Framework.Storage;
using System.Xml.Linq;


using System.Collections;
using java.lang;
using com.RP.gui;



using Microsoft.Xna.Framework.GamerServices;
namespace COCKTAILPARTY
{
    public class MidletEncapsulator : gamecanvas
    {
        #region vars

        /// <summary>
        /// GFX copies RES's value when the type is initialized, so assigning RES later does not
        /// change GFX.
        /// </summary>
        public static string RES = "";
        public static string GFX = RES;

        #endregion

        Graphics graphics;
        AudioEngine engine;
        SoundBank soundBank;
        WaveBank waveBank;
        SpriteFont myFont1;
        SpriteFont myFont2;
        SpriteFont myFont3;
        SpriteFont myFont4;
        SpriteFont myFont5;
        SpriteFont myFont6;
        ArrayList textures;
        /// <summary>
        /// fps is the rate implied by the last frame, intFPS is a copy of it taken about once per
        /// second, and deltaFPSTime is the seconds accumulated toward the next copy.
        /// </summary>
        float fps;
        int intFPS;
        float deltaFPSTime;

        /// <summary>
        /// The canvas constructor runs before this body and already starts the canvas thread.
        /// </summary>
        public MidletEncapsulator(): base(GFX, RES)
        {
            player = PlayerIndex.One;

            // With a fixed step, XNA reports ElapsedGameTime as the target interval, so fps in
            // Update follows that interval rather than measured frame time.
            IsFixedTimeStep = true;
            graphics = getGraphics();

            // The component must be registered for the Guide and SignedInGamers calls in Update to
            // work.
            Components.Add(new GamerServicesComponent(this));

            // The trial flag is set once here and refreshed every Update.
            gamecanvas.isTrial = Guide.IsTrialMode;
        }

        #region vars

        #endregion
        protected override void Initialize()
        {
            Window.Title = "Cocktail Paradise"; // The title of the XNA Game
            
            // base.Initialize, which in XNA also calls LoadContent, runs before the audio objects
            // below are created.
            base.Initialize();
            // Both banks are built on this engine, so it must exist first; Player then receives
            // the sound bank for playback.
            engine = new AudioEngine( @"Content\Audio\b4e.xgs" );
            soundBank = new SoundBank(engine, @"Content\Audio\Sound Bank.xsb");
            waveBank = new WaveBank(engine, @"Content\Audio\Wave Bank.xwb");

            Player.setPlayer(soundBank);
            
        }

        protected override void LoadContent()
        {            
            // Some slots share one asset, each wrapped in a separate font object: after-dinner and
            // popular text, long-drink and pre-dinner text, and long-drink and popular titles.
            FontAfterDinnerText = new font(Content.Load<SpriteFont>("fonts/FontAfterPopularTEXT"));
            FontAfterDinnerTitle = new font(Content.Load<SpriteFont>("fonts/FontAfterDinnerTITLE"));
            FontLongDrinkText = new font(Content.Load<SpriteFont>("fonts/FontLongPreTEXT"));
            FontLongDrinkTitle = new font(Content.Load<SpriteFont>("fonts/FontPopularLongTITLE"));
            FontPopularText = new font(Content.Load<SpriteFont>("fonts/FontAfterPopularTEXT"));
            FontPopularTitle = new font(Content.Load<SpriteFont>("fonts/FontPopularLongTITLE"));
            FontPreDinnerText = new font(Content.Load<SpriteFont>("fonts/FontLongPreTEXT"));
            FontPreDinnerTitle = new font(Content.Load<SpriteFont>("fonts/FontPreTITLE"));

            FontGameText = new font(Content.Load<SpriteFont>("fonts/FontGameText"));
            FontGameTitle = new font(Content.Load<SpriteFont>("fonts/FontGameTitle"));
            FontMenuTitle = new font(Content.Load<SpriteFont>("fonts/FontMenuTitle"));

            // These general fonts are aliases of the category fonts above, so they must be
            // assigned after them.
            smallFont = FontAfterDinnerText;
            mediumFont = FontPopularTitle;            
            controlsFont =  FontPopularText;

            // Each entry is a two-element array of lookup name and texture, handed to Image as its
            // content table.
            textures = new ArrayList();
            textures.Add(new object[] { "logo", Content.Load<Texture2D>("logo") });
            Image.setContents(textures);
            

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        protected override void Update(GameTime gameTime)
        {

            // Setup ...
            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Example: 1/60 s elapsed gives fps 60; deltaFPSTime grows by that each frame and,
            // once past 1.0, drops by one second and snapshots fps into intFPS.
            fps = 1.0f / deltaTime;
            deltaFPSTime += deltaTime;
            if (deltaFPSTime > 1.0f)
            {
                deltaFPSTime -= 1.0f;
                intFPS = (int)fps;
            }

            gamecanvas.isTrial = Guide.IsTrialMode;
            // canBuy is cleared first, so it stays false unless the player-one gamer is found
            // signed in to LIVE, not a guest, and allowed to purchase.
            canBuy = false;
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == gamecanvas.P1)
                {
                    if ((gamer.IsSignedInToLive) && (!gamer.IsGuest) && (gamer.Privileges.AllowPurchaseContent) )
                    {
                        canBuy = true;
                    }
                    else
                    {
                        canBuy = false;
                    }
                }

                // While the menu is shown, every signed-in gamer, not only player one, gets the
                // at-menu presence.
                if (menumode)
                {
                    gamer.Presence.PresenceMode = GamerPresenceMode.AtMenu;
                }
            }

             // On the buy screen, X confirms and B exits; the confirmation is consumed in the same
             // frame and opens the marketplace only when canBuy is true.
             if (showBuyMe)
             {
                 GamePadState pad = Microsoft.Xna.Framework.Input.GamePad.GetState(P1);

                 if (pad.IsButtonDown(Buttons.X))
                 {
                     showBuyMe = false;
                     okcompro = true;
                     
                 }

                 if (pad.IsButtonDown(Buttons.B))
                 {
                     this.Exit();
                 }


                 if (okcompro)
                 {
                     if (canBuy)
                     {
                         Guide.ShowMarketplace( gamecanvas.P1 );
                     }
                     okcompro = false;
                 }
             }

             // BuyMe is a one-shot request: it opens the marketplace when allowed and is cleared
             // either way.
             if (BuyMe)
             {
                 
                     if (canBuy)
                     {
                         Guide.ShowMarketplace(gamecanvas.P1);
                     }

                     BuyMe = false;

             }

            #region audio
                // The audio engine needs this call every frame for its sounds to progress.
                engine.Update();

            #endregion


            base.Update(gameTime);
        }        

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        protected override void OnExiting(object sender, ExitingEventArgs args)
        {
        }

        /// <summary>
        /// This is a callback for Guide.BeginShowMessageBox; EndShowMessageBox yields the chosen
        /// button's index, or null, which matches no case.
        /// </summary>
        void makeChoice(IAsyncResult result)
        {
            switch (Guide.EndShowMessageBox(result))
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;

            }
        }



    }
}
