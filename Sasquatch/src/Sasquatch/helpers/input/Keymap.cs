/*
 * Maps each GamePadKeys value to a list of keyboard Keys. Add replaces any earlier binding with a
 * fresh one-entry list, and Get returns that list's first key.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace Sasquatch.helpers.input
{
	internal class Keymap
	{
		Dictionary<GamePadKeys, List<Keys>> bindings;
		
		public Keymap ()
		{
			bindings = new Dictionary<GamePadKeys, List<Keys>> ();
		}
		
		public void Add (GamePadKeys gk, Keys k)
		{
			List<Keys> keys = new List<Keys> ();
			keys.Add (k);

			if (bindings.ContainsKey (gk)) {
				bindings.Remove(gk);
				bindings.Add(gk, keys);
			} else
				bindings.Add (gk, keys);
		}
		
		public Keys Get (GamePadKeys gk)
		{
			// Dictionary indexing throws KeyNotFoundException when gk was never added.
			return bindings [gk] [0];
		}
	}
}
