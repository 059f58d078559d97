/*
 * Reads one gamepad each frame and turns its buttons, triggers and sticks into edge statuses,
 * alongside the raw analog values. Update must be called once a frame. It samples the pad, works
 * out every status by comparing this frame with the previous one, and then saves the current pad
 * and keyboard as the previous ones. Buttons go through status, which also counts the mapped
 * keyboard key when a keymap exists. Every status comes from edge, and triggers and sticks count
 * as held only past a threshold.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Sasquatch.helpers.input
{
	/// <summary>
	/// One pad; the keyboard stands in for the pad of player one.
	/// A status is Pressed in the frame its button goes down and Released in the frame it goes up.
	/// </summary>
	public class GamePadHelper
	{
		/// <summary>
		/// Triggers report 0 to 1, so a trigger counts as held above half travel.
		/// </summary>
		const float TRIGGERSENS = 0.5f;
		/// <summary>
		/// A stick counts as held when its deflection is longer than this; for example (0.1, 0.1)
		/// has length about 0.141, so it counts.
		/// </summary>
		const float STICKSENS = 0.125f;

		PlayerIndex index;
		/// <summary>
		/// Set only for player one; on other pads it stays null, so status reads the pad alone.
		/// </summary>
		Keymap keymap;
		/// <summary>
		/// Hold the previous frame's readings and start as defaults with nothing down, so a button
		/// already held in the first frame reports Pressed.
		/// </summary>
		GamePadState oldState;
		KeyboardState oldKeys;

		public GamePadState state;

		public XInputHelper.KeyStatus kbAstatus, kbBstatus, kbXstatus, kbStartstatus;
		public XInputHelper.KeyStatus kbLeftstatus, kbRightstatus, kbUpstatus, kbDownstatus;
		public XInputHelper.KeyStatus kbLeftShoulderstatus, kbRightShoulderstatus;
		public XInputHelper.KeyStatus LeftTriggerstatus, RightTriggerstatus;
		public XInputHelper.KeyStatus LeftStickStatus, RightStickStatus;

		public float ThumbStickLeftX, ThumbStickLeftY, ThumbStickRightX, ThumbStickRightY;
		public double RIGHTANGLE;
		public Vector2 LSTICK, RSTICK;
		public float LeftTriggerPressed, RightTriggerPressed;

		public GamePadHelper (PlayerIndex player)
		{
			index = player;
			if (player != PlayerIndex.One)
				return;

			keymap = new Keymap ();
			keymap.Add (GamePadKeys.A, Keys.Enter);
			keymap.Add (GamePadKeys.B, Keys.Escape);
			keymap.Add (GamePadKeys.X, Keys.X);
			keymap.Add (GamePadKeys.Start, Keys.Space);
			keymap.Add (GamePadKeys.LeftShoulder, Keys.PageUp);
			keymap.Add (GamePadKeys.RightShoulder, Keys.PageDown);
			keymap.Add (GamePadKeys.Up, Keys.Up);
			keymap.Add (GamePadKeys.Down, Keys.Down);
			keymap.Add (GamePadKeys.Left, Keys.Left);
			keymap.Add (GamePadKeys.Right, Keys.Right);
		}

		public void Update (Game game, KeyboardState keyState)
		{
			state = GamePad.GetState (index);

			kbAstatus = status (Buttons.A, GamePadKeys.A, keyState);
			kbBstatus = status (Buttons.B, GamePadKeys.B, keyState);
			kbXstatus = status (Buttons.X, GamePadKeys.X, keyState);
			kbStartstatus = status (Buttons.Start, GamePadKeys.Start, keyState);
			kbLeftShoulderstatus = status (Buttons.LeftShoulder, GamePadKeys.LeftShoulder, keyState);
			kbRightShoulderstatus = status (Buttons.RightShoulder, GamePadKeys.RightShoulder, keyState);
			kbUpstatus = status (Buttons.DPadUp, GamePadKeys.Up, keyState);
			kbDownstatus = status (Buttons.DPadDown, GamePadKeys.Down, keyState);
			kbLeftstatus = status (Buttons.DPadLeft, GamePadKeys.Left, keyState);
			kbRightstatus = status (Buttons.DPadRight, GamePadKeys.Right, keyState);

			LeftTriggerPressed = state.Triggers.Left;
			RightTriggerPressed = state.Triggers.Right;
			// A trigger press is the frame its value crosses 0.5; for example 0.4 then 0.6 gives
			// Pressed, while 0.6 then 0.7 gives None.
			LeftTriggerstatus = edge (state.Triggers.Left > TRIGGERSENS, oldState.Triggers.Left > TRIGGERSENS);
			RightTriggerstatus = edge (state.Triggers.Right > TRIGGERSENS, oldState.Triggers.Right > TRIGGERSENS);

			LSTICK = state.ThumbSticks.Left;
			RSTICK = state.ThumbSticks.Right;
			ThumbStickLeftX = LSTICK.X;
			ThumbStickLeftY = LSTICK.Y;
			ThumbStickRightX = RSTICK.X;
			ThumbStickRightY = RSTICK.Y;
			// Right-stick angle in radians from the positive X axis, between -π and π; Atan2(0, 0)
			// gives 0 for a centred stick.
			RIGHTANGLE = Math.Atan2 (RSTICK.Y, RSTICK.X);
			LeftStickStatus = edge (LSTICK.Length () > STICKSENS, oldState.ThumbSticks.Left.Length () > STICKSENS);
			RightStickStatus = edge (RSTICK.Length () > STICKSENS, oldState.ThumbSticks.Right.Length () > STICKSENS);

			// Must come last, because every status above compares against what is stored here.
			oldState = state;
			oldKeys = keyState;
		}

		XInputHelper.KeyStatus status (Buttons b, GamePadKeys gk, KeyboardState keyState)
		{
			bool down = state.IsButtonDown (b);
			bool wasDown = oldState.IsButtonDown (b);
			if (keymap != null) {
				// The key and the button share one slot: holding either keeps it down, so pressing
				// the key while the button is held gives no new Pressed.
				down |= keyState.IsKeyDown (keymap.Get (gk));
				wasDown |= oldKeys.IsKeyDown (keymap.Get (gk));
			}
			return edge (down, wasDown);
		}

		static XInputHelper.KeyStatus edge (bool down, bool wasDown)
		{
			if (down && !wasDown)
				return XInputHelper.KeyStatus.Pressed;
			if (!down && wasDown)
				return XInputHelper.KeyStatus.Released;
			return XInputHelper.KeyStatus.None;
		}
	}
}
