using System;
using System.IO;
using javax.microedition.lcdui;
using javax.microedition.lcdui.game;
using javax.microedition.rms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Sasquatch.fx;
using Sasquatch.helpers;
using Sasquatch.helpers.effects;
using Xunit;

namespace CocktailParadise.Tests
{
    // Sasquatch's library calls that the app itself does not use
    [Collection("game")]
    public class LibraryTests
    {
        readonly GameFixture fx;
        public LibraryTests(GameFixture fx) { this.fx = fx; }

        static string Temp()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cocktailparadise-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void RecordStoreWritesItsRecordsToAFileAndReadsThemBack()
        {
            string file = Path.Combine(Temp(), "scores");
            RecordStore rs = RecordStore.openRecordStore(file, true);
            rs.addRecord(new byte[] { 1, 2, 3 }, 0, 3);
            rs.addRecord(new byte[] { 9 }, 0, 1);
            rs.closeRecordStore();

            rs = RecordStore.openRecordStore(file, false);
            Assert.Equal(2, rs.getNumRecords());
            Assert.Equal(new byte[] { 1, 2, 3 }, rs.getRecord(0));
            Assert.Equal(new byte[] { 9 }, rs.getRecord(1));
        }

        [Fact]
        public void SaveGameStorageSavesAndLoadsASaveGameInTheContainerFolder()
        {
            StorageDevice.RootPath = Temp();
            var storage = new SaveGameStorage();
            Assert.True(storage.initStorage(PlayerIndex.One, "Cocktail Paradise"));
            var sg = new SaveGame { Name = "bar", somedata = "mojito", Date = new DateTime(2009, 5, 1), lastLevelPlayed = 3, lastModePlayed = 1, lastevelPointsGained = 250 };
            storage.Save(sg);
            Assert.True(File.Exists(Path.Combine(StorageDevice.RootPath, "Cocktail Paradise", "Cocktail Paradise SaveData.xml")));

            SaveGame back = new SaveGameStorage().Load();
            Assert.Equal("bar", back.Name);
            Assert.Equal("mojito", back.somedata);
            Assert.Equal(sg.Date, back.Date);
            Assert.Equal(3, back.lastLevelPlayed);
            Assert.Equal(1, back.lastModePlayed);
            Assert.Equal(250, back.lastevelPointsGained);
        }

        [Fact]
        public void ImageOfAnAssetHasItsSizeAndOfAMissingOneIsNull()
        {
            fx.Do(g =>
            {
                Assert.Null(Image.createImage("recipes/POPULAR/mojito"));
                Image img = Image.createImage("recipes/noimage");
                Assert.Equal(300, img.getWidth());
                Assert.Equal(300, img.getHeight());
                Assert.Same(Image.createImage(2, 2, 0xFF0000, 255), Image.createImage(2, 2, 0xFF0000, 255));
            });
        }

        [Fact]
        public void TiledLayerCellsFillsAndPriorities()
        {
            fx.Do(g =>
            {
                var layer = new XTiledLayer(4, 3, Image.createImage(32, 16, 0xFFFFFF, 255), 16, 16);
                layer.fillCells(1, 1, 2, 2, 5);
                layer.setCell(0, 0, 2);
                Assert.Equal(5, layer.getCell(2, 2));
                Assert.Equal(2, layer.getCell(0, 0));
                Assert.Equal(0, layer.getCell(3, 0));
                Assert.Equal(0, layer.getCell(4, 0));
                layer.setTilePriority(5, 7);
                Assert.Equal(7, layer.priority[1, 2]);
                Assert.Equal(0, layer.priority[0, 0]);
                Assert.Equal(64, layer.getWidth());
            });
        }

        [Fact]
        public void SpriteFramesWrapBothWays()
        {
            fx.Do(g =>
            {
                var s = new Sprite(Image.createImage(40, 10, 0xFFFFFF, 255), 10, 10);
                Assert.Equal(4, s.getRawFrameCount());
                s.prevFrame();
                Assert.Equal(3, s.getFrame());
                s.nextFrame();
                Assert.Equal(0, s.getFrame());
                s.setFrameSequence(new[] { 2, 1 });
                s.nextFrame();
                s.nextFrame();
                Assert.Equal(0, s.getFrame());
            });
        }

        [Fact]
        public void SpritesCollideWhenTheyOverlapNotWhenTheyTouchOrAreApart()
        {
            fx.Do(g =>
            {
                var a = new Sprite(Image.createImage(10, 10, 0xFFFFFF, 255), 10, 10);
                var b = new Sprite(Image.createImage(10, 10, 0xFFFFFF, 255), 10, 10);
                var clear = new Sprite(Image.createImage(10, 10, 0xFFFFFF, 0), 10, 10);
                b.setPosition(5, 5);
                Assert.True(a.collidesWith(b, false));
                Assert.True(a.collidesWith(b, true));
                clear.setPosition(5, 5);
                Assert.False(a.collidesWith(clear, true));
                b.setPosition(10, 0);
                Assert.False(a.collidesWith(b, false));
                b.setPosition(30, 30);
                Assert.False(a.collidesWith(b, false));
                b.setPosition(5, 5);
                b.setVisible(false);
                Assert.False(a.collidesWith(b, false));

                var layer = new TiledLayer(2, 2, Image.createImage(16, 16, 0xFFFFFF, 255), 16, 16);
                layer.setPosition(100, 100);
                Assert.False(a.collidesWith(layer, true));
                a.setPosition(95, 95);
                Assert.True(a.collidesWith(layer, true));
                Assert.True(a.collidesWith(layer, false));

                var sparks = new Particles(Image.createImage(10, 10, 0xFFFFFF, 255), 10, 10, Particles.PARTICLE_TYPE_SPARKSRAINING);
                sparks.setPosition(120, 120);
                Assert.True(sparks.collidesWith(layer, false));
                sparks.setPosition(300, 300);
                Assert.False(sparks.collidesWith(layer, true));
            });
        }

        [Fact]
        public void ZoomAndTitleEffectsStayInTheirRanges()
        {
            var zoom = new bubblezoom(1000, 0.5f, bubblezoom.BUBBLEZOOM);
            var title = new titles(10, 3f, titles.POPCASUAL);
            for (int i = 0; i < 50; i++)
            {
                Vector2 z = zoom.getFactor();
                Assert.True(z.X > 0 && z.X < 2 && z.Y > 0 && z.Y < 2, z.ToString());
                Vector2 p = title.getPosition();
                Assert.InRange(p.X, -6f, 6f);
                Assert.InRange(p.Y, -6f, 6f);
                System.Threading.Thread.Sleep(2);
            }
            System.Threading.Thread.Sleep(15);
            Assert.NotEqual(Vector2.Zero, title.getPosition());
        }
    }
}
