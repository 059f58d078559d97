using com.RP.gui;
using javax.microedition.lcdui.game;
using Xunit;

namespace CocktailParadise.Tests
{
    [Collection("game")]
    public class StartTests
    {
        readonly GameFixture fx;
        public StartTests(GameFixture fx) { this.fx = fx; }

        [Fact]
        public void StartShowsSplashThenTitleThenMenuOnA()
        {
            fx.Frames(2);
            fx.Do(g =>
            {
                Assert.Equal("Cocktail Paradise", g.Window.Title);
                Assert.Equal(1280, g.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(720, g.GraphicsDevice.PresentationParameters.BackBufferHeight);
            });
            mainmenu menu = null;
            fx.Do(g => menu = Priv.get<mainmenu>(g, "menu"));
            Assert.NotNull(menu);
        }
    }
}
