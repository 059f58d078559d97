/*
 * Holds one GamePadHelper for each of the four player slots and updates them together. The indexer
 * maps a PlayerIndex to a slot by its numeric value, One to 0 through Four to 3. Update passes the
 * same game and keyboard state to each helper in slot order.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace Sasquatch.helpers.input
{
    public class GamePads
    {
        GamePadHelper[] gamePads = new GamePadHelper[] { 
                                                          new GamePadHelper(PlayerIndex.One), 
                                                          new GamePadHelper(PlayerIndex.Two),
                                                          new GamePadHelper(PlayerIndex.Three),
                                                          new GamePadHelper(PlayerIndex.Four),
                                                       };

        public GamePadHelper this[PlayerIndex player]
        {
            get
            {
                return this.gamePads[(int)player];
            }
        }

        public void Update(Microsoft.Xna.Framework.Game game, KeyboardState keyState)
        {
            foreach (GamePadHelper gamePad in this.gamePads)
            {
                gamePad.Update(game, keyState);
            }
        }

    }


}
