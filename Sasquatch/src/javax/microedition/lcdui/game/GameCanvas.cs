/*
 * Runs a canvas-style game on an XNA Game. Each Draw calls repaint, which polls input, renders the
 * subclass's paint into an off-screen render target, and keeps that target as capturedTexture;
 * Draw then blits it to the screen at a fixed offset. Input is an int bitmask of game-action bits:
 * keyPoll turns gamepad status from XInputHelper into keyPressed/keyReleased calls, and
 * getKeyStates hands the mask to game code. Players one and two are each bound to the first pad
 * whose A button reports Pressed, and the binding flags are static. LoadContent must run before
 * repaint, because it creates the sprite batch and render targets that repaint uses.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Sasquatch.helpers;
using Sasquatch.fx;
using Sasquatch.helpers.input;
using java.lang;

namespace javax.microedition.lcdui.game
{
	public abstract class GameCanvas : Game, Runnable
	{
		/// <summary>
		/// Shared drawing wrapper. It is built in the constructor and gets its sprite batch and
		/// frame buffers in LoadContent.
		/// </summary>
		Graphics g;

		// Keys mirror
		public static int UP = 1;
		/// <summary>
		/// These action codes double as bit positions, because getGameAction returns the code
		/// unchanged: keyPressed(DOWN) sets bit 1 &lt;&lt; 2 = 4.
		/// </summary>
		public static int DOWN = 2;
		public static int LEFT = 3;
		public static int RIGHT = 4;
		public static int FIRE = 5;
		public static int GAME_A = 6;
		public static int GAME_B = 7;
		public static int GAME_C = 8;
		public static int GAME_D = 9;
		public static int STICK_LEFT = 10;
		public PlayerIndex player;

		/// <summary>
		/// Thumbstick axis times 255, truncated toward zero (0.5 gives 127). keyPoll compares these
		/// values against ±STICKSENS.
		/// </summary>
		public static int STICK_LEFT_V_value = 0;
		public static int STICK_LEFT_H_value = 0;
		public static int STICK_RIGHT_V_value = 0;
		public static int STICK_RIGHT_H_value = 0;

        public static int P2_STICK_LEFT_V_value = 0;
        public static int P2_STICK_LEFT_H_value = 0;

		// P2 Keys mirror
		public static int P2_UP = 16;
		/// <summary>
		/// Player two codes start at 16, so bits 16–25 sit in the same int mask as player one's
		/// bits 1–10 without overlapping.
		/// </summary>
		public static int P2_DOWN = 17;
		public static int P2_LEFT = 18;
		public static int P2_RIGHT = 19;
		public static int P2_FIRE = 20;
		public static int P2_GAME_A = 21;
		public static int P2_GAME_B = 22;
		public static int P2_GAME_C = 23;
		public static int P2_GAME_D = 24;
		public static int P2_STICK_LEFT = 25;

		// Common gameActions mirror (as fields needed because they are not final now)
		public static int UP_PRESSED = 1 << UP;
		/// <summary>
		/// Computed once during static initialisation, so if UP and the others are reassigned later
		/// these masks keep their old values. For example, test getKeyStates() &amp; DOWN_PRESSED,
		/// which is 4.
		/// </summary>
		public static int DOWN_PRESSED = 1 << DOWN;
		public static int LEFT_PRESSED = 1 << LEFT;
		public static int RIGHT_PRESSED = 1 << RIGHT;
		public static int FIRE_PRESSED = 1 << FIRE;
		public static int GAME_A_PRESSED = 1 << GAME_A;
		public static int GAME_B_PRESSED = 1 << GAME_B;
		public static int GAME_C_PRESSED = 1 << GAME_C;
		public static int GAME_D_PRESSED = 1 << GAME_D;
		public static int STICK_LEFT_PRESSED = 1 << STICK_LEFT;

		public static int P2_UP_PRESSED = 1 << P2_UP;
		public static int P2_DOWN_PRESSED = 1 << P2_DOWN;
		public static int P2_LEFT_PRESSED = 1 << P2_LEFT;
		public static int P2_RIGHT_PRESSED = 1 << P2_RIGHT;
		public static int P2_FIRE_PRESSED = 1 << P2_FIRE;
		public static int P2_GAME_A_PRESSED = 1 << P2_GAME_A;
		public static int P2_GAME_B_PRESSED = 1 << P2_GAME_B;
		public static int P2_GAME_C_PRESSED = 1 << P2_GAME_C;
		public static int P2_GAME_D_PRESSED = 1 << P2_GAME_D;
		public static int P2_STICK_LEFT_PRESSED = 1 << P2_STICK_LEFT;

		// Special keys mirror
		public static int KEY_NUM0 = -1;
		/// <summary>
		/// All number keys are -1, and nothing in this class maps a key to them.
		/// </summary>
		public static int KEY_NUM1 = -1;
		public static int KEY_NUM2 = -1;
		public static int KEY_NUM3 = -1;
		public static int KEY_NUM4 = -1;
		public static int KEY_NUM5 = -1;
		public static int KEY_NUM6 = -1;
		public static int KEY_NUM7 = -1;
		public static int KEY_NUM8 = -1;
		public static int KEY_NUM9 = -1;

        public SpriteBatch spriteBatch;
        public Microsoft.Xna.Framework.Graphics.Viewport defaultViewport;
		/// <summary>
		/// Aliases backTarget[0], set in LoadContent. repaint draws into it and then exposes it
		/// through capturedTexture.
		/// </summary>
		RenderTarget2D renderTarget;
		RenderTarget2D fxBuffer;
		RenderTarget2D[] backTarget;
		Texture2D capturedTexture;

		BloomComponent bloom;

		int bloomSettingsIndex;

		public bool isRepainting;
		public bool canRepaint;

		public float P1_ANGLE=0;
		public float P2_ANGLE=0;

		public Vector2 P1_LSTICK;
		public Vector2 P1_RSTICK;

		public Vector2 P2_LSTICK;
		public Vector2 P2_RSTICK;

		public float P1_LT;
		public float P1_RT;

		/// <summary>
		/// P1 is static and P2 is per instance. Both are set only by the pad search in keyPoll.
		/// </summary>
		public static PlayerIndex P1;
		public PlayerIndex P2;

		/// <summary>
		/// Once true, these are never cleared in this class, so a pad assignment lasts for the life
		/// of the process.
		/// </summary>
		static bool foundP1 = false;
		static bool foundP2 = false;

		public abstract void paint(Graphics g);

		public abstract void run();

		/// <summary>
		/// Forwards to the main constructor with false.
		/// </summary>
		protected GameCanvas() :
			this(false)
		{
			// Do nothing
		}

		/// <summary>
		/// Dead zone in scaled stick units. An axis must reach about 32/255 ≈ 0.125 before it
		/// counts as a direction.
		/// </summary>
		private int STICKSENS = 32;

		/// <summary>
		/// Uses a fixed time step of 1000 / FPS milliseconds with integer division. If FPS were 60,
		/// that gives 16 ms, which is about 62.5 frames per second rather than 60.
		/// </summary>
		protected GameCanvas(bool suppressKeyEvents)
		{

			this.IsFixedTimeStep = true;

			TimeSpan ts = TimeSpan.FromMilliseconds(1000 / GameConstants.FPS);
			this.TargetElapsedTime = ts;

			g = new Graphics(this);
		}

		protected Graphics getGraphics()
		{
			return g;
		}

		protected override void Initialize()
		{
			base.Initialize();
		}

		protected override void LoadContent()
		{
			// The sprite batch is created from the wrapper's device and shared back to it, so
			// paint and Draw use the same batch.
			this.spriteBatch = new SpriteBatch(g.GraphicsDevice);
			g.setSpriteBatch(this.spriteBatch);

            // Viewport is a struct, so these edits change only this copy. The device sees it only
            // when repaint assigns it, which limits drawing to the configured back-buffer size.
            this.defaultViewport = this.spriteBatch.GraphicsDevice.Viewport;
            this.defaultViewport.X = 0;
            this.defaultViewport.Y = 0;
            this.defaultViewport.Width = GameConstants.BackBufferW;
            this.defaultViewport.Height = GameConstants.BackBufferH;

            // The Color format set here is then used for every render target created below.
            PresentationParameters parameters = g.GraphicsDevice.PresentationParameters;
			parameters.BackBufferFormat = SurfaceFormat.Color;

			int surfaceX = parameters.BackBufferWidth;
			int surfaceY = parameters.BackBufferHeight;

			// Three targets the size of the device back buffer, with no mipmaps and no depth
			// buffer. Only slot 0 is drawn into here.
			this.backTarget = new RenderTarget2D[3];
			this.backTarget [0] = new RenderTarget2D (this.g.GraphicsDevice, surfaceX, surfaceY, false, parameters.BackBufferFormat, DepthFormat.None);
			this.backTarget [1] = new RenderTarget2D (this.g.GraphicsDevice, surfaceX, surfaceY, false, parameters.BackBufferFormat, DepthFormat.None);
			this.backTarget [2] = new RenderTarget2D (this.g.GraphicsDevice, surfaceX, surfaceY, false, parameters.BackBufferFormat, DepthFormat.None);

			this.renderTarget = this.backTarget[0];

			this.fxBuffer = new RenderTarget2D(this.g.GraphicsDevice, surfaceX, surfaceY, false, parameters.BackBufferFormat, DepthFormat.None);

			// The Graphics wrapper receives all the buffers. It gets the active target separately
			// from the array, even though that target is slot 0.
			this.g.setFrameBuffers (this.backTarget, this.fxBuffer, this.renderTarget);
		}

		protected override void UnloadContent()
		{
			// renderTarget is backTarget[0], so disposing it along with slots 1 and 2 releases
			// each back target exactly once.
			this.spriteBatch.Dispose();
			this.renderTarget.Dispose ();
			this.backTarget [1].Dispose ();
			this.backTarget [2].Dispose ();
			this.fxBuffer.Dispose ();
		}

		/// <summary>
		/// Width and height come from Graphics constants, not from the device back buffer.
		/// </summary>
		public int getWidth()
		{
			return Graphics.SCREENSIZEW;
		}

		public int getHeight()
		{
			return Graphics.SCREENSIZEH;
		}

		/// <summary>
		/// The frame time is reset on every call, so a change made elsewhere lasts only until the
		/// next repaint.
		/// </summary>
		public void repaint()
		{
			TimeSpan ts = TimeSpan.FromMilliseconds(1000 / GameConstants.FPS);
			this.TargetElapsedTime = ts;

			// Drawing code
			isRepainting=true;

			// When this returns early, capturedTexture keeps the previous frame and Draw shows it
			// again. isRepainting has already been set.
			if ((this.GraphicsDevice == null) || (this.g == null))
				return;

			// While the window is inactive, neither input nor the screen is updated.
			if (!this.IsActive)
				return;

			// Input is polled before paint so that paint sees this frame's key state. Polling only
			// happens on frames that get this far.
			keyPoll ();

            // Restores the full viewport in case the previous frame's paint changed it.
            this.GraphicsDevice.Viewport = this.defaultViewport;
			g.GraphicsDevice.SetRenderTarget( renderTarget );

			g.GraphicsDevice.Clear(Color.Black);

			spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
			paint(g);
			spriteBatch.End();

			// The target must be unbound before Draw can use it as a texture.
			g.GraphicsDevice.SetRenderTarget( (RenderTarget2D)null );

			capturedTexture = this.renderTarget;
		}

		public void flushGraphics()
		{
			// Do nothing
		}

		/// <summary>
		/// keyState holds the action bits currently down. keyReleaseState holds bits released since
		/// the last getKeyStates.
		/// </summary>
		int keyState;
		int keyReleaseState;

		/// <summary>
		/// Returns the mask, then drops any bits still marked released and resets the release
		/// flags. Example: FIRE pressed gives 32; on release keyState becomes 0 and keyReleaseState
		/// 32, so the next call returns 0 and resets the release mask to 0.
		/// </summary>
		public int getKeyStates()
		{
			int returnValue = keyState;

			keyState &= ~keyReleaseState;
			keyReleaseState = 0;

			return returnValue;
		}

		/// <summary>
		/// Action 0 is ignored. Pressing sets the bit and cancels any pending release of it. C#
		/// masks int shift counts to 5 bits, so codes must stay within 1–31 (33 would set bit 1).
		/// </summary>
		protected virtual void keyPressed(int keyCode)
		{
			int gameAction = getGameAction(keyCode);
			if (gameAction != 0)
			{
				int bitmask = 1 << gameAction;

				keyState |= bitmask;
				keyReleaseState &= ~bitmask;
			}
		}

		/// <summary>
		/// Clears the bit right away and records it as released until the next getKeyStates.
		/// </summary>
		protected virtual void keyReleased(int keyCode)
		{
			int gameAction = getGameAction(keyCode);
			if (gameAction != 0)
			{
				int bitmask = 1 << gameAction;
				
				keyReleaseState |= bitmask;
				keyState &= ~bitmask;
			}
		}

		/// <summary>
		/// Identity mapping, so key codes passed to keyPressed/keyReleased are used directly as
		/// action numbers.
		/// </summary>
		protected int getGameAction(int keyCode)
		{
			return keyCode; 
		}

		// keydetection

		public bool disableKeyPoll=false;

		/// <summary>
		/// Skipped entirely while disableKeyPoll is set, which leaves the key masks as they were.
		/// </summary>
		protected void keyPoll()
		{
			if (this.disableKeyPoll)
				return;

			// This local shadows the keyState field. It is only handed to XInputHelper.Update,
			// which refreshes the per-pad statuses read below.
			KeyboardState keyState = Keyboard.GetState();
			XInputHelper.Update(this, keyState);

			// Pads are checked in order One to Four. The first with A Pressed becomes P1 and sends
			// FIRE. The method returns on every frame of this branch, so no other input is
			// processed until P1 exists.
			if (!foundP1) {
				if (XInputHelper.GamePads[PlayerIndex.One].kbAstatus == XInputHelper.KeyStatus.Pressed) {
					P1 = PlayerIndex.One;
					keyPressed (GameCanvas.FIRE);
					foundP1 = true;
				} else if (XInputHelper.GamePads[PlayerIndex.Two].kbAstatus == XInputHelper.KeyStatus.Pressed) {
					P1 = PlayerIndex.Two;
					keyPressed (GameCanvas.FIRE);
					foundP1 = true;
				} else if (XInputHelper.GamePads[PlayerIndex.Three].kbAstatus == XInputHelper.KeyStatus.Pressed) {
					P1 = PlayerIndex.Three;
					keyPressed (GameCanvas.FIRE);
					foundP1 = true;
				} else if (XInputHelper.GamePads[PlayerIndex.Four].kbAstatus == XInputHelper.KeyStatus.Pressed) {
					P1 = PlayerIndex.Four;
					keyPressed (GameCanvas.FIRE);
					foundP1 = true;
				} 
				return;
			} else {
				// The player two search skips P1's pad. On the frame P2 is found, player one input
				// is still processed below.
				if (!foundP2) {
					if (P1 != PlayerIndex.One && XInputHelper.GamePads[PlayerIndex.One].kbAstatus == XInputHelper.KeyStatus.Pressed) {
						P2 = PlayerIndex.One;
						keyPressed (GameCanvas.P2_FIRE);
						foundP2 = true;
					} else if (P1 != PlayerIndex.Two && XInputHelper.GamePads[PlayerIndex.Two].kbAstatus == XInputHelper.KeyStatus.Pressed) {
						P2 = PlayerIndex.Two;
						keyPressed (GameCanvas.P2_FIRE);
						foundP2 = true;
					} else if (P1 != PlayerIndex.Three && XInputHelper.GamePads[PlayerIndex.Three].kbAstatus == XInputHelper.KeyStatus.Pressed) {
						P2 = PlayerIndex.Three;
						keyPressed (GameCanvas.P2_FIRE);
						foundP2 = true;
					} else if (P1 != PlayerIndex.Four && XInputHelper.GamePads[PlayerIndex.Four].kbAstatus == XInputHelper.KeyStatus.Pressed) {
						P2 = PlayerIndex.Four;
						keyPressed (GameCanvas.P2_FIRE);
						foundP2 = true;
					}

				}
			}

			// Until foundP1 is set this line is not reached, so P1 always names a chosen pad here.
			STICK_LEFT_V_value = (int)(XInputHelper.GamePads [P1].ThumbStickLeftY * 255);
			STICK_LEFT_H_value = (int)(XInputHelper.GamePads [P1].ThumbStickLeftX * 255);
			STICK_RIGHT_V_value = (int)(XInputHelper.GamePads [P1].ThumbStickRightY * 255);
			STICK_RIGHT_H_value = (int)(XInputHelper.GamePads [P1].ThumbStickRightX * 255);

			#region KEYPOLL PLAYER I

			// All presses are processed before all releases in this block. Several sources share
			// one action: D-pad left, the left trigger and the left stick all drive LEFT, and B
			// and Start both drive GAME_B. A Released from any one of them clears the shared bit.
			if (XInputHelper.GamePads[P1].kbAstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.FIRE);
			}

			if (XInputHelper.GamePads[P1].kbLeftstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.LEFT);
			}

			if (XInputHelper.GamePads[P1].kbRightstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.RIGHT);
			}

			if (XInputHelper.GamePads[P1].kbUpstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.UP);
			}

			if (XInputHelper.GamePads[P1].kbDownstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.DOWN);
			}

			if (XInputHelper.GamePads[P1].kbLeftShoulderstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.GAME_C);
			}

			if (XInputHelper.GamePads[P1].kbRightShoulderstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.GAME_D);
			}

			if (XInputHelper.GamePads[P1].kbBstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.GAME_B);
			}

			if (XInputHelper.GamePads[P1].kbStartstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.GAME_B);
			}

			if (XInputHelper.GamePads[P1].kbXstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.GAME_A);
			}

			if (XInputHelper.GamePads[P1].LeftTriggerstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.LEFT);
			}

			if (XInputHelper.GamePads[P1].RightTriggerstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.RIGHT);
			}

			// A stick needs a Pressed status and an axis beyond the dead zone. Positive vertical
			// means UP: for example, V = 40 sends UP and H = -40 sends LEFT.
			if ((XInputHelper.GamePads [P1].LeftStickStatus == XInputHelper.KeyStatus.Pressed) && (STICK_LEFT_H_value <= -STICKSENS)) {
				keyPressed(GameCanvas.LEFT);
			}

			if ((XInputHelper.GamePads [P1].LeftStickStatus == XInputHelper.KeyStatus.Pressed) && (STICK_LEFT_H_value >= STICKSENS)) {
				keyPressed(GameCanvas.RIGHT);
			}

			if ((XInputHelper.GamePads [P1].LeftStickStatus == XInputHelper.KeyStatus.Pressed) && (STICK_LEFT_V_value <= -STICKSENS)) {
				keyPressed(GameCanvas.DOWN);
			}

			if ((XInputHelper.GamePads [P1].LeftStickStatus == XInputHelper.KeyStatus.Pressed) && (STICK_LEFT_V_value >= STICKSENS)) {
				keyPressed(GameCanvas.UP);
			}

			if ((XInputHelper.GamePads [P1].RightStickStatus == XInputHelper.KeyStatus.Pressed) && (STICK_RIGHT_H_value <= -STICKSENS)) {
				keyPressed(GameCanvas.LEFT);
			}

			if ((XInputHelper.GamePads [P1].RightStickStatus == XInputHelper.KeyStatus.Pressed) && (STICK_RIGHT_H_value >= STICKSENS)) {
				keyPressed(GameCanvas.RIGHT);
			}

			if ((XInputHelper.GamePads [P1].RightStickStatus == XInputHelper.KeyStatus.Pressed) && (STICK_RIGHT_V_value <= -STICKSENS)) {
				keyPressed(GameCanvas.DOWN);
			}

			if ((XInputHelper.GamePads [P1].RightStickStatus == XInputHelper.KeyStatus.Pressed) && (STICK_RIGHT_V_value >= STICKSENS)) {
				keyPressed(GameCanvas.UP);
			}

			if (XInputHelper.GamePads[P1].kbAstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.FIRE);
			}

			if (XInputHelper.GamePads[P1].kbLeftstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.LEFT);
			}

			if (XInputHelper.GamePads[P1].LeftTriggerstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.LEFT);
			}

			if (XInputHelper.GamePads[P1].kbRightstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.RIGHT);
			}

			if (XInputHelper.GamePads[P1].RightTriggerstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.RIGHT);
			}

			if (XInputHelper.GamePads[P1].kbUpstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.UP);
			}

			if (XInputHelper.GamePads[P1].kbDownstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.DOWN);
			}

			// When a stick is released, all four direction bits are cleared, including any set by
			// the D-pad or triggers.
			if (XInputHelper.GamePads [P1].LeftStickStatus == XInputHelper.KeyStatus.Released) {
				keyReleased(GameCanvas.RIGHT);
				keyReleased(GameCanvas.DOWN);
				keyReleased(GameCanvas.UP);
				keyReleased(GameCanvas.LEFT);
			}

			if (XInputHelper.GamePads [P1].RightStickStatus == XInputHelper.KeyStatus.Released) {
				keyReleased(GameCanvas.RIGHT);
				keyReleased(GameCanvas.DOWN);
				keyReleased(GameCanvas.UP);
				keyReleased(GameCanvas.LEFT);
			}

			if (XInputHelper.GamePads[P1].kbLeftShoulderstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.GAME_C);
			}

			if (XInputHelper.GamePads[P1].kbRightShoulderstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.GAME_D);
			}

			if (XInputHelper.GamePads[P1].kbBstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.GAME_B);
			}

			if (XInputHelper.GamePads[P1].kbStartstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.GAME_B);
			}

			if (XInputHelper.GamePads[P1].kbXstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.GAME_A);
			}

            // The right-stick angle is treated as radians and stored in degrees. Stick vectors and
            // trigger amounts are copied through unchanged.
            P1_ANGLE = MathHelper.ToDegrees((float)XInputHelper.GamePads[P1].RIGHTANGLE);			
			P1_LSTICK = XInputHelper.GamePads[P1].LSTICK;
			P1_RSTICK = XInputHelper.GamePads[P1].RSTICK;
			P1_LT = XInputHelper.GamePads[P1].LeftTriggerPressed;
			P1_RT = XInputHelper.GamePads[P1].RightTriggerPressed;

			#endregion

			// Player two input is read only after a second pad has claimed P2.
			if (!foundP2)
				return;

			// Same scaling as player one: axis times 255, truncated toward zero.
			P2_STICK_LEFT_V_value = (int)(XInputHelper.GamePads [P2].ThumbStickLeftY * 255);
			P2_STICK_LEFT_H_value = (int)(XInputHelper.GamePads [P2].ThumbStickLeftX * 255);

			#region KEYPOLL PLAYER II

			// Player two uses player one's mapping on the P2_ codes, but shoulders and the right
			// stick produce no actions here.
			if (XInputHelper.GamePads[P2].kbAstatus == XInputHelper.KeyStatus.Pressed)
				keyPressed (GameCanvas.P2_FIRE);
			
			
			if (XInputHelper.GamePads[P2].kbLeftstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.P2_LEFT);
			}
			
			if (XInputHelper.GamePads[P2].kbRightstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.P2_RIGHT);
			}
			
			if (XInputHelper.GamePads[P2].kbUpstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.P2_UP);
			}
			
			if (XInputHelper.GamePads[P2].kbDownstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.P2_DOWN);
			}
			
			if (XInputHelper.GamePads[P2].kbBstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.P2_GAME_B);
			}
			
			if (XInputHelper.GamePads[P2].kbStartstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.P2_GAME_B);
			}
			
			if (XInputHelper.GamePads[P2].kbXstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.P2_GAME_A);
			}
			
			if (XInputHelper.GamePads[P2].LeftTriggerstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.P2_LEFT);
			}
			
			if (XInputHelper.GamePads[P2].RightTriggerstatus == XInputHelper.KeyStatus.Pressed) {
				keyPressed (GameCanvas.P2_RIGHT);
			}
			
			if ((XInputHelper.GamePads [P2].LeftStickStatus == XInputHelper.KeyStatus.Pressed) && (P2_STICK_LEFT_H_value <= -STICKSENS)) {
				keyPressed(GameCanvas.P2_LEFT);
			}
			
			if ((XInputHelper.GamePads [P2].LeftStickStatus == XInputHelper.KeyStatus.Pressed) && (P2_STICK_LEFT_H_value >= STICKSENS)) {
				keyPressed(GameCanvas.P2_RIGHT);
			}
			
			if ((XInputHelper.GamePads [P2].LeftStickStatus == XInputHelper.KeyStatus.Pressed) && (P2_STICK_LEFT_V_value <= -STICKSENS)) {
				keyPressed(GameCanvas.P2_DOWN);
			}
			
			if ((XInputHelper.GamePads [P2].LeftStickStatus == XInputHelper.KeyStatus.Pressed) && (P2_STICK_LEFT_V_value >= STICKSENS)) {
				keyPressed(GameCanvas.P2_UP);
			}
			
			if (XInputHelper.GamePads[P2].kbAstatus == XInputHelper.KeyStatus.Released)
				keyReleased (GameCanvas.P2_FIRE);
			if (XInputHelper.GamePads[P2].kbLeftstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.P2_LEFT);
			}
			if (XInputHelper.GamePads[P2].kbRightstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.P2_RIGHT);
			}
			if (XInputHelper.GamePads[P2].kbUpstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.P2_UP);
			}
			if (XInputHelper.GamePads[P2].kbDownstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.P2_DOWN);
			}
			if (XInputHelper.GamePads[P2].kbBstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.P2_GAME_B);
			}
			if (XInputHelper.GamePads[P2].kbStartstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.P2_GAME_B);
			}
			
			if (XInputHelper.GamePads[P2].kbXstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.P2_GAME_A);
			}
			
			if (XInputHelper.GamePads[P2].LeftTriggerstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.P2_LEFT);
			}
			
			if (XInputHelper.GamePads[P2].RightTriggerstatus == XInputHelper.KeyStatus.Released) {
				keyReleased (GameCanvas.P2_RIGHT);
			}

			// A left-stick release clears all four P2 direction bits, whatever source set them.
			if (XInputHelper.GamePads [P2].LeftStickStatus == XInputHelper.KeyStatus.Released) {
				keyReleased(GameCanvas.P2_RIGHT);
				keyReleased(GameCanvas.P2_DOWN);
				keyReleased(GameCanvas.P2_UP);
				keyReleased(GameCanvas.P2_LEFT);
			}

            // Converted the same way as P1_ANGLE. Player two has no trigger values copied.
            P2_ANGLE = MathHelper.ToDegrees((float)XInputHelper.GamePads[P2].RIGHTANGLE);
			P2_LSTICK = XInputHelper.GamePads[P2].LSTICK;
			P2_RSTICK = XInputHelper.GamePads[P2].RSTICK;

			#endregion
		}

		/// <summary>
		/// Counts connected pads among the four indices and returns true when at least two are
		/// connected.
		/// </summary>
		public bool isPADconnected(int player)
		{
			int padnumber = 0;
			
			if ((XInputHelper.GamePads [PlayerIndex.One].state.IsConnected))
				padnumber++;
			if ((XInputHelper.GamePads [PlayerIndex.Two].state.IsConnected))
				padnumber++;
			if ((XInputHelper.GamePads [PlayerIndex.Three].state.IsConnected))
				padnumber++;
			if ((XInputHelper.GamePads [PlayerIndex.Four].state.IsConnected))
				padnumber++;
			
			if (padnumber >= 2)
				return true;
			else
				return false;
		}



		/// <summary>
		/// Last coordinates given to pointerDragged. Both start at 0 and are returned unchanged by
		/// the getters.
		/// </summary>
		int pointerX;
		int pointerY;

		protected void pointerDragged(int x, int y)
		{
			pointerX = x;
			pointerY = y;
		}

		public int getPointerX()
		{
			return pointerX;
		}

		public int getPointerY()
		{
			return pointerY;
		}

        protected override void Update(GameTime gameTime)
		{
				base.Update(gameTime);
		}

		/// <summary>
		/// Renders the game frame first, then draws the captured target to the cleared back buffer
		/// at the GameConstants offset with identity scale.
		/// </summary>
		protected override void Draw(GameTime gameTime)
		{
			this.repaint ();

			Matrix matrix = Matrix.CreateScale(1f);

			Vector2 point = Vector2.Zero;
			point.X = GameConstants.SCREENOFFSETX;
			point.Y = GameConstants.SCREENOFFSETY;

				base.GraphicsDevice.Clear (Color.Black);

				this.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null, null, matrix);

				// capturedTexture stays null until the first complete repaint, so early frames
				// show only black.
				if (capturedTexture != null)
					spriteBatch.Draw (capturedTexture, point, Color.White);

				spriteBatch.End();

				// Lets the base Game draw any registered components after the canvas image.
				base.Draw(gameTime);
		}

		/// <summary>
		/// Opens the named file read-only under the title's Content folder. File.Open throws if the
		/// file is missing, and the caller owns the returned stream and must dispose it.
		/// </summary>
		protected FileStream getResourceAsStream(string filename)
		{
			string fileLocation;

			fileLocation = Path.Combine(StorageContainer.TitleLocation, "Content", filename);
			return File.Open(fileLocation, FileMode.Open, FileAccess.Read);
		}
	}
}
